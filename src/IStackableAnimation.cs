using UnityEngine;

/// <summary>
/// Defines what a stackable animation should implement.
/// </summary>
public interface IStackableAnimation
{
    /// <summary>
    /// Stops this animation directly.
    /// </summary>
    void Stop();

    /// <summary>
    /// Plays this animation directly.
    /// </summary>
    void Play();

    /// <summary>
    /// Returns true iff playing.
    /// </summary>
    bool playing { get; }

    /// <summary>
    /// The next two properties are set-only, so callers cannot read a speed back and must keep
    /// their own copy of any value they apply.
    /// </summary>
    void OnFinished();

    /// <summary>
    /// Sets the speed.
    /// </summary>
    float speed { set; }

    /// <summary>
    /// Sets the speed factor.
    /// </summary>
    float speedFactor { set; }

    /// <summary>
    /// Returns true if we are set as exclusive and if one of our components
    /// is bound in exclusivity and active.
    /// </summary>
    bool isExclusiveAndActive { get; }

	/// <summary>
	/// Returns true if we are added in a temporizer group.
	/// </summary>
	bool isTemporizer { get; }
}
