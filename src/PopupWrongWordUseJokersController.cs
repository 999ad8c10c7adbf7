/*
 * Extends the wrong-word popup with choices to pass, buy, use a joker or use a video bonus, and
 * shows the player's joker count from the inventory. Each handler runs its stored callback if one
 * is set, then closes through _OnClose.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.globals;
using UnityEngine.Events;

public class PopupWrongWordUseJokersController : PopupWrongWordController {

	/// <summary>
	/// Hides the base KEY with its own value. Closing still uses the instance key, not either
	/// constant.
	/// </summary>
	public new static readonly string KEY = "PopupWrongWordUseJokersController";

	[SerializeField]
	private Text _nbJokers;

	[SerializeField]
	private GameObject _badWordText;

	[SerializeField]
	private GameObject _useJokerContainer;
	[SerializeField]
	private GameObject _useVideoBonusContainer;

    private UnityAction _onUseJoker;
	private UnityAction _onPass;
	private UnityAction _onBuy;
	private UnityAction _onUseVideoBonus;


    public void Configure(UnityAction pOnPass, UnityAction pOnBuy, EPlayerColor color, string wrongword="", UnityAction pOnUseFirst=null, bool pVideoBonus = false) {
        // Calls the base overload that builds the letter row.
        Configure(wrongword, color);

        _badWordText.SetActive(!string.IsNullOrEmpty(wrongword));

        // pOnUseFirst serves both options. With pVideoBonus true it becomes the video-bonus action
        // and only that container shows. Otherwise a non-null value becomes the joker action, and
        // a null value hides both containers.
        if (!pVideoBonus)
        {
            if (pOnUseFirst != null)
            {
                _useJokerContainer.SetActive(true);
                _useVideoBonusContainer.SetActive(false);
                _onUseJoker = pOnUseFirst;
            }
            else
            {
                _useJokerContainer.SetActive(false);
                _useVideoBonusContainer.SetActive(false);
            }
        }
        else
        {
            _useJokerContainer.SetActive(false);
            _useVideoBonusContainer.SetActive(true);
            _onUseVideoBonus = pOnUseFirst;
        }

        _onPass = pOnPass;
		_onBuy = pOnBuy;

		_nbJokers.text = Svc<SvcPlayerInventory>.Instance. jokerCount.ToString ();
	}

    void OnDestroy() {
		_onUseJoker = null;
		_onPass = null;
		_onBuy = null;
		_onUseVideoBonus = null;
    }
	
	public void OnUseJoker() {
		if (_onUseJoker != null) {
			_onUseJoker();
		}
		_OnClose();
	}

	public void OnPass() {
		if (_onPass != null) {
			_onPass();
		}
		_OnClose();
	}
		
	public void OnBuy() {
		if (_onBuy != null) {
			_onBuy();
		}
		_OnClose();
	}

	public void OnUseVideoBonus() {
		if (_onUseVideoBonus != null) {
			_onUseVideoBonus();
		}
		_OnClose();
	}
}
