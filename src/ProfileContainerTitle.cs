/*
 * A write-only label text whose writes are ignored while no Text component is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileContainerTitle : MonoBehaviour
{
    [Header("Text")]
    [SerializeField]
    private Text _labelText;

    public string text
    {
        set
        {
            if (_labelText == null)
            {
                return;
            }

            _labelText.text = value;
        }
    }
}
