using System;
using System.Linq;

using UnityEngine;

[ExecuteInEditMode()]
public class CoDisabler : MonoBehaviour
{
	#region Inspector serializable fields
	///////////////////////////////////////////////////////////////////////////
	////////////////////////// Inspector serializable fields //////////////////
	///////////////////////////////////////////////////////////////////////////

	protected enum EFilterMode
	{
		ALL,
		WHITE_LIST,
		BLACK_LIST
	}

	[SerializeField()]
	protected EFilterMode _filterMode;

	[Tooltip("maybe you wan use this if you have high dynamic in your hierarchy (eg list, ...)")]
	[SerializeField()]
	protected bool _isAlwaysRefreshListInPlay;

	/// <summary>
	/// Should we use replace this field by a new type of serialized list
	/// .net recommend, but it doesn't support UnityEngine.Object serialization
	/// who really sick - so for now, we store type name as weak typing and then we retrieve the type
	/// and we cache it for performance impact limitation
	/// </summary>
	[SerializeField()]
	[HideInInspector()]
	protected string[] _arstrBlackListTypeNames;

	[SerializeField()]
	[HideInInspector()]
	protected string[] _arstrWhiteListTypeNames;
	#endregion


	#region private fields
	[SerializeField()]
	protected bool _isHierarchyEnabled = true;

	protected bool _isLastHierarchyEnabled = true;

	[SerializeField()]
	protected bool _triggRefreshList = true;

	protected Type[] _filterBlackListTypes;
	protected Type[] _filterWhiteListTypes;
	#endregion


	#region public model fields
	/// <summary>
	/// Is this hierarchy enabled
	/// </summary>
	public bool IsHierarchyEnabled {
		
		get {
			return _isHierarchyEnabled;
		}
		
		set {
			_isHierarchyEnabled = value;
		}
	}


	public void SetRefreshSwitchList() {
		_triggRefreshList = true;
	}

	public Type[] FilterBlackListTypes {
		get {
			if (_filterBlackListTypes == null) {
				// Type names are resolved once and cached; names that fail to resolve become null
				// entries, which the filters below skip.
				_filterBlackListTypes = _arstrBlackListTypeNames.Select(it => Type.GetType(it)).ToArray();
			}
			return _filterBlackListTypes;
		}
	}

	public Type[] FilterWhiteListTypes {
		get {
			if (_filterWhiteListTypes == null) {
				_filterWhiteListTypes = _arstrWhiteListTypeNames.Select(it => Type.GetType(it)).ToArray();
			}
			return _filterWhiteListTypes;
		}
	}

	protected Behaviour[] _arcoToSwitch;
	public Behaviour[] ArcoToSwitch {
		get {
			// The list is rebuilt on first use, after SetRefreshSwitchList, or on every access
			// when always-refresh is set; otherwise the cached array is reused even if the
			// hierarchy changed.
			if (_arcoToSwitch == null || _triggRefreshList || _isAlwaysRefreshListInPlay) {
				if (_filterMode == EFilterMode.ALL) {
					// Passing true includes components on inactive objects, so switched-off
					// children are found again when re-enabling.
					_arcoToSwitch = GetComponentsInChildren<Behaviour>(true);
				} else
				if (_filterMode == EFilterMode.BLACK_LIST) {
					// Matching uses exact runtime type equality, so subclasses of a listed type
					// are not filtered.
					_arcoToSwitch = GetComponentsInChildren<Behaviour>(true).Where(
						it => !FilterBlackListTypes.Any(it2 => it2 != null && it.GetType() == it2)
					).ToArray();
				} else
				if (_filterMode == EFilterMode.WHITE_LIST) {
					_arcoToSwitch = GetComponentsInChildren<Behaviour>(true).Where(
						it => FilterWhiteListTypes.Any(it2 => it2 != null && it.GetType() == it2)
					).ToArray();
				}
				_triggRefreshList = false;
			}
			return _arcoToSwitch;
		}
	}
	#endregion


	#region behaviour callbacks
	/// <summary>
	/// In edit mode nothing is switched, so the scene keeps its authored enabled states.
	/// </summary>
	protected void Awake() {
		if (!Application.isPlaying) {
			return;
		}

		if (_isHierarchyEnabled) {
			SetHierarchy(true);
		} else {
			SetHierarchy(false);
		}
	}

	
	protected void Update () {
		// A change made to the serialized flag directly, without SetHierarchy, is applied on the
		// next frame.
		if (_isLastHierarchyEnabled != _isHierarchyEnabled) {
			SetHierarchy(IsHierarchyEnabled);
		}
	}
	#endregion


	#region public model methods
	public void SetHierarchy(bool value) {
		// When this component itself is disabled the request is dropped and the flag is left
		// unchanged, so Update does not replay it later.
		if (!enabled) {
			return;
		}

		_isLastHierarchyEnabled = _isHierarchyEnabled = value;
		// The list also holds this component, since it is a Behaviour under the same root;
		// it is skipped so that it stays enabled and can switch the hierarchy back on.
		foreach (var it in ArcoToSwitch) {
			if (it != this) {
				it.enabled = value;
			}
		}
	}
	#endregion
}
