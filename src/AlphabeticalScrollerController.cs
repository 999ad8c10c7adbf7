/*
 * Turns pointer enter and pointer down on this letter's UI Text into one OnLetterSelected call
 * with the text's first character, so dragging across letters or tapping one both select it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class AlphabeticalScrollerController : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler {
	[Serializable] public class LetterSelectionEvent : UnityEvent<char>{};

	public LetterSelectionEvent OnLetterSelected;

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        SendEvent();
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        SendEvent();
    }

    void SendEvent()
    {
        Text text = GetComponent<Text>();
        // The Text must hold at least one character, or indexing [0] throws.
        OnLetterSelected.Invoke(text.text[0]);
    }
}
