/*
 * Displays an integer statistic as locale-formatted text and refreshes the label each time Value
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;

public class StatsValueController : MonoBehaviour {
    [SerializeField]
    [Header("Stats Value")]
    Text _txtValue;

    /// <summary>
    /// Holds -1 until a value is assigned.
    /// </summary>
    int _value = -1;
    public int Value {
        get { return _value; }
        set { _value = value; _updateValue(); }
    }

    void OnStart() {
        _updateValue();
    }

    void _updateValue() {
        if (_txtValue != null) {
            _txtValue.text = LocaleUtils.GetNumberFormatted(_value, 0);
        }
    }
}
