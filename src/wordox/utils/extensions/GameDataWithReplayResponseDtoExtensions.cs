/*
 * Adds read helpers to the game and play-word response DTOs: whose turn it is, the game type,
 * which player is the user, and which post-play actions were returned. Both DTO types share the
 * private action checks. clone builds a new dto that shares its parts with the original.
 */
using System.Collections.Generic;
using System.Linq;
using wordox.model.dto;

namespace wordox.utils.extensions
{
    public static class GameDataWithReplayResponseDtoExtensions
    {

        #region extensions for model customization
        public static bool HasFreeJoker(this PlayWord2ResponseDto value)
        {
            return _HasFreeJoker(value.postPlayAction);
        }
        public static bool NeedDisplayDictionary(this PlayWord2ResponseDto value)
        {
            return _NeedDisplayDictionaryRules(value.postPlayAction);
        }

        public static bool HasFreeJoker(this GameDataWithReplayResponseDto value)
        {
            return _HasFreeJoker(value.postPlayAction);
        }
        public static bool NeedDisplayDictionary(this GameDataWithReplayResponseDto value)
        {
            return _NeedDisplayDictionaryRules(value.postPlayAction);
        }
        #endregion extensions for model customization

        public static BoardMessageDto boardMessage(this GameDataWithReplayResponseDto dto)
        {
            return dto.newState.boardMessage;
        }

        public static bool isFinished(this GameDataWithReplayResponseDto dto)
        {
            return dto.newState.state.isFinished;
        }

        /// <summary>
        /// It is your turn when the new state's active player equals your own playerIndex.
        /// </summary>
        public static bool isYourTurn(this GameDataWithReplayResponseDto dto)
        {
            return dto.info.playerIndex == dto.newState.activePlayer;
        }

        public static bool isLocal(this GameDataWithReplayResponseDto dto)
        {
            return dto.info.type == GameTypeDto.PASS_AND_PLAY;
        }

        public static bool isRemoteAi(this GameDataWithReplayResponseDto dto)
        {
            return dto.info.type == GameTypeDto.REMOTE_AI;
        }

        public static PlayerInfoDto me(this GameDataWithReplayResponseDto dto)
        {
            // Index 0 gives player1 and any other index gives player2; opponent is the mirror of
            // this.
            return dto.info.playerIndex == 0 ? dto.info.player1 : dto.info.player2;
        }

        public static PlayerInfoDto opponent(this GameDataWithReplayResponseDto dto)
        {
            return dto.info.playerIndex == 0 ? dto.info.player2 : dto.info.player1;
        }

        public static PlayStateDto playState(this GameDataWithReplayResponseDto dto)
        {
            return dto.newState.playState;
        }

        public static int oldActivePlayer(this GameDataWithReplayResponseDto dto)
        {
            int activePlayer = dto.oldState.activePlayer;
            // A negative old index is replaced by the new state's index. Example: old -1 and new 1
            // gives 1.
            if (activePlayer < 0)
            {
                activePlayer = dto.newState.activePlayer;
            }
            return activePlayer;
        }

        public static GameDataWithReplayResponseDto clone(this GameDataWithReplayResponseDto dto)
        {
            // Members are copied by assignment, so reference-type members such as the
            // postPlayAction list are shared with the source, and any member not listed stays at
            // its default.
            return new GameDataWithReplayResponseDto
            {
                info = dto.info,
                oldState = dto.oldState,
                newState = dto.newState,
                delta = dto.delta,
                playerLevel = dto.playerLevel,
                jokerAdsAmount = dto.jokerAdsAmount,
                postPlayAction = dto.postPlayAction
            };
        }


        #region privates
        private static bool _NeedDisplayDictionaryRules(List<PostPlayAction> postPlayAction)
        {
            // A null action list means no action.
            if (postPlayAction == null) return false;
            return postPlayAction.Any(action => action is DisplayDictionaryRulesAction);
        }
        private static bool _HasFreeJoker(List<PostPlayAction> postPlayAction)
        {
            if (postPlayAction == null) return false;
            // Only a DisplayDictionaryRulesAction with isFreeJoker set counts, so a true result
            // here means NeedDisplayDictionary is also true for the same list.
            return postPlayAction.Any(action => action is DisplayDictionaryRulesAction && ((DisplayDictionaryRulesAction)action).isFreeJoker);
        }
        #endregion privates
    }
}
