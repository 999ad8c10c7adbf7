/*
 * Loads a level badge sprite from Resources onto the sibling Image after clamping the level to
 * 1..MaxLevel. A failed load logs the path and hides the whole object, while a successful one
 * shows it. The last level is kept, so re-enabling the object loads it again.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ApplyLevelImage : MonoBehaviour
{
	public enum LevelAssetSize
	{
		small = 30,
		medium = 40,
		big = 60,
		XL = 120
	}

	public bool isCartouche;

	/// <summary>
	/// -100 means Init has not run yet, so OnEnable skips loading until a level is known.
	/// </summary>
	private int _level = -100;

	public LevelAssetSize assetSize = LevelAssetSize.small;

	private void OnEnable()
	{
		if (_level != -100)
		{
			Init(_level);
		}
	}

	public void Init(int level)
	{
		if (level <= 0)
		{
			level = 1;
		}
		else if (level > Svc<SvcConfigManager>.Instance.MaxLevel)
		{
			level = Svc<SvcConfigManager>.Instance.MaxLevel;
		}
		_level = level;
		string spritePath = _getSpritePath(_level);
		Sprite sprite = Resources.Load<Sprite>(spritePath);
		if (sprite == null)
		{
			Debug.LogError("Fail to load asset level with path : " + spritePath);
			base.gameObject.SetActive(false);
			return;
		}
		Image component = GetComponent<Image>();
		component.sprite = sprite;
		base.gameObject.SetActive(true);
	}

	private string _getSpritePath(int level)
	{
		if (isCartouche)
		{
			return string.Format("{0}cartouche_{1}", "textures/levels/cartouches/", level);
		}
		// For example, level 5 at medium size gives textures/levels/elo_5_40.
		return string.Format("{0}elo_{1}_{2}", "textures/levels/", level, (int)assetSize);
	}
}
