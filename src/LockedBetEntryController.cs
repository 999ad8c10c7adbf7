/*
 * Locked stake row: after the base texts, it shows the required level (minEloLevel) through the
 * level image; a null value skips both.
 */
using UnityEngine;
using UnityEngine.UI;

using wordox.model.dto;

public class LockedBetEntryController : BetEntryController
{

	[SerializeField]
	private ApplyLevelImage _levelToAchieve = null;

	public override BetConfDto data {
		set {
			base.data = value;
			if (value == null) {
				return;
			}
			_setLevel (value.minEloLevel);
		}
	}

	protected void _setLevel (int level)
	{
		_levelToAchieve.Init (level);
	}
}
