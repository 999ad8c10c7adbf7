/*
 * Drop target for one rack slot at a serialized index. It gives no hover feedback. A drop always
 * succeeds and places the letter in that slot through RackLettersBuilder.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RackCellDropHandler : AbstractLetterDropHandler {
	#region unity monobehaviour method & varible

	[SerializeField]
	private int _index;
	[SerializeField]
	private RackLettersBuilder _rackLettersBuilder;


	#endregion

   	#region --- AbstractLetterDropHandler

   	public override void OnLetterEnter() {
   	}

   	public override void OnLetterExit() {
  	}

	/// <summary>
	/// The letter is moved to this slot's fixed index before it is positioned at its own w in row
	/// 0.
	/// </summary>
	public override bool Drop(LetterState letter) {
		letter.DropOnRack (this._index);
		this._rackLettersBuilder.PositionLetter (letter.gameObject, letter.w, 0, true);
		return true;
	}

   	#endregion
}
