/*
 * Data for a friends scroll list: friend rows with ids, picture and level, plus header rows.
 */
using UnityEngine;

public abstract class FacebookFriendsScrollData {
	public string name;
}
public class FacebookFriendData : FacebookFriendsScrollData {
	public string fbId;
	public string friendCode;
	public string pictureUrl;
	public int level;
}
public class FacebookFriendsHeaderData : FacebookFriendsScrollData {
}
