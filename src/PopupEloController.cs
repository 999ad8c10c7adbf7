/*
 * Popup explaining levels. Configure fills a localized text with the names of level 2 and of the
 * top level from SvcConfigManager. It then instantiates one entry per level from 2 to MaxLevel,
 * with sizes growing linearly.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupEloController : CanvasPopupController {
    
	[SerializeField]
	private GameObject _prefabLevels;
	
	[SerializeField]
	private Transform _listLevels;

	[Header("Text")]
	[SerializeField]
	private string _keyLocalization;
	[SerializeField]
	private Text _txtContent;
	[SerializeField]
	private float _maxSizeLine = 100f;
	[SerializeField]
	private float _minSizeLine = 40f;

	private UnityAction _onQuit;
	private List<LevelEloEntryController> _levels;

	/// <summary>
	/// Destroys the entries that Configure created, because they are separate instances parented
	/// under _listLevels.
	/// </summary>
	private void OnDestroy()
	{
		_onQuit = null;

		if(_levels != null)
		{
			foreach(LevelEloEntryController level in _levels)
			{
				Destroy(level.gameObject);
			}
			_levels.Clear();
		}
	}

	public void Configure(UnityAction OnQuit)
	{
		string name = Localization.instance.Get(_keyLocalization);
		name = string.Format(name, Localization.instance.Get("Txt.Profile.Level.Short."+2), Localization.instance.Get("Txt.Profile.Level."+2),Localization.instance.Get("Txt.Profile.Level.Short."+Svc<SvcConfigManager>.Instance.MaxLevel), Localization.instance.Get("Txt.Profile.Level."+Svc<SvcConfigManager>.Instance.MaxLevel));
		_txtContent.text = name;

		// Per-level step: with max 100, min 40 and MaxLevel 5 the step is 60 / 4 = 15, so level 2
		// gets 55 and level 5 gets 100.
		float distanceLine = _maxSizeLine - _minSizeLine;
		distanceLine /= (Svc<SvcConfigManager>.Instance.MaxLevel - 1);
		_levels = new List<LevelEloEntryController>();

		LevelEloEntryController level;
		_onQuit = OnQuit;

		for(int li = 2; li <= Svc<SvcConfigManager>.Instance.MaxLevel; ++li)
		{
			level = Instantiate(_prefabLevels).GetComponent<LevelEloEntryController>();
		    level.transform.SetParent(_listLevels, false);
			level.Init(li, _minSizeLine + distanceLine * (li - 1));
			_levels.Add(level);
		}
	}	

	protected override void OnBackPressed()
	{
		Quit();
	}
	
	/// <summary>
	/// Only runs the callback; closing is left to whoever supplied it.
	/// </summary>
	public void Quit()
	{
		if(_onQuit != null)
		{
			_onQuit();
		}
	}
}
