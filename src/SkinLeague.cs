using UnityEngine;

/// <summary>
/// Look of a league: its logo, the animated logo prefab of the league screen and the colours of the
/// local player's row. Loaded from Resources or from an asset bundle by SvcSkinManager.
/// </summary>
public class SkinLeague : ScriptableObject
{
	public Sprite logoLeague;
	public GameObject animation;
	public Color txt_anim;
	public Color bck_me_info;
	public Color txt_me_info;
}
