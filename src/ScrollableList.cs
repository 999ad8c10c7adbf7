/*
 * ItemInScrollableList keeps its rootActivation and any Selectable disabled until it becomes
 * visible. The first time it is visible it applies immediate data; delayed data is applied once,
 * after applyDataDelay seconds of staying visible or when forced. ScrollableList turns the
 * content's anchored position into a range of item indices using a fixed item size and a start
 * padding. It notifies items entering or leaving that range, where item i is content child i plus
 * _firstElementIndex.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public abstract class ItemInScrollableList : MonoBehaviour
{
	public GameObject rootActivation;

	public float applyDataDelay = 0.2f;
	protected float _currentApply;

	protected bool _immediateDataApplied;
	protected bool _delayedDataApplied;
	Selectable _button;

	public abstract void ApplyImmediateData ();

	public abstract void ApplyDelayedData ();

	public virtual void Awake()
	{	
		_button = gameObject.GetComponent<Selectable> ();
		if (_button != null)
			_button.enabled = false;

		rootActivation.SetActive (false);
	}

	public virtual void OnVisible()
	{				
		rootActivation.SetActive (true);
		if (_button != null)
			_button.enabled = true;

		// Each visit restarts the countdown, and OnInvisible zeroes it, so an item scrolled away
		// before the delay loads no delayed data from that visit.
		_currentApply = applyDataDelay;
		if (!_immediateDataApplied) {
			_immediateDataApplied = true;
			ApplyImmediateData ();
		}
	}

	public virtual void OnInvisible()
	{
		if (_button != null)
			_button.enabled = false;

		rootActivation.SetActive (false);
		_currentApply = 0;
	}

	protected virtual void Update()
	{
		// The shown code never clears either applied flag, so each kind of data is applied at most
		// once per item.
		if (!_delayedDataApplied)
		{
			if(_currentApply > 0)
			{
				_currentApply -= Time.deltaTime;
				if(_currentApply <= 0)
				{
					_delayedDataApplied = true;
					ApplyDelayedData ();
				}
			}
		}
	}
	public void ForceDelayedToLoad(){
		if (!_delayedDataApplied)
		{
			_delayedDataApplied = true;
			ApplyDelayedData ();
			_currentApply = 0;
		}
	}
}

public class ScrollableList : MonoBehaviour {

	[SerializeField]
	bool isHorizontal;
	[SerializeField]
	ScrollRect _scrollRect;
	[FormerlySerializedAs("_itemHeight")]
	[SerializeField]
	float _itemSize;
	[FormerlySerializedAs("_paddingTop")]
	[SerializeField]
	float _startPadding;
	[SerializeField]
	int _firstElementIndex;


	float _scrollViewSize;
	float _contentSize;




	int firstItem = -1;
	int lastItem = -1;

	// Use this for initialization
	void Start () {
		ContentChanged ();
	}

	/// <summary>
	/// Reset this instance. Have to be called if we reset datas in the scrollable list
	/// </summary>
	public void Reset(){
		// Zeroing the cached size also makes the next Update see a size difference, unless the
		// content has zero size, and run ContentChanged again.
		_contentSize = 0;
		ContentChanged ();
	}

	void ContentChanged()
	{
		Rect scrollViewRect = (_scrollRect.transform as RectTransform).rect;
		if (isHorizontal) {
			_scrollViewSize = scrollViewRect.width;
		} else {
			_scrollViewSize = scrollViewRect.height;
		}

		firstItem = GetCurrentFirstAsset ();
		lastItem = GetCurrentLastAsset ();

		// Every visible item first gets its immediate data; the second loop then forces delayed
		// data for the same items in the same frame.
		for(int i = firstItem; i <= lastItem; ++i)
		{
			WarnItemBecomeVisible(i);
		}

		for(int i = firstItem; i <= lastItem; ++i)
		{
			LoadDelayedImmediate(i);
		}
	}

	void LoadDelayedImmediate(int i)
	{
		i += _firstElementIndex;
		// Indices before the list, such as -1 when the position is less than the padding, and
		// indices past the last child are ignored.
		if(i < _firstElementIndex || i >= _scrollRect.content.childCount)
		{
			return;
		}
		var child = _scrollRect.content.GetChild (i);
		if (child) {
			child.gameObject.GetComponent<ItemInScrollableList> ().ForceDelayedToLoad();
		}
	}
	void WarnItemBecomeVisible(int i)
	{
		i += _firstElementIndex;
		if(i < _firstElementIndex || i >= _scrollRect.content.childCount)
		{
			return;
		}
		var child = _scrollRect.content.GetChild (i);
		if (child) {
			child.gameObject.GetComponent<ItemInScrollableList> ().OnVisible();
		}
	}

	void WarnItemBecomeInvisible(int i)
	{
		i += _firstElementIndex;
		if (i < _firstElementIndex || i >= _scrollRect.content.childCount)
		{
			return;
		}
		var child = _scrollRect.content.GetChild (i);
		if (child) {
			child.gameObject.GetComponent<ItemInScrollableList> ().OnInvisible();
		}
	}


	void Update()
	{
		float size = _contentSize;
		if (isHorizontal) {
			size = (_scrollRect.content.transform as RectTransform).rect.width;
		} else {
			size = (_scrollRect.content.transform as RectTransform).rect.height;
		}
		// Any change in content size recomputes the visible range and renotifies it.
		if(size != _contentSize)
		{
			_contentSize = size;
			ContentChanged();
		}
	}

	public void OnScrollRectChange(Vector2 scrollRectPos)
	{
		// The position argument is ignored; both bounds are read from the content's anchored
		// position.
		int newFirst = GetCurrentFirstAsset ();
		int newLast = GetCurrentLastAsset ();


		if(newFirst > firstItem)
		{
			for(int i = firstItem; i < newFirst; ++i)
			{
				WarnItemBecomeInvisible(i);
			}
		}else if(newFirst < firstItem)
		{
			// Items from newFirst up to and including the old first item are reported visible.
			for(int i = newFirst; i <= firstItem; ++i)
			{
				WarnItemBecomeVisible(i);
			}
		}

		if(newLast > lastItem)
		{
			// Starting at newFirst keeps a jump past the whole old range from notifying items
			// above the new window.
			for(int i = Mathf.Max(lastItem+1, newFirst); i <= newLast; ++i)
			{
				WarnItemBecomeVisible(i);
			}
		}else if(newLast < lastItem)
		{
			for(int i = newLast+1; i <= lastItem; ++i)
			{
				WarnItemBecomeInvisible(i);
			}
		}


		firstItem = newFirst;
		lastItem = newLast;
	}

	int GetCurrentFirstAsset()
	{
		float currentScrollRectMinPosY = 0;
		if (isHorizontal) {
			// Horizontal content moves to negative x as it scrolls, so x is negated to give a
			// growing offset.
			currentScrollRectMinPosY = -((_scrollRect.content.transform as RectTransform).anchoredPosition.x);
		} else {
			currentScrollRectMinPosY = (_scrollRect.content.transform as RectTransform).anchoredPosition.y;
		}


		// Example: y 250, padding 10 and item size 100 give floor(240/100) = 2; with a view size
		// of 300, the last index is floor(540/100) = 5.
		int minIndex = Mathf.FloorToInt ((currentScrollRectMinPosY - _startPadding) / _itemSize);

		return minIndex;
	}

	int GetCurrentLastAsset()
	{
		float currentScrollRectMinPosY = 0;
		if (isHorizontal) {
			currentScrollRectMinPosY = -((_scrollRect.content.transform as RectTransform).anchoredPosition.x);
		} else {
			currentScrollRectMinPosY = (_scrollRect.content.transform as RectTransform).anchoredPosition.y;
		}

		currentScrollRectMinPosY += _scrollViewSize;

		int maxIndex = Mathf.FloorToInt ((currentScrollRectMinPosY - _startPadding) / _itemSize);

		return maxIndex;
	}
}
