/*
 * Shows one stat as a count and a whole percentage, and hides itself when the count is not
 * positive; enabling or disabling the object drives the Animator's "isGo" flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class CtrlerStatInChip : MonoBehaviour {
    [SerializeField]
    protected Text _textNb;

    [SerializeField]
    protected Text _textPerc;

    protected Animator _animator;

    protected void Awake() {
        _animator = GetComponent<Animator>();
    }

    protected void OnEnable() {
        _animator.SetBool("isGo", true);
    }

    protected void OnDisable() {
        _animator.SetBool("isGo", false);
    }

    public int TextNb {
        set {
            _textNb.text = "" + value;
            // A count of zero or less deactivates the object, so OnDisable also sets "isGo" to
            // false.
            gameObject.SetActive(value > 0);
        }
    }

    public float TextRatio {
        set {
            // The ratio is a fraction: 0.5 is shown as "50%", rounded to a whole number.
            _textPerc.text = string.Format("{0:0}%", value * 100f);
        }
    }
}
