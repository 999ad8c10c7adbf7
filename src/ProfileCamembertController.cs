/*
 * Fills the win/loss pie chart and its labels from won and lost counts. With no games, the fills
 * and containers are hidden and a no-games object is shown. Otherwise both fills and both
 * percentages come from the rounded win share.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ProfileCamembertController : MonoBehaviour
{
    [SerializeField, Header("Containers")]
    private GameObject _containerWon;
    [SerializeField]
    private GameObject _containerLose;

    [Header("Graph Value")]
    [SerializeField]
    private Image _imageVictory;
    [SerializeField]
    private Image _imageDefeat;

    [SerializeField]
    private GameObject _imageNoGames;

    [Header("Text Value")]
    [SerializeField]
    private Text _txtPercentWon;
    [SerializeField]
    private Text _txtPercentLose;

    [SerializeField]
    private Text _txtAmountWonGames;
    [SerializeField]
    private Text _txtAmountLoseGames;

    [SerializeField]
    private Text _txtAmountTotalGames;
    [SerializeField]
    private Text _txtAmountTotalGamesLabel;

    public void UpdateStats(int nbWonGames, int nbLostGames)
    {
        int totalGames = nbWonGames + nbLostGames;
        bool isPlayerNotNew = totalGames > 0;

        // The total uses the singular label when it is 0 or 1, and the plural from 2 upward.
        String graphTextPath = totalGames > 1 ? "Txt.Home.Stats.NbParty" : "Txt.Home.Stats.NbParty.Singular";

        _txtAmountTotalGamesLabel.text = wordox.game.util.LocaleUtils.Get(graphTextPath);

        _imageVictory.gameObject.SetActive(isPlayerNotNew);
        _imageDefeat.gameObject.SetActive(isPlayerNotNew);

        _imageNoGames.SetActive(!isPlayerNotNew);

        _containerWon.SetActive(isPlayerNotNew);
        _containerLose.SetActive(isPlayerNotNew);
        // For example, 2 won and 1 lost gives 66.67, rounded to 67, so the fills are 0.67 and 0.33
        // and the texts read 67 and 33. The loss share is 100 minus the rounded win share, so the
        // two always add up to 100.
        if (isPlayerNotNew)
        {
            // percentages
            float percentWonRounded = Mathf.Round(nbWonGames * 100f / totalGames);
            _imageVictory.fillAmount = percentWonRounded / 100f;
            _txtPercentWon.text = percentWonRounded.ToString();

            float percentLostRounded = 100f - percentWonRounded;
            _imageDefeat.fillAmount = percentLostRounded / 100f;
            _txtPercentLose.text = percentLostRounded.ToString();

            // text numbers
            string victoryTextPath = nbWonGames > 1 ? "Txt.Home.Stats.Victory" : "Txt.Home.Stats.Victory.Singular";
            string defeatTextPath = nbLostGames > 1 ? "Txt.Home.Stats.Defeat" : "Txt.Home.Stats.Defeat.Singular";
            // Each count takes the singular label at 0 or 1 and the plural above that, and prints
            // as the number, a space and the label.
            _txtAmountWonGames.text = String.Format("{0} {1}", nbWonGames, wordox.game.util.LocaleUtils.Get(victoryTextPath));
            _txtAmountLoseGames.text = String.Format("{0} {1}", nbLostGames, wordox.game.util.LocaleUtils.Get(defeatTextPath));
        }

        // The total is always written, including 0 for a new player, in which case the percentage
        // and count texts keep their previous values.
        _txtAmountTotalGames.text = totalGames.ToString();
    }
}
