/*
 * Tints every Graphic under this object, inactive ones included, except those listed in
 * _graphicToFilter, which are matched by instance ID. The original colours are captured at Start
 * and the tint is reapplied from them every frame, in edit mode as well.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AnmTintOnChildGraphics : MonoBehaviour {

	[SerializeField]
	protected Graphic[] _graphicToFilter;

	[SerializeField]
	protected Color _tint = Color.white;

	protected Graphic[] _arGraphics;
	protected Color[] _arOriColors;

	void Start () {

		_arGraphics = GetComponentsInChildren<Graphic>(true)
			.Where(it => _graphicToFilter.Any(it2 => it.GetInstanceID() == it2.GetInstanceID()) == false)
				.ToArray();

		_arOriColors = _arGraphics.Select(it => it.color).ToArray();
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < _arGraphics.Length; i++) {
			// Subtracts (white minus tint) from each original colour: tint (1, 0.5, 0.5, 1) turns
			// white into (1, 0.5, 0.5, 1).
			_arGraphics[i].color = _arOriColors[i] - (Color.white - _tint);
		}
	}
}
