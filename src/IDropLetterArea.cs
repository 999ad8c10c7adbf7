using UnityEngine;

/// <summary>
/// All components implementing this interface are allowed to receive a dragged letter to indicate
/// that the active dragged object is hovering the current UI component.
/// </summary>
public interface IDropLetterArea
{
	/// <summary>
	/// Enter and Exit carry no arguments, so implementers keep their own hover state.
	/// </summary>
	void OnLetterEnter();
	void OnLetterExit();

	/// <summary>
	/// Matches Component.transform, so a MonoBehaviour implementing this needs no extra code for
	/// it.
	/// </summary>
	Transform transform { get; }

    /// <summary>
    /// Implement this and return true if we sucessfully hooked to this letter state!
    /// </summary>
    /// <param name="letter"></param>
    /// <returns></returns>
    bool Drop(LetterState letter);

    /// <summary>
    /// Returns true if we are above this rect transform. Use world position `x` value to compare.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    bool IsInDropArea(Vector3 position, Camera camera);

}
