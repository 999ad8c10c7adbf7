using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Separator row in the league list that shows a localized league-level label and recolors its
/// text, background and arrow. The arrow is drawn by moving two corners of a quad to one point,
/// which turns the quad into a triangle.
/// </summary>
public class Leagues_ListSeparatorPlayers : MonoBehaviour {
    [SerializeField] UGuiLocalize _txt;
    [SerializeField] Text _txtColor;
    [SerializeField] Image _background;
    [SerializeField] QuadRawImage _img;

    public void Init(string key, int levelLeague, separatorPlayerArrow arrow, Color bg, Color txt) {
        _txt.key = key;
        // The text is the short label for the given league level, passed to the localizer under
        // the given key.
        _txt.Localize(Localization.Localize("Txt.League.Level.Short." + levelLeague));

        _txtColor.color = txt;
        _background.color = bg;

        _img.color = txt;
        // Collapsing two adjacent corners to their shared edge's midpoint makes a triangle
        // pointing that way. Any other enum value leaves the corners as they are.
        switch (arrow) {
            case separatorPlayerArrow.ArrowUp:
                _img.TopLeft = new Vector2(0.5f, 1);
                _img.TopRight = new Vector2(0.5f, 1);
                break;
            case separatorPlayerArrow.ArrowRight:
                _img.TopRight = new Vector2(1, 0.5f);
                _img.BottomRight = new Vector2(1, 0.5f);
                break;
            case separatorPlayerArrow.ArrowDown:
                _img.BottomLeft = new Vector2(0.5f, 0);
                _img.BottomRight = new Vector2(0.5f, 0);
                break;
        }
    }
}
