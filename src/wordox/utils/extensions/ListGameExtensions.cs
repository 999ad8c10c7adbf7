/*
 * Finds, updates and removes games in a list response that is split into games where it is your
 * move and games where it is theirs. Updates that may change whose turn it is go through
 * FixPlayerTurn. It moves the entry to the front of the other list, but pass-and-play games stay
 * where they are.
 */
using System.Collections.Generic;
using wordox.model;
using wordox.model.dto;
using wordox.utils;

namespace wordox.utils.extensions
{
    public static class ListGameExtensions
    {

        public static bool IsAccepted(this GameStateDto v)
        {
            // Null, a null value, or any of the three waiting states counts as not accepted; any
            // other state value counts as accepted.
            return v != null && v.value != null && !(v.value is WaitingForInitialMoveState) && !(v.value is WaitingForAcceptanceState) && !(v.value is WaitingForOpponentState);
        }

        public static bool IsAccepted(this ListGameItemDto item)
        {
            // The accepted flag alone is enough; otherwise the state decides.
            return item.accepted || (item.state != null && IsAccepted(item.state));
        }

        public static GameListSearchResult FindGame(this ListGameResponseDto list, long gameId)
        {
            // yourMoves is searched first, so an id present in both lists returns the your-moves
            // entry; a null list or an unknown id gives null.
            if(list != null)
            {
                ListGameItemDto yourMove = list.yourMoves.Find(x => x.id == gameId);
                bool yourMoveFlag = true;
                if (yourMove == null)
                {
                    yourMoveFlag = false;
                    yourMove = list.theirMoves.Find(x => x.id == gameId);
                }
                if (yourMove != null)
                {
                    return new GameListSearchResult(yourMove, yourMoveFlag);
                }
            }
            return null;
        }

        public static GameListSearchResult UpdateGame(this ListGameResponseDto list, long gameId, GameStateDto gameState, int version, int yourScore, int theirScore, bool willYourTurnToPlay)
        {
            GameListSearchResult res = FindGame(list, gameId);
            if (res == null)
                return null;

            // The found item is changed in place, so the list already holds the new values when
            // FixPlayerTurn runs.
            res.item.state = gameState;
            res.item.version = version;
            res.item.yourScore = yourScore;
            res.item.theirScore = theirScore;
            res.item.isActivePlayer = willYourTurnToPlay;

            FixPlayerTurn(list, res);

            return res;
        }

        public static GameListSearchResult RemoveGame(this ListGameResponseDto list, long gameId)
        {
            GameListSearchResult res = FindGame(list, gameId);
            if (res != null)
            {
                // The flag from FindGame tells which list holds the item.
                if (res.yourMove)
                {
                    list.yourMoves.Remove(res.item);
                }
                else
                {

                    list.theirMoves.Remove(res.item);
                }
            }
            return res;
        }

        public static GameListSearchResult OnAutoSkip(this ListGameResponseDto list, long gameId, bool willYourTurnToPlay, long playMoveUnixUtcTimestamp)
        {
            GameListSearchResult res = FindGame(list, gameId);
            if (res != null)
            {
                res.item.playMoveTimeLimitUtcUnixTimestamp = playMoveUnixUtcTimestamp;
                res.item.isActivePlayer = willYourTurnToPlay;

                FixPlayerTurn(list, res);
            }
            return res;
        }

        static void FixPlayerTurn(ListGameResponseDto list, GameListSearchResult it)
        {
            // Example: a game found in theirMoves whose isActivePlayer is now true is removed
            // there and inserted at index 0 of yourMoves. A game already in the matching list is
            // neither moved nor reordered.
            if (it.item.type != GameTypeDto.PASS_AND_PLAY)
            {
                if (it.item.isActivePlayer)
                {
                    if (!it.yourMove)
                    {
                        list.theirMoves.Remove(it.item);
                        list.yourMoves.Insert(0, it.item);
                    }
                }
                else
                {
                    if (it.yourMove)
                    {
                        list.yourMoves.Remove(it.item);
                        list.theirMoves.Insert(0, it.item);
                    }
                }
            }
        }
    }
}
