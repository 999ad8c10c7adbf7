using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;

/// <summary>
/// Alphabetical friend list with filtering, a sticky header and a jump-to-letter bar.
/// _filteredDatas is stored in reverse display order, so data index i maps to _filteredDatas[Count
/// - 1 - i].
/// </summary>
public class FacebookFriendsScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	[System.Serializable]
	public class FacebookFriendsClicked : UnityEvent<FacebookFriendData>
	{
	}

	private SortedList<string, FacebookFriendsScrollData> _datas;

	private readonly List<FacebookFriendsScrollData> _filteredDatas = new List<FacebookFriendsScrollData>();

	private string _filter;

	private string _firstHeaderText;

	[Header("scroller")]
	public EnhancedScroller _scroller;

	[Header("Letter header data")]
	public FacebookFriendsScrollDataCellView _headerPrefabs;

	public float headerFriendSize;

	[Header("Friend data")]
	public FacebookFriendDataCellView _fbFriend;

	public float fbFriendSize;

	public FacebookFriendsClicked onFriendClicked;

	[Header("Fixed header")]
	public FacebookFriendHeaderController fixedHeader;

	public string fbPlayersCharacterInBar;

	[Header("NoResult")]
	public GameObject noResult;

	[Header("NoResult")]
	public GameObject alphabeticalList;

	private static readonly Color COLOR_LETTER_USED = ColorUtil.HexToColor("0x323232FF");

	private static readonly Color COLOR_LETTER_UNUSED = ColorUtil.HexToColor("0x3232324B");

	public void Start()
	{
		_scroller.Delegate = this;
		SetScrollerDelegate();
	}

	private void SetScrollerDelegate()
	{
		_scroller.scrollerScrolled = ScrollerScrolledDelegate;
		_scroller.cellViewWillRecycle = CellViewWillRecycleDelegate;
		_scroller.cellViewVisibilityChanged = CellViewVisibilityChangedDelegate;
	}

	private void UnSetScrollerDelegate()
	{
		_scroller.scrollerScrolled = null;
		_scroller.cellViewWillRecycle = null;
		_scroller.cellViewVisibilityChanged = null;
	}

	/// <summary>
	/// Scrolling forward, a header leaving the view becomes the sticky header text.
	/// </summary>
	private void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView)
	{
		if (_scroller.LinearVelocity > 0f)
		{
			FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[_filteredDatas.Count - 1 - cellView.dataIndex];
			if (facebookFriendsScrollData is FacebookFriendsHeaderData)
			{
				fixedHeader.SetAnimatedText(facebookFriendsScrollData.name);
			}
		}
	}

	/// <summary>
	/// Scrolling back, looks upward in display order from the newly shown cell for the nearest
	/// header; with none, the first header is used.
	/// </summary>
	private void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView)
	{
		if (cellView.active && _scroller.LinearVelocity < 0f)
		{
			string text = _firstHeaderText;
			bool flag = false;
			for (int i = _filteredDatas.Count - 1 - cellView.dataIndex; i < _filteredDatas.Count && !flag; i++)
			{
				FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[i];
				if (facebookFriendsScrollData is FacebookFriendsHeaderData)
				{
					text = facebookFriendsScrollData.name;
					flag = true;
				}
			}
			fixedHeader.SetAnimatedText(text);
		}
	}

	/// <summary>
	/// Only at or above the top: pulling down by, say, half a header height gives pivot 1.5,
	/// pushing the sticky header down with the list.
	/// </summary>
	private void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition)
	{
		if (!(scrollPosition > 0f))
		{
			scrollPosition = scroller.ScrollRect.content.anchoredPosition.y;
			float num = 1f;
			if (scrollPosition < 0f)
			{
				num = 1f - scrollPosition / headerFriendSize;
			}
			RectTransform rectTransform = fixedHeader.gameObject.transform as RectTransform;
			Vector2 pivot = rectTransform.pivot;
			pivot.y = num;
			rectTransform.pivot = pivot;
		}
	}

	private void ResetPivot()
	{
		RectTransform rectTransform = fixedHeader.gameObject.transform as RectTransform;
		Vector2 pivot = rectTransform.pivot;
		pivot.y = 1f;
		rectTransform.pivot = pivot;
	}

	public void SetFilter(string filter)
	{
		_filter = filter.Trim();
	}

	/// <summary>
	/// Rebuilds _filteredDatas in reverse from _datas. The entry at index 0 in display order is
	/// taken off and drawn by the fixed header instead of a cell.
	/// </summary>
	public void ApplyFilter()
	{
		_filteredDatas.Clear();
		if (string.IsNullOrEmpty(_filter))
		{
			IList<FacebookFriendsScrollData> values = _datas.Values;
			// Stops at 1: values[0] is the first header, shown only as the fixed header.
			for (int num = values.Count - 1; num >= 1; num--)
			{
				_filteredDatas.Add(values[num]);
			}
			if (values.Count > 0)
			{
				_firstHeaderText = values[0].name;
			}
		}
		else
		{
			// Walking backwards, a header is kept only if at least one friend under it matched.
			bool flag = false;
			for (int num2 = _datas.Count - 1; num2 >= 0; num2--)
			{
				FacebookFriendsScrollData facebookFriendsScrollData = _datas.Values[num2];
				if (facebookFriendsScrollData is FacebookFriendData)
				{
					if (correspondingToFilter(facebookFriendsScrollData.name))
					{
						flag = true;
						_filteredDatas.Add(facebookFriendsScrollData);
					}
				}
				else if (facebookFriendsScrollData is FacebookFriendsHeaderData && flag)
				{
					_filteredDatas.Add(facebookFriendsScrollData);
					flag = false;
				}
			}
			// The last one added is the top header in display order; it moves to the fixed header.
			int num3 = _filteredDatas.Count - 1;
			if (num3 >= 0)
			{
				FacebookFriendsScrollData facebookFriendsScrollData2 = _filteredDatas[num3];
				_filteredDatas.RemoveAt(num3);
				_firstHeaderText = facebookFriendsScrollData2.name;
			}
			else
			{
				_firstHeaderText = string.Empty;
			}
		}
		// An empty first header means nothing to show; the "no result" panel appears only while a
		// filter is active.
		if (string.IsNullOrEmpty(_firstHeaderText))
		{
			_scroller.gameObject.SetActive(false);
			fixedHeader.gameObject.SetActive(false);
			alphabeticalList.SetActive(false);
			noResult.SetActive(!string.IsNullOrEmpty(_filter));
		}
		else
		{
			alphabeticalList.SetActive(true);
			noResult.SetActive(false);
			_scroller.gameObject.SetActive(true);
			fixedHeader.gameObject.SetActive(true);
			fixedHeader.SetText(_firstHeaderText);
			// Delegates are detached so the reload does not drive header animations.
			UnSetScrollerDelegate();
			_scroller.ReloadData();
			ResetPivot();
			SetScrollerDelegate();
		}
		_DeactivateUselessLetters();
	}

	private bool correspondingToFilter(string s)
	{
		// Case-insensitive substring match on the name.
		return s.ToUpper().IndexOf(_filter.ToUpper()) >= 0;
	}

	public void ResetFilter()
	{
		_filter = string.Empty;
		ApplyFilter();
	}

	public void SetData(SortedList<string, FacebookFriendsScrollData> datas)
	{
		_datas = datas;
		// One slot more than the data count to avoid growing the list during filtering.
		_filteredDatas.Capacity = Mathf.Max(_filteredDatas.Capacity, _datas.Count + 1);
		ResetFilter();
	}

	/// <summary>
	/// Waits a frame so StartDataIndex reflects the new scroll position, then finds the nearest
	/// header above it.
	/// </summary>
	private IEnumerator ChooseHeaderTextFromStartIndexAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		string text = _firstHeaderText;
		int num = _filteredDatas.Count;
		int num2 = _scroller.StartDataIndex - 1;
		while (num2 >= 0)
		{
			FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[num - 1 - num2];
			if (facebookFriendsScrollData is FacebookFriendsHeaderData)
			{
				num2 = -1;
				text = facebookFriendsScrollData.name;
			}
			num2--;
		}
		fixedHeader.SetText(text);
		SetScrollerDelegate();
	}

	/// <summary>
	/// Jumps to a letter's section. '#' jumps to the top entries, '●' to the end of the list, and
	/// the bar's own special character to the top. Otherwise an exact letter match is used; failing
	/// that, the nearest lower letter, or the top if every header is after it.
	/// </summary>
	public void GotoLetter(char letter)
	{
		int num = 0;
		string text = _firstHeaderText;
		if (!fbPlayersCharacterInBar.Equals(letter.ToString()))
		{
			int num2 = _filteredDatas.Count;
			if (letter == '#')
			{
				int count = _filteredDatas.Count;
				text = "#";
				for (int i = 0; i < count; i++)
				{
					FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[i];
					if (facebookFriendsScrollData is FacebookFriendsHeaderData)
					{
						num2 = i - 1;
						i = count;
					}
				}
			}
			else if (letter == '●')
			{
				num2 = 0;
			}
			else
			{
				int num3 = int.MaxValue;
				for (int num4 = _filteredDatas.Count - 1; num4 >= 0; num4--)
				{
					FacebookFriendsScrollData facebookFriendsScrollData2 = _filteredDatas[num4];
					if (facebookFriendsScrollData2 is FacebookFriendsHeaderData)
					{
						char c = facebookFriendsScrollData2.name[0];
						int num5 = c - letter;
						if (num5 == 0)
						{
							num2 = num4 - 1;
							text = facebookFriendsScrollData2.name;
							num4 = -1;
						}
						else if (num5 > 0 && num3 == int.MaxValue)
						{
							num4 = -1;
						}
						else
						{
							int num6 = Mathf.Abs(num5);
							if (num6 < num3)
							{
								num3 = num6;
								text = facebookFriendsScrollData2.name;
								num2 = num4 - 1;
							}
						}
					}
				}
			}
			// Converts the reverse index back to a data index; clamped below because num2 may be
			// -1 or Count.
			num = _filteredDatas.Count - 1 - num2;
		}
		int num7 = Mathf.Clamp(num, 0, _filteredDatas.Count - 1);
		_scroller.JumpToDataIndex(num7, 0f, 0f);
		float scrollPositionForCellViewIndex = _scroller.GetScrollPositionForCellViewIndex(_filteredDatas.Count - 1, EnhancedScroller.CellViewPositionEnum.After);
		// Keeps the scroll position from going past the last screenful, where the jump target
		// cannot reach the top.
		float num8 = Mathf.Clamp(_scroller.ScrollPosition, 0f, scrollPositionForCellViewIndex - _scroller.ScrollRectSize);
		if (num8 != _scroller.ScrollPosition)
		{
			UnSetScrollerDelegate();
			_scroller.ScrollPosition = num8;
			// The header text is unknown after clamping, so it is picked from the visible start
			// index next frame.
			StartCoroutine(ChooseHeaderTextFromStartIndexAtEndOfFrame());
		}
		else
		{
			fixedHeader.SetText(text);
		}
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _filteredDatas.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[_filteredDatas.Count - 1 - dataIndex];
		if (facebookFriendsScrollData is FacebookFriendData)
		{
			return fbFriendSize;
		}
		if (facebookFriendsScrollData is FacebookFriendsHeaderData)
		{
			return headerFriendSize;
		}
		// Zero-size cells only for unknown data types.
		return 0f;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[_filteredDatas.Count - 1 - dataIndex];
		if (facebookFriendsScrollData is FacebookFriendData)
		{
			EnhancedScrollerCellView cellView = scroller.GetCellView(_fbFriend);
			FacebookFriendDataCellView facebookFriendDataCellView = cellView as FacebookFriendDataCellView;
			facebookFriendDataCellView.SetData(facebookFriendsScrollData as FacebookFriendData);
			// Reassigned on each reuse so a recycled cell never keeps an old handler.
			facebookFriendDataCellView.facebookFriendDataCellViewClick = delegate(FacebookFriendData entry)
			{
				onFriendClicked.Invoke(entry);
			};
			return cellView;
		}
		if (facebookFriendsScrollData is FacebookFriendsHeaderData)
		{
			FacebookFriendsScrollDataCellView facebookFriendsScrollDataCellView = scroller.GetCellView(_headerPrefabs) as FacebookFriendsScrollDataCellView;
			facebookFriendsScrollDataCellView.SetData(facebookFriendsScrollData);
			return facebookFriendsScrollDataCellView;
		}
		return null;
	}

	/// <summary>
	/// Greys out bar letters that have no invitable friend; friends with a friend code are in their
	/// own section and are ignored.
	/// </summary>
	private void _DeactivateUselessLetters()
	{
		if (_filteredDatas == null || _filteredDatas.Count == 0)
		{
			return;
		}
		List<string> list = new List<string>();
		foreach (FacebookFriendsScrollData filteredData in _filteredDatas)
		{
			if (filteredData is FacebookFriendsHeaderData)
			{
				continue;
			}
			if (filteredData is FacebookFriendData && !string.IsNullOrEmpty((filteredData as FacebookFriendData).friendCode))
			{
				continue;
			}
			if (!string.IsNullOrEmpty(filteredData.name))
			{
				string item = filteredData.name.Substring(0, 1).ToUpper();
				if (!list.Contains(item))
				{
					list.Add(item);
				}
			}
		}
		Text[] componentsInChildren = alphabeticalList.GetComponentsInChildren<Text>();
		Text[] array = componentsInChildren;
		foreach (Text text in array)
		{
			// "Dot" and "Sharp" entries stay active whatever the data.
			if (!text.gameObject.name.Equals("Dot") && !text.gameObject.name.Equals("Sharp"))
			{
				bool flag = list.Contains(text.text);
				text.color = ((!flag) ? COLOR_LETTER_UNUSED : COLOR_LETTER_USED);
				text.raycastTarget = flag;
			}
		}
	}
}
