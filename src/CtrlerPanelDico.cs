/*
 * Dictionary side panel. Start builds one point entry per localization key that has a real
 * translation, and hooks a right-drag to close. Show and Hide drive the animator bool
 * "isDicoActive", which IsShowed also reads. An optional callback passed to Show runs when the
 * panel hides.
 */
using UnityEngine;
using DG.Tweening;

public class CtrlerPanelDico : MonoBehaviour, ISidePanel
{
	#region Fields
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private GameboardController _ctrlerGameboard;

	[SerializeField]
	protected IceHDragAnimated _closeDragManager;

	[SerializeField]
	protected RectTransform _rtToPlacePoint;

	[SerializeField]
	protected GameObject _point;

	[SerializeField]
	protected string[] _keysLocalize;
	#endregion
	private UnityEngine.Events.UnityAction _oActionWhenClose;
	public void Show()
	{
		Show(null);
	}
	public void Start()
	{
		// A right-swipe close goes through Hide, so it also runs the stored callback.
		_closeDragManager.closeRight += Hide;
		foreach (string key in _keysLocalize) {
			string sValue = Localization.instance.Get(key);
			// Skips missing translations, meaning an empty value or a lookup that returned the key
			// itself.
			if (string.IsNullOrEmpty(sValue) || sValue.Equals(key))
				continue;
			CtrlerDicoPoint oPoint = Instantiate(_point).GetComponent<CtrlerDicoPoint>();
			oPoint.Init (sValue);
			oPoint.transform.SetParent (_rtToPlacePoint, false);
		}
	}
	protected void OnDestroy()
	{
		_closeDragManager.closeRight -= Hide;
	}
	/// <summary>
	/// Stores the callback. Passing null, as the parameterless Show does, replaces any earlier one.
	/// </summary>
	public void Show(UnityEngine.Events.UnityAction ActionWhenClose)
	{
		this._animator.SetBool("isDicoActive", true);
		_oActionWhenClose = ActionWhenClose;
	}

	/// <summary>
	/// The callback is kept after it runs, so a later Hide without a new Show invokes it again.
	/// </summary>
	public void Hide()
	{
		Debug.Log ("Hide");
		if (_animator != null)
			_animator.SetBool("isDicoActive", false);
		if (_oActionWhenClose != null)
			_oActionWhenClose ();
	}

	public bool IsShowed
	{
		get
		{
			return _animator.GetBool("isDicoActive");
		}
	}
}
