/*
 * Shows one chat message in a list entry: its text, a bubble colour and a localized status line.
 * Assigning Message renders the current status at once and subscribes to the message's status
 * changes; OnDestroy removes that subscription. A SENT status stays visible for three seconds,
 * then a coroutine resets the line to NONE, which hides it. Clicking an entry whose message is in
 * ERROR asks ChatRoomService to send it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using wordox.model.chat;
using wordox.services.chat;
using com.selrilio.core.services;
using wordox.model;

public class CtrlerListEntryChat : MonoBehaviour {

    [SerializeField]
    private Image _imgArrow;
    [SerializeField]
    private Image _imgBubble;

    [SerializeField]
    private Text _textMsg;
    [SerializeField]
    private Text _textMsgInfo;

	private ChatMessage _message;

	public Color Color {
		get {
			return _imgBubble.color;
		}
		set {
            // The arrow image is optional; the bubble image is always recoloured.
            if (_imgArrow != null)
            {
			    _imgArrow.color = value;
            }
			_imgBubble.color = value;
		}
	}
	
	public ChatMessage Message {
		get {
			return _message;
		}
		set {
			_message = value;
			// Rendered immediately so the entry shows the status without waiting for the next
			// change event.
			_OnStatusChanged(_message.status);
		    _textMsg.text = _message.content;
			_message.onStatusChanged += _OnStatusChanged;
		}
	}
	
	private void OnDestroy() {
		if (_message != null) {
			_message.onStatusChanged -= _OnStatusChanged;
		}
	}
	
	public void OnClick() {

        //check if the message is in ERROR mode. then try resending the message
        if(_message== null)
        {
            return;
        }
        if (!ChatMessageStatus.ERROR.Equals(_message.status))
        {
            return;
        }

		ChatRoomService service = ServiceRepository.GetService<ChatRoomService>();
        if (service != null)
        {
            service.RequestSendMsg(_message);
        }
	}
	
	private void _OnStatusChanged(ChatMessageStatus status) {
		// Entries without an info text skip status display entirely, including the reset
		// coroutine.
		if (_textMsgInfo == null) {
			return;
		}
		
		string newText = string.Empty;
		switch (status) {
		case ChatMessageStatus.SENDING:
			newText = Localization.instance.Get("Txt.Chat.Message.Sending");
			break;
		case ChatMessageStatus.SENT:
			newText = Localization.instance.Get("Txt.Chat.Message.Sent");
			break;
		case ChatMessageStatus.ERROR:
			newText = Localization.instance.Get("Txt.Chat.Message.Error");
			break;
		default:
			// nothing to display
			break;
		}
		
		_textMsgInfo.text = newText;
		// The info line is hidden whenever there is no text, as for NONE or any unlisted status.
		_textMsgInfo.gameObject.SetActive(!string.IsNullOrEmpty(newText));
		
		if (ChatMessageStatus.SENT.Equals(status)) {
			StartCoroutine(_resetStatus());
		}
	}
	
	private IEnumerator _resetStatus() {
		yield return new WaitForSeconds(3f);
		_OnStatusChanged(ChatMessageStatus.NONE);
	}
}
