/*
 * Drop target for the rack as a whole. It places the letter in a free slot reported by
 * RackLettersBuilder and gives no hover feedback.
 */
using UnityEngine;

public class RackDropHandler : AbstractLetterDropHandler {
	#region unity monobehaviour method & varible
	[SerializeField]
	private RackLettersBuilder _rackLettersBuilder;

	#endregion
   	#region --- AbstractLetterDropHandler

   	/// <summary>
   	/// A negative index means no slot is free. The drag is then cancelled and false is returned,
   	/// which makes LetterDragHandler return the letter to where it came from.
   	/// </summary>
   	public override bool Drop(LetterState letter) {
		int freeIndex = _rackLettersBuilder.GetFreeIndex(true);
		Debug.Log("Drop o rack @" + freeIndex); 
		if (freeIndex >= 0) {
           letter.DropOnRack(freeIndex);
			this._rackLettersBuilder.PositionLetter (letter.gameObject, letter.w, 0, true);
			return true;
        } else {
		  letter.CancelDrag();
		}
        return false;
    }

   public override void OnLetterEnter() {
   }

   public override void OnLetterExit() {
   }

   #endregion
}
