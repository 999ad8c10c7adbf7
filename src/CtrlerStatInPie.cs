/*
 * Animates a pie chart of victories and defeats together with a count of games. Callers set the
 * targets through the ToReach setters, and enabling the object starts a timed run in Update that
 * grows the fills and the count from zero toward those targets using the curves. Disabling resets
 * every visible value to zero, so the targets must be set before the object is enabled for the
 * next run.
 */
using UnityEngine;
using UnityEngine.UI;


public class CtrlerStatInPie : MonoBehaviour {
    [SerializeField]
    protected RectTransform _containerText;

    [SerializeField]
    protected CanvasGroup _cgroupText;

    [SerializeField]
    protected Text _textNbParties;

    [SerializeField]
    protected Image _imgVictoryUp;

    [SerializeField]
    protected Image _imgVictoryDw;

    [SerializeField]
    protected Image _imgDefeatUp;

    [SerializeField]
    protected Image _imgDefeatDw;

    [SerializeField]
    protected Image _imgNoneUp;

    [SerializeField]
    protected Image _imgNoneDw;

    [SerializeField]
    protected AnimationCurve _curveAnm;

    [SerializeField]
    protected AnimationCurve _curveNbPartiesScale;

    [SerializeField]
    protected AnimationCurve _curveNbPartiesAlpha;

    protected float _timeBegin;


    protected int _nbPartiesToReach;

    protected float _victoryRatioToReach;

    protected float _defeatRatioToReach;

    public void Awake() {
        reinit();
    }

    protected void OnEnable() {
        // With no games, only the "none" images are shown; with games, the victory and defeat
        // fills replace them.
        _imgNoneDw.gameObject.SetActive(_nbPartiesToReach <= 0);
        _imgNoneUp.gameObject.SetActive(_nbPartiesToReach <= 0);
        _imgDefeatDw.gameObject.SetActive(_nbPartiesToReach > 0);
        _imgDefeatUp.gameObject.SetActive(_nbPartiesToReach > 0);
        _imgVictoryDw.gameObject.SetActive(_nbPartiesToReach > 0);
        _imgVictoryUp.gameObject.SetActive(_nbPartiesToReach > 0);
        // A nonzero start time is what arms UpdateAnm; reinit and the end of the run set it back
        // to zero.
        _timeBegin = Time.time;
    }

    protected void OnDisable() {
        reinit();
    }

    protected void reinit() {
        _timeBegin = 0;
        VictoryRatio = 0;
        DefeatRatio = 0;
        TextNbParties = 0;
        _containerText.localScale = new Vector3(0, 0, 0);
        _cgroupText.alpha = 0;
    }

    protected void Update() {
        UpdateAnm();
    }

    protected void UpdateAnm() {
        float t = Time.time - _timeBegin;
        // A start time of zero means idle, so the displayed values stay as they are.
        if (_timeBegin > 0) {
            float r = _curveAnm.Evaluate(t);
            VictoryRatio = r * _victoryRatioToReach;
            DefeatRatio = r * _defeatRatioToReach;
            // Example: a curve value of 0.5 with 7 games shows floor(3.5) = 3.
            TextNbParties = Mathf.FloorToInt(r * _nbPartiesToReach);

            r = _curveNbPartiesScale.Evaluate(t);
            _containerText.localScale = new Vector3(r, r, 1);

            r = _curveNbPartiesAlpha.Evaluate(t);
            _cgroupText.alpha = r;
            // The run always stops one second after it began, whatever the curves' length, and the
            // values set on this frame stay on screen.
            if (t >= 1.0f) {
                _timeBegin = 0;
            }
        }
    }

    protected int TextNbParties {
        set {
            _textNbParties.text = "" + value;
        }
    }

    public int TextNbPartiesToReach {
        set {
            _nbPartiesToReach = value;
        }
    }

    protected float VictoryRatio {
        set {
            _imgVictoryUp.fillAmount = value;
            _imgVictoryDw.fillAmount = value;
        }
    }

    public float VictoryRatioToReach {
        set {
            _victoryRatioToReach = value;
        }
    }

    protected float DefeatRatio {
        set {
            _imgDefeatUp.fillAmount = value;
            _imgDefeatDw.fillAmount = value;
        }
    }

    public float DefeatRatioToReach {
        set {
            _defeatRatioToReach = value;
        }
    }
}
