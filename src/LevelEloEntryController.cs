/*
 * Sets a level badge and stretches the line's height to the given size, keeping its width.
 */
using UnityEngine;

public class LevelEloEntryController : MonoBehaviour {

	[SerializeField]
	private ApplyLevelImage _level;

	[SerializeField]
	private RectTransform _line;

	public void Init(int level, float size){
		_level.Init(level);
		_line.sizeDelta = new Vector2(_line.sizeDelta.x, size);
	}

}
