/*
 * Cell view for one friend row. SetData keeps the friend and fills the player-entry controller; a
 * click sends an analytics event and hands the kept friend to the assigned delegate.
 */
using EnhancedUI.EnhancedScroller;
using wordox.model;

public class FacebookFriendDataCellView : EnhancedScrollerCellView
{
	public CtrlerPlayerEntryList ctrler;

	public FacebookFriendDataCellView.FacebookFriendDataCellViewClickDelegate facebookFriendDataCellViewClick;

	private FacebookFriendData _data;

	public FacebookFriendDataCellView SetData(FacebookFriendData d)
	{
		_data = d;
		ctrler.SetWithFacebookFriendData(d);
		return this;
	}

	public void OnClick()
	{
		if (facebookFriendDataCellViewClick != null)
		{
			WordoxEvents.NewGameFacebookFriendsSelect();
			facebookFriendDataCellViewClick.Invoke(_data);
		}
	}

	public delegate void FacebookFriendDataCellViewClickDelegate(FacebookFriendData data);
}
