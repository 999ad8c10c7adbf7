// Stand-in for the Unity engine's InputField (text, focus and events real; typing comes through TypeText; no on-screen keyboard).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);

		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField]
		protected Text m_TextComponent;
		[SerializeField]
		protected Graphic m_Placeholder;
		[SerializeField]
		protected int m_CharacterLimit;
		[SerializeField]
		protected string m_Text = string.Empty;
		[SerializeField]
		bool m_HideMobileInput;

		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public OnValidateInput onValidateInput;

		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
		public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }
		public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }
		public bool shouldHideMobileInput { get { return m_HideMobileInput; } set { m_HideMobileInput = value; } }
		public bool isFocused { get; private set; }
		public bool wasCanceled { get; private set; }

		// Cut to characterLimit; shown in textComponent; a change fires onValueChanged.
		public string text {
			get { return m_Text; }
			set {
				string v = value ?? string.Empty;
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
					v = v.Substring(0, m_CharacterLimit);
				if (m_TextComponent != null)
					m_TextComponent.text = v;
				if (m_Text == v)
					return;
				m_Text = v;
				onValueChanged.Invoke(m_Text);
			}
		}

		public void ActivateInputField()
		{
			isFocused = true;
			wasCanceled = false;
		}

		// Ends the edit: fires onEndEdit when the field had focus.
		public void DeactivateInputField()
		{
			if (!isFocused)
				return;
			isFocused = false;
			onEndEdit.Invoke(m_Text);
		}

		// The device's part (no keyboard here): taps the field (it becomes the selected object and takes
		// focus, its old text selected so typing replaces it), types the characters one by one through
		// onValidateInput ('\0' drops one) and characterLimit, sets the text (onValueChanged) and ends
		// the edit (onEndEdit). A field that is not interactable or active takes nothing.
		public void TypeText(string typed)
		{
			if (!IsActive() || !IsInteractable())
				return;
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
			ActivateInputField();
			string s = string.Empty;
			foreach (char c in typed ?? string.Empty) {
				if (m_CharacterLimit > 0 && s.Length >= m_CharacterLimit)
					break;
				char added = onValidateInput != null ? onValidateInput(s, s.Length, c) : c;
				if (added != '\0')
					s += added;
			}
			text = s;
			DeactivateInputField();
		}
	}
}
