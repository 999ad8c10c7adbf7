/*
 * Displays one league cup slot. Init shows the counter and loads the cup sprite and outline colour
 * for cupLevel when the amount is positive. Start sets the localized cup name, and OnDestroy
 * unloads the loaded sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;

public class ProfileCupController : MonoBehaviour {
    [SerializeField]
    [Header("Cup")]
    Image _cupImage;

    [SerializeField]
    Text _cupName;

    [SerializeField]
    [Header("Counter")]
    GameObject _counter;
    [SerializeField]
    Text _counterLabelText;

    [SerializeField]
    Image _counterOutline;

    Sprite _spriteCup;

    public int cupLevel;

    public void Init(int amout) {

        // Display or hide counter
        bool hasCup = amout > 0;
        // With zero or negative amounts the counter is hidden, and the sprite and outline are left
        // untouched.
        _counter.SetActive(hasCup);

        if (!hasCup) {
            return;
        }

        // Load sprite
        string spritePath = string.Format ("{0}coupe_{1}", "textures/league/cups/", cupLevel);
        _spriteCup = Resources.Load<Sprite>(spritePath);
        if (_spriteCup != null) {
            _cupImage.sprite = _spriteCup;
        } else {
            Debug.LogErrorFormat("Fail to load asset at with path: {0}", spritePath);
        }

        _counterLabelText.text = string.Format("{0}", amout);
        _counter.SetActive(true);

        _counterOutline.color = GUIColors.getColorForLeague(cupLevel);
    }

    void Start() {
        // cupLevel must already be set; ProfileStatsController assigns it right after
        // instantiating the prefab.
        _cupName.text = Localization.Localize(LabelKeyConstants.GetLeagueLabelKeyByLevel(cupLevel, true));
    }

    void OnDestroy() {
        if (_spriteCup != null) {
            Resources.UnloadAsset(_spriteCup);
            _spriteCup = null;
        }
    }
}
