/*
 * Shows a bet's gain value as text on a UI label; Init just forwards the DTO's gain.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model.dto;

public class BetBuilder : MonoBehaviour
{
    [SerializeField]
    private Text _gainText;

    public void Init(BetInfo dto)
    {
        SetGain(dto.gain);
    }

    public void SetGain(int value)
    {
        _gainText.text = value.ToString();
    }
}
