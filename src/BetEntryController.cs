/*
 * Shows one stake row: setting data stores the config and writes the localized bet and gain texts.
 */
using UnityEngine;
using UnityEngine.UI;

using wordox.model.dto;
using wordox.game.util;

public class BetEntryController : MonoBehaviour
{
	[SerializeField]
	private Text _bet;
	[SerializeField]
	private Text _gain;

	protected BetConfDto _data;

	public virtual BetConfDto data {
		get {
			return _data;
		}
		set {
			_data = value;
			// A null value is stored but leaves the previous texts on screen.
			if (value == null) {
				return;
			}
			_setBet(LocaleUtils.Get("Txt.BetChoice.Bet", value.bet));
			_setGain(LocaleUtils.Get("Txt.BetChoice.Gain", value.gain));
		}
	}

	protected void _setBet (string bet)
	{
		_bet.text = bet;
	}

	protected void _setGain (string gain)
	{
		_gain.text = gain;
	}
}
