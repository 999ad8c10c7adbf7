using UnityEngine;

/// <summary>
/// Abstract subsystem.
/// </summary>
public abstract class SvcBase : ScriptableObject
{
    /// <summary>
    /// Update this instance.
    /// </summary>
	public virtual void Update()
    {
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
	public virtual void FixedUpdate()
    {
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public virtual void Start()
    {
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="isPaused">If set to <c>true</c> is paused.</param>
    public virtual void OnApplicationPause(bool isPaused)
    {
    }

    /// <summary>
    /// Raises the application focus event.
    /// </summary>
    /// <param name="hasFocus">If set to <c>true</c> has focus.</param>
    public virtual void OnApplicationFocus(bool hasFocus)
    {
    }
        
    /// <summary>
    /// Gets the name of the type.
    /// </summary>
    /// <returns>The type name.</returns>
    public virtual string GetTypeName()
    {
        // Overridden by Svc<T> to return the concrete type name.
        return "undefined";
    }

    /// <summary>
    /// Activate this instance. Needed to create the singleton.
    /// </summary>
    public void Activate()
    {
    }
}
