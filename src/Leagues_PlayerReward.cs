/*
 * Shows the coin and joker reward next to the local player's ranking row. Init tints the
 * backgrounds and every text and icon, shows or hides the left divider, and hides each reward part
 * whose amount is zero or less, along with the plus sign.
 */
using Parse;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;


public class Leagues_PlayerReward : MonoBehaviour {

    [SerializeField]
    private Text _lbl_CoinsCount;

    [SerializeField]
    private Image _img_Coin;

    [SerializeField]
    private Text _lbl_Plus;

    [SerializeField]
    private Text _lbl_JokerCount;

    [SerializeField]
    private Image _img_Joker;

    [SerializeField]
    private Image _mainBackground;

    [SerializeField]
    private Image _secondBackground;

    [SerializeField]
    private Text _presGain;

    [SerializeField]
    private Image _leftDivider;

    //Changing the Texts color
    private Color Texts
    {
        set
        {
            // Besides the texts and icons, this setter also tints _mainBackground.
            _mainBackground.color = value;
            _lbl_CoinsCount.color = value;
            _lbl_JokerCount.color = value;
            _presGain.color = value;
            _lbl_Plus.color = value;
            _img_Coin.color = value;
            _img_Joker.color = value;
        }
    }

    //Changing the background color
    private Color MainBackground
    {
        set
        {
            // Only _secondBackground is tinted.
            _secondBackground.color = value;
        }
    }


    //Fonction to initialize the Reward instance
    public void Init(int coins, int jokers, Color texts,Color Background, Color LeftDivider, bool ShowLeftDivider=true)
    {
        MainBackground = Background;
        Texts = texts;
        // When shown, only the divider color changes and its active state is left as it is; when
        // hidden, the LeftDivider color is not used.
        if (ShowLeftDivider)
        {
            _leftDivider.color = LeftDivider;
        }
        else
        {
            _leftDivider.gameObject.SetActive(ShowLeftDivider);
        }
        // Coins of zero or less hide the count, the coin icon and the plus sign.
        if(coins>0)
        {
            _lbl_CoinsCount.text = LocaleUtils.GetNumberFormatted(coins, 0);
        }
        else
        {
            _lbl_CoinsCount.gameObject.SetActive(false);
            _img_Coin.gameObject.SetActive(false);
            _lbl_Plus.gameObject.SetActive(false);
        }
        if(jokers>0)
        {
            _lbl_JokerCount.text = LocaleUtils.GetNumberFormatted(jokers, 0);
        }
        else
        {
            // The plus sign is hidden if either amount is zero or less, so it appears only when
            // both coins and jokers are positive.
            _lbl_Plus.gameObject.SetActive(false);
            _lbl_JokerCount.gameObject.SetActive(false);
            _img_Joker.gameObject.SetActive(false);
        }
    }
}
