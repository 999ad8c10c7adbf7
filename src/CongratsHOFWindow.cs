/*
 * Shows a Hall of Fame congratulation window. ParseInitParam takes key/value pairs for the medal
 * kind, the picture URL and the date text. AfterSetInitParameters then chooses the medal sprite
 * from the stored _medal value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CongratsHOFWindow : AbstractWindow
{
    [SerializeField]
    private Image _medalImg;
    [SerializeField]
    private Sprite _medalBestPlayerSprite;
    [SerializeField]
    private Sprite _medalMostActiveSprite;
    [SerializeField]
    private RawImageLoader _picture;
    [SerializeField]
    private Text _date;

    /// <summary>
    /// Medal kind parsed from the "medal" parameter. It defaults to 0, so the most-active sprite is
    /// picked when no medal is given.
    /// </summary>
    private int _medal;

    /// <summary>
    /// Returns false for an unknown key or a medal that is not an integer. The picture starts
    /// loading and the date is written as soon as their keys are parsed.
    /// </summary>
    protected override bool ParseInitParam(string key, string val)
    {
        switch (key)
        {
            case "medal":
                int hof;
                if (int.TryParse(val, out hof))
                {
                    _medal = hof;
                }
                else
                {
                    return false;
                }
                break;
            case "picture":
                _picture.LoadFromUrl(val);
                break;
            case "date":
                _date.text = val;
                break;
            default:
                return false;
        }

        return true;
    }

    protected override void AfterSetInitParameters()
    {
        // Example: medal "1" shows the best-player sprite and "0" the most-active sprite. Any
        // other value, such as 2, leaves the sprite set in the inspector.
        switch (_medal)
        {
            case 1:
                _medalImg.sprite = _medalBestPlayerSprite;
                break;
            case 0:
                _medalImg.sprite = _medalMostActiveSprite;
                break;
            default:
                return;
        }        
    }
}
