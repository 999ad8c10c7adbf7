/*
 * Fills a head-to-head score panel. SetScore writes both scores and bolds the winner. The info
 * overloads pass picture, level and medal data to the player's or the opponent's image controller.
 */
using UnityEngine;
using UnityEngine.UI;

using wordox.model.dto;

public class StatsHistoryController : MonoBehaviour
{
    [SerializeField]
    private Text _playerScoreText;

    [SerializeField]
    private PlayerImageController _playerImageController;

    [SerializeField]
    private Text _opponentScoreText;

    [SerializeField]
    private PlayerImageController _opponentImageController;

    public void SetScore(int playerScore, int opponentScore)
    {
        _playerScoreText.text = playerScore.ToString();
        _opponentScoreText.text = opponentScore.ToString();

        // Ties count as a player win, so 20 against 20 bolds the player's score as "<b>20</b>".
        // Both texts are rewritten first, so repeated calls never stack bold tags.
        Text winner = playerScore >= opponentScore ? _playerScoreText : _opponentScoreText;
        winner.text = "<b>" + winner.text + "</b>";
    }

    public void SetPlayerInfos(string url, int level, MedalTypeDto medal)
    {
        _playerImageController.SetWithUrlLevelMedal(url, level, medal);
    }

    public void SetPlayerInfos(GameTypeDto gameType, PlayerInfoDto dto, bool showLevel = true)
    {
        _playerImageController.SetWithDto(gameType, dto, showLevel);
    }

    public void SetOpponentInfos(string url, int level, MedalTypeDto medal)
    {
        _opponentImageController.SetWithUrlLevelMedal(url, level, medal);
    }

    public void SetOpponentInfos(GameTypeDto gameType, PlayerInfoDto dto, bool showLevel = true)
    {
        _opponentImageController.SetWithDto(gameType, dto, showLevel);
    }
}
