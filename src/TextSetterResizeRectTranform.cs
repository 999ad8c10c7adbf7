/*
 * The setter writes the attached Text's string and then resizes the RectTransform to the text's
 * preferred width or height, so the box fits the string. Assigning Text.text directly skips this.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof( Text ) )]
public class TextSetterResizeRectTranform : MonoBehaviour
{
  [SerializeField] private bool _adaptHeight = false;
  [SerializeField] private bool _adaptWidth = true;

  public string text
  {
    get { return GetComponent<Text>().text; }
    set
    {
      Text t = GetComponent<Text>();
      t.text = value;
      if ( _adaptHeight || _adaptWidth )
      {
        RectTransform rt = t.transform as RectTransform;
        Vector2 size = rt.sizeDelta;
        if ( _adaptWidth )
        {
          size.x = t.preferredWidth;
        }
        if ( _adaptHeight )
        {
          size.y = t.preferredHeight;
        }
        rt.sizeDelta = size;
      }
    }
  }
}
