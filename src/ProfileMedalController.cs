/*
 * Displays one medal slot for medalType. A positive amount shows the matching medal image and a
 * counter; otherwise the empty slot image is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileMedalController : MonoBehaviour {
    [SerializeField]
    [Header("Medal")]
    GameObject _medalImageBestPlayer;

    [SerializeField]
    GameObject _medalImageMostActive;

    [SerializeField]
    GameObject _medalImageSlot;

    [SerializeField]
    Text _medalName;

    [SerializeField]
    [Header("Counter")]
    GameObject _counter;
    [SerializeField]
    Text _counterLabelText;

    public int medalType;

    public void Init(int amout) {
        // Display or hide medals
        bool hasMedal = amout > 0;
        if (hasMedal) {
            // medalType 1 shows the best-player image and 0 the most-active one. Any other type
            // with a positive amount shows neither image, and the slot image stays hidden.
            _medalImageBestPlayer.SetActive(medalType == 1);
            _medalImageMostActive.SetActive(medalType == 0);
        } else {
            _medalImageBestPlayer.SetActive(false);
            _medalImageMostActive.SetActive(false);
        }

        _medalImageSlot.SetActive(!hasMedal);
        // Display or hide counter
        _counter.SetActive(hasMedal);
        if (hasMedal) {
            _counterLabelText.text = string.Format("{0}", amout);
        }
    }

    void Start () {
        // ProfileStatsController assigns medalType right after instantiation, before Start runs,
        // so the name matches the slot.
        _medalName.text = Localization.Localize(LabelKeyConstants.GetMedalLabelByType(medalType));
    }
}
