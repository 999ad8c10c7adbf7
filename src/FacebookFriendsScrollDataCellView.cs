/*
 * Header row for a letter or a category in the friends list; it shows only the name of the data it
 * is given.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class FacebookFriendsScrollDataCellView : EnhancedScrollerCellView
{
	[SerializeField]
	private Text _text;

	public FacebookFriendsScrollDataCellView SetData(FacebookFriendsScrollData d)
	{
		SetText(d.name);
		return this;
	}

	public void SetText(string t)
	{
		_text.text = t;
	}
}
