/*
 * Decides which opponent panel the end-of-game screen shows: a stats-history panel with the
 * win/loss score against the opponent, or an add-to-favorites panel with the opponent's picture
 * and name. Watch games hide both panels. Remote AI games, and opponents found in the friends
 * stats, get the history panel. All other opponents get the favorites panel.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;
using wordox.model.dto;

/** COMPONENT THAT MANAGES BUTTONS WITH ADD TO FAVORITES OR DISPLAYING STATS HISTORY */

public class AddToFavoritesOrStatsHistoryController : MonoBehaviour
{
    // STATS HISTORY
    [SerializeField]
    GameObject _statsHistoryContainer;
    [SerializeField]
    StatsHistoryController _statsHistoryController;

    // ADD TO FAVORITES
    [SerializeField]
    GameObject _addToFavoritesContainer;
    [SerializeField]
    RawImageLoader _addToFavoritesOpponentImageLoader;
    [SerializeField]
    Text _addToFavoritesOpponentNameText;
    [SerializeField]
    FavoriteController _addToFavoritesController;

    string _opponentPublicId;

    /// <summary>
    /// In REMOTE_AI games the friends lookup is skipped, so friend stays null. For other non-watch
    /// types, a null lookup result means the opponent is not listed as a friend.
    /// </summary>
    public void Init(GameTypeDto gameType, PlayerInfoDto playerInfo, PlayerInfoDto opponentInfo, int nbWonGamesAgainstHim, int nbLostGamesAgainstHim, MedalTypeDto playerMedal = MedalTypeDto.UNKNOWN, MedalTypeDto opponentMedal = MedalTypeDto.UNKNOWN)
    {
        // NO BUTTONS WHEN WATCHING A REPLAY
        if (gameType == GameTypeDto.WATCH)
        {
            _addToFavoritesContainer.SetActive(false);
            _statsHistoryContainer.SetActive(false);
        } else {
            // DISPLAY STATS HISTORY INSTEAD OF ADD TO FAVORITES BUTTON WHEN THE PLAYERS ARE ALREADY FRIENDS
            FriendsStatsListItemDto friend = gameType == GameTypeDto.REMOTE_AI ? null : Svc<SvcPlayerFriendsStats>.Instance.GetFriend(opponentInfo.publicId);

            // The favorite controller is initialised even when its container ends up hidden. It
            // receives whether the opponent is already a friend.
            _addToFavoritesController.Init(friend != null, opponentInfo.publicId);

            if (gameType == GameTypeDto.REMOTE_AI || friend != null)
            {
                // STATS HISTORY
                _addToFavoritesContainer.SetActive(false);
                _statsHistoryContainer.SetActive(true);

                _statsHistoryController.SetScore(nbWonGamesAgainstHim, nbLostGamesAgainstHim);
                _statsHistoryController.SetPlayerInfos(gameType, playerInfo, true);
                // The last flag passed for the opponent is false only in REMOTE_AI games. The
                // player always gets true.
                _statsHistoryController.SetOpponentInfos(gameType, opponentInfo, gameType != GameTypeDto.REMOTE_AI);

                if (friend != null)
                {
                    // Copies the displayed win/loss counts into the friend entry returned by the
                    // lookup, so that entry carries the same score this panel shows.
                    friend.playerScore = nbWonGamesAgainstHim;
                    friend.opponentScore = nbLostGamesAgainstHim;
                }
            } else
            {
                // ADD TO FAVORITES BUTTON
                _statsHistoryContainer.SetActive(false);
                _addToFavoritesContainer.SetActive(true);

                _addToFavoritesOpponentImageLoader.LoadFromUrl(opponentInfo.picture, null);
                _addToFavoritesOpponentNameText.text = opponentInfo.name;
            }
        }

    }
}
