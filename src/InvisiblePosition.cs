using System;

/// <summary>
/// Used as a mask to represent the position of the ForceFieldOrientations.
/// </summary>
[FlagsAttribute]
public enum InvisiblePosition
{
	/// <summary>
	/// Each value is a distinct bit, so positions combine with |; e.g. UP | RIGHT is 5.
	/// </summary>
	NONE = 0,
	UP = 1,
	DOWN = 2,
	RIGHT = 4,
	LEFT = 8
}
