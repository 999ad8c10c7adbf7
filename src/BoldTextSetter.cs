/*
 * Switches bold on or off on the attached Text and keeps its italic state, choosing among the four
 * FontStyle values.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BoldTextSetter : MonoBehaviour {
	public void SetBold(bool bold) {
		var text = GetComponent<Text>();
		// Italic counts as set for both Italic and BoldAndItalic, so it survives either branch.
		var isItalic = text.fontStyle == FontStyle.Italic || text.fontStyle == FontStyle.BoldAndItalic;
		
		if(!bold) {
			text.fontStyle = isItalic ? FontStyle.Italic : FontStyle.Normal;
		}
		else {
			text.fontStyle = isItalic ? FontStyle.BoldAndItalic : FontStyle.Bold;
		}
	}
}
