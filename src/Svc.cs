/*
 * A generic lazy singleton base for ScriptableObject services. The first Instance access loads a
 * settings asset named after the type, or creates a blank instance if none exists. It then
 * registers the instance with the SvcServices host, which forwards frame callbacks, and calls
 * Start. It also adds type-name prefixes to log output.
 */
using System.IO;

using UnityEngine;

/// <summary>
/// Generic class
/// </summary>
public abstract class Svc<T> : SvcBase
    where T : SvcBase
{
    private static T _instance;

    protected static MonoBehaviour coroutineLauncher = null;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // For example, a T named SvcSupport loads "SvcSupportSetting" from a
                // "ServicesSettings" folder under Resources.
                _instance = Resources.Load(Path.Combine("ServicesSettings", typeof(T).Name + "Setting")) as T;
				
				if (_instance == null)	{
					_instance = CreateInstance<T>();
				}

                // coroutineLauncher is static per closed generic type, so it is set separately for
                // each T on first access. That access also creates the host object if it doesn't
                // exist yet.
                coroutineLauncher = SvcServices.Instance;

                SvcServices.Instance.Register(_instance);
                _instance.Start();
            }
            return _instance;
        }
    }

    public override string GetTypeName()
    {
        return typeof(T).Name;
    }

    protected virtual string GetLogColor ()
    {
        return null;
    }

    /// <summary>
    /// With color "red", the prefix becomes "&lt;color=red&gt;Name&lt;/color&gt; : " before the
    /// caller's format, and arg0 then fills that format's placeholders.
    /// </summary>
    protected virtual string GetFormat(string format, params object[] arg0)
    {
        string color = GetLogColor();
        if (string.IsNullOrEmpty(color)) {
            format = string.Format("{1} : {0}", format, GetTypeName());
        } else {
            format = string.Format("<color={2}>{1}</color> : {0}", format, GetTypeName(), color);
        }
        return string.Format(format, arg0);
    }

    /// <summary>
    /// Calls are compiled out unless DEBUG is defined, while warnings and errors always log.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    protected void Log(string format, params object[] arg0)
    {
        Debug.logger.Log(LogType.Log, GetTypeName(), string.Format(format, arg0));
    }

    protected void LogWarning(string format, params object[] arg0)
    {
        Debug.logger.Log(LogType.Warning, GetTypeName(), string.Format(format, arg0));
    }

    protected void LogError(string format, params object[] arg0)
    {
        Debug.logger.Log(LogType.Error, GetTypeName(), string.Format(format, arg0));
    }
}
