/*
 * Drives an EnhancedScroller over sorted friend entries and section headers, with a fixed header
 * above it that names the section at the top. ApplyFilter rebuilds _filteredDatas in reverse
 * order, so scroller data index i is read at _filteredDatas[Count - 1 - i]. It also lifts the
 * first section header out of the list into _firstHeaderText. The scroller callbacks update the
 * fixed header while scrolling and are detached around reloads and programmatic jumps. GotoLetter
 * serves the letter bar, and _DeactivateUselessLetters dims letters that have no entries.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model;

public class FacebookFriendsScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	[System.Serializable]
	public class FacebookFriendsClicked : UnityEvent<FacebookFriendData>
	{
	}

	private SortedList<string, FacebookFriendsScrollData> _datas;

	private readonly List<FacebookFriendsScrollData> _filteredDatas = new List<FacebookFriendsScrollData>();

	private string _filter;

	/// <summary>
	/// Shown by the fixed header rather than as a cell; empty when nothing matches.
	/// </summary>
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
	/// A header cell recycled while the velocity is positive has left the view, so the fixed header
	/// animates to its name.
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
	/// While the velocity is negative, each newly visible cell makes the fixed header show its own
	/// section. The loop walks from that cell toward the top until it meets a header and falls back
	/// to the first section if none is found.
	/// </summary>
	private void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView)
	{
		if (cellView.active && _scroller.LinearVelocity < 0f)
		{
			string headerText = _firstHeaderText;
			bool headerFound = false;
			for (int i = _filteredDatas.Count - 1 - cellView.dataIndex; i < _filteredDatas.Count && !headerFound; i++)
			{
				FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[i];
				if (facebookFriendsScrollData is FacebookFriendsHeaderData)
				{
					headerText = facebookFriendsScrollData.name;
					headerFound = true;
				}
			}
			fixedHeader.SetAnimatedText(headerText);
		}
	}

	/// <summary>
	/// When the content is dragged past its top (negative y), the header follows it: pivot y = 1 -
	/// y / headerFriendSize. For example, y = -30 with a size of 60 gives a pivot of 1.5, which
	/// moves the header down 30 units.
	/// </summary>
	private void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition)
	{
		if (!(scrollPosition > 0f))
		{
			scrollPosition = scroller.ScrollRect.content.anchoredPosition.y;
			float pivotY = 1f;
			if (scrollPosition < 0f)
			{
				pivotY = 1f - scrollPosition / headerFriendSize;
			}
			RectTransform rectTransform = fixedHeader.gameObject.transform as RectTransform;
			Vector2 pivot = rectTransform.pivot;
			pivot.y = pivotY;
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

	public void ApplyFilter()
	{
		_filteredDatas.Clear();
		if (string.IsNullOrEmpty(_filter))
		{
			// With no filter, every entry is kept except values[0], the first header in sort
			// order, whose name goes to the fixed header instead.
			IList<FacebookFriendsScrollData> values = _datas.Values;
			for (int valueIndex = values.Count - 1; valueIndex >= 1; valueIndex--)
			{
				_filteredDatas.Add(values[valueIndex]);
			}
			if (values.Count > 0)
			{
				_firstHeaderText = values[0].name;
			}
		}
		else
		{
			// Walking backward meets each section's friends before its header, so a header is kept
			// only if a friend after it matched. The flag then resets for the next section up.
			bool sectionHasMatch = false;
			for (int sourceIndex = _datas.Count - 1; sourceIndex >= 0; sourceIndex--)
			{
				FacebookFriendsScrollData facebookFriendsScrollData = _datas.Values[sourceIndex];
				if (facebookFriendsScrollData is FacebookFriendData)
				{
					if (correspondingToFilter(facebookFriendsScrollData.name))
					{
						sectionHasMatch = true;
						_filteredDatas.Add(facebookFriendsScrollData);
					}
				}
				else if (facebookFriendsScrollData is FacebookFriendsHeaderData && sectionHasMatch)
				{
					_filteredDatas.Add(facebookFriendsScrollData);
					sectionHasMatch = false;
				}
			}
			// The last element added is the header of the first matching section; like values[0]
			// above, it moves into the fixed header.
			int lastIndex = _filteredDatas.Count - 1;
			if (lastIndex >= 0)
			{
				FacebookFriendsScrollData firstHeaderData = _filteredDatas[lastIndex];
				_filteredDatas.RemoveAt(lastIndex);
				_firstHeaderText = firstHeaderData.name;
			}
			else
			{
				_firstHeaderText = string.Empty;
			}
		}
		// The no-result view appears only when a filter is set, so an empty friend list shows
		// neither the list nor that view.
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
			// Callbacks are detached so the recycling and visibility events raised by the reload
			// do not animate the fixed header.
			UnSetScrollerDelegate();
			_scroller.ReloadData();
			ResetPivot();
			SetScrollerDelegate();
		}
		_DeactivateUselessLetters();
	}

	private bool correspondingToFilter(string s)
	{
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
		_filteredDatas.Capacity = Mathf.Max(_filteredDatas.Capacity, _datas.Count + 1);
		ResetFilter();
	}

	/// <summary>
	/// Runs after GotoLetter sets the scroll position by hand; waiting for the end of the frame
	/// lets StartDataIndex reflect it. It searches from the cell before StartDataIndex toward the
	/// top for the nearest header, sets the header without animation and reattaches the callbacks.
	/// </summary>
	private IEnumerator ChooseHeaderTextFromStartIndexAtEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		string headerText = _firstHeaderText;
		int count = _filteredDatas.Count;
		int dataIndex = _scroller.StartDataIndex - 1;
		while (dataIndex >= 0)
		{
			FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[count - 1 - dataIndex];
			if (facebookFriendsScrollData is FacebookFriendsHeaderData)
			{
				dataIndex = -1;
				headerText = facebookFriendsScrollData.name;
			}
			dataIndex--;
		}
		fixedHeader.SetText(headerText);
		SetScrollerDelegate();
	}

	/// <summary>
	/// Scrolls so the section for the tapped letter sits at the top; the fbPlayersCharacterInBar
	/// entry keeps data index 0, the top.
	/// </summary>
	public void GotoLetter(char letter)
	{
		int dataIndex = 0;
		string headerText = _firstHeaderText;
		if (!fbPlayersCharacterInBar.Equals(letter.ToString()))
		{
			int reverseIndex = _filteredDatas.Count;
			if (letter == '#')
			{
				int count = _filteredDatas.Count;
				headerText = "#";
				// For '#', takes the header with the lowest index here, which is the last header
				// on screen, and jumps to the entry below it.
				for (int i = 0; i < count; i++)
				{
					FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[i];
					if (facebookFriendsScrollData is FacebookFriendsHeaderData)
					{
						reverseIndex = i - 1;
						i = count;
					}
				}
			}
			else if (letter == '●')
			{
				reverseIndex = 0;
			}
			else
			{
				// Otherwise picks the header whose first character is nearest the letter, scanning
				// from the top, and an exact match ends the search. If the first header met is
				// already past the letter, the target stays at the top, so with A as the lifted
				// first section and C next, A lands at the top. With headers A, C and F in the
				// list, D picks C and E picks F (distance 1 beats 2).
				int bestDistance = int.MaxValue;
				for (int index = _filteredDatas.Count - 1; index >= 0; index--)
				{
					FacebookFriendsScrollData headerData = _filteredDatas[index];
					if (headerData is FacebookFriendsHeaderData)
					{
						char headerLetter = headerData.name[0];
						int letterDiff = headerLetter - letter;
						if (letterDiff == 0)
						{
							// index - 1 is the entry right after the header, since the fixed
							// header already shows that header's name.
							reverseIndex = index - 1;
							headerText = headerData.name;
							index = -1;
						}
						else if (letterDiff > 0 && bestDistance == int.MaxValue)
						{
							index = -1;
						}
						else
						{
							int distance = Mathf.Abs(letterDiff);
							if (distance < bestDistance)
							{
								bestDistance = distance;
								headerText = headerData.name;
								reverseIndex = index - 1;
							}
						}
					}
				}
			}
			// Converts the reverse index back to a data index; clamped below because reverseIndex may be
			// -1 or Count.
			dataIndex = _filteredDatas.Count - 1 - reverseIndex;
		}
		int clampedIndex = Mathf.Clamp(dataIndex, 0, _filteredDatas.Count - 1);
		_scroller.JumpToDataIndex(clampedIndex, 0f, 0f);
		float scrollPositionForCellViewIndex = _scroller.GetScrollPositionForCellViewIndex(_filteredDatas.Count - 1, EnhancedScroller.CellViewPositionEnum.After);
		float clampedScrollPosition = Mathf.Clamp(_scroller.ScrollPosition, 0f, scrollPositionForCellViewIndex - _scroller.ScrollRectSize);
		// Clamping keeps the last cell from rising above the bottom of the view. If it moved the
		// list, the target is no longer at the top, so the header is chosen again a frame later.
		if (clampedScrollPosition != _scroller.ScrollPosition)
		{
			UnSetScrollerDelegate();
			_scroller.ScrollPosition = clampedScrollPosition;
			StartCoroutine(ChooseHeaderTextFromStartIndexAtEndOfFrame());
		}
		else
		{
			fixedHeader.SetText(headerText);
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
		return 0f;
	}

	/// <summary>
	/// Cells come from the scroller's recycling pool by prefab. Friend cells get their click
	/// handler assigned, not added, so a reused cell drops any earlier handler; other types yield
	/// null.
	/// </summary>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		FacebookFriendsScrollData facebookFriendsScrollData = _filteredDatas[_filteredDatas.Count - 1 - dataIndex];
		if (facebookFriendsScrollData is FacebookFriendData)
		{
			EnhancedScrollerCellView cellView = scroller.GetCellView(_fbFriend);
			FacebookFriendDataCellView facebookFriendDataCellView = cellView as FacebookFriendDataCellView;
			facebookFriendDataCellView.SetData(facebookFriendsScrollData as FacebookFriendData);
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
	/// Dims each letter in the bar that starts no listed entry and makes it unclickable. Only
	/// entries without a friend code count, and Dot and Sharp are skipped. Letters are compared as
	/// written with the upper-cased initial, and an empty list leaves the previous colors.
	/// </summary>
	private void _DeactivateUselessLetters()
	{
		if (_filteredDatas == null || _filteredDatas.Count == 0)
		{
			return;
		}
		List<string> usedLetters = new List<string>();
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
				string initial = filteredData.name.Substring(0, 1).ToUpper();
				if (!usedLetters.Contains(initial))
				{
					usedLetters.Add(initial);
				}
			}
		}
		Text[] componentsInChildren = alphabeticalList.GetComponentsInChildren<Text>();
		Text[] letterTexts = componentsInChildren;
		foreach (Text text in letterTexts)
		{
			if (!text.gameObject.name.Equals("Dot") && !text.gameObject.name.Equals("Sharp"))
			{
				bool isUsed = usedLetters.Contains(text.text);
				text.color = ((!isUsed) ? COLOR_LETTER_UNUSED : COLOR_LETTER_USED);
				text.raycastTarget = isUsed;
			}
		}
	}
}
