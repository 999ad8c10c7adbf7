using UnityEngine;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Enum for separator arrow
/// </summary>
public enum separatorPlayerArrow
{
    /// <summary>
    /// No explicit values, so ArrowUp is 0, ArrowRight 1 and ArrowDown 2.
    /// </summary>
    ArrowUp,
    ArrowRight,
    ArrowDown,
};
