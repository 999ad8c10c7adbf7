/*
 * Fills one row of the rewards table with a rank range and the coins and jokers given for it,
 * showing each amount and its icon only when that amount is positive.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;

public class Leagues_RewardsEntry : MonoBehaviour
{
    [SerializeField]
    private Text _lblRank;
    [SerializeField]
    private Text _lblCoins;
    [SerializeField]
    private GameObject _iconeCoins;
    [SerializeField]
    private Text _lblJokers;
    [SerializeField]
    private GameObject _iconeJokers;
    [SerializeField]
    private GameObject _goPlus;
    [SerializeField]
    private GameObject _goSeparator;

    /// <param name="isLast">Display the bottom separator or not.</param>
    public void setRewardsEntry(int startRank, int endRank, int coins, int jokers, bool isLast = false)
    {
        // startRank is exclusive: start 0 and end 1 show "1", while start 3 and end 10 show "4 -
        // 10".
        if (endRank - startRank <= 1)
        {
            _lblRank.text = endRank.ToString();
        }
        else
        {
            _lblRank.text = (startRank + 1).ToString() + " - " + endRank.ToString();
        }
        // The plus sign appears only when both amounts are positive.
        _goPlus.SetActive(coins > 0 && jokers > 0);
        _lblCoins.text = coins > 0 ? LocaleUtils.GetNumberFormatted(coins, 0) : null;
        _iconeCoins.SetActive(coins > 0);
        _lblJokers.text = jokers > 0 ? LocaleUtils.GetNumberFormatted(jokers, 0) : null;
        _iconeJokers.SetActive(jokers > 0);
        // The bottom separator is hidden for the last row.
        _goSeparator.SetActive(!isLast);
    }

}
