using UnityEngine;

/// <summary>
/// Defines the common methods for a cell that can be built.
/// </summary>
public interface ICellBuilder
{
    ///////////////////////////////////////////////////////////
    // STATIC METHODS
    ///////////////////////////////////////////////////////////

    /// <summary>
    /// Returns true iff we are hooked to a letter.
    /// </summary>
    /// <returns><c>true</c>, if letter was hase, <c>false</c> otherwise.</returns>
    bool HasLetter();

    /// <summary>
    /// Sets the value of the UI Image indicating that we are hovered by the user currently.
    /// </summary>
    bool isOver { get; set; }

    /// <summary>
    /// Returns the width of our cell.
    /// </summary>
    /// <value>The w.</value>
    int w { get; }

	/// <summary>
	/// Returns the height of our cell.
	/// </summary>
	/// <value>The h.</value>
	int h { get; }

	/// <summary>
	/// Returns true iff we are on a vortex cell.
	/// </summary>
	bool isVortex { get; }

    /// <summary>
    /// Returns true iff we are on a star cell.
    /// </summary>
    bool isStar { get; }

    /// <summary>
    /// Returns true iff we are on a start cell.
    /// </summary>
    bool isStart { get; }

    /// <summary>
    /// Gets the gameObject of this cell. Used to remove on destroy unused cells.
    /// </summary>
    GameObject gameObject { get; }
}
