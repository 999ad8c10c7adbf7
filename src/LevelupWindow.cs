/*
 * Shows a level-up window. Each init parameter is applied straight to its widget: the subtitle
 * text, a picture loaded from a URL, and a level image built from an integer level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelupWindow : AbstractWindow
{
    [SerializeField]
    protected Text _subtitle;
    [SerializeField]
    protected ApplyLevelImage _level;
    [SerializeField]
    protected RawImageLoader _picture;

    /// <summary>
    /// Returns false for an unknown key or a level that is not an integer. In that case the level
    /// image is not initialized.
    /// </summary>
    protected override bool ParseInitParam(string key, string val)
    {
        switch (key)
        {
            case "subtitle":
                _subtitle.text = val;
                break;
            case "picture":
                _picture.LoadFromUrl(val);
                break;
            case "level":
                int league;
                if (int.TryParse(val, out league))
                {
                    _level.Init(league);
                }
                else
                {
                    return false;
                }
                break;
            default:
                return false;
        }

        return true;
    }
}
