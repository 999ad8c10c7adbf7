/*
 * Exposes achievement identifiers as static strings, each looked up by key in a config asset
 * assigned to the one component in the scene. Start publishes the instance into a static field, so
 * these properties can only be read after that Start has run; if several instances exist, the one
 * whose Start ran last supplies the config. IOS_PREFIX is fixed and is never read from the config.
 */
using UnityEngine;

public class AchievementsManager : UnityEngine.MonoBehaviour {

    [SerializeField]
	private AbstractConfigScriptableObject _config;

	private static AchievementsManager _instance;

	// Use this for initialization
	void Start ()
	{
        // Until this runs, _instance is null, so reading any config-backed property before then
        // throws when it reaches _config.
        _instance = this;
	}
    
    // only one instance of this script must exist for this static variable to be set
	private static AbstractConfigScriptableObject c
	{
        get { return _instance._config; }
	}

    public static string FIRST_WORD
    {
        get { return c.GetString("FIRST_WORD"); }
    }

    public static string VORTEX
    {
        get { return c.GetString("VORTEX"); }
    }

    public static string THIEF
    {
        get { return c.GetString("THIEF"); }
    }

    public static string VICTORY
    {
        get { return c.GetString("VICTORY"); }
    }

    public static string LETTERS4
    {
        get { return c.GetString("LETTERS4"); }
    }

    public static string LETTERS5
    {
        get { return c.GetString("LETTERS5"); }
    }

    public static string LETTERS6
    {
        get { return c.GetString("LETTERS6"); }
    }

    public static string LETTERS7
    {
        get { return c.GetString("LETTERS7"); }
    }

    public static string LETTERS8
    {
        get { return c.GetString("LETTERS8"); }
    }

    public static string MID_BET
    {
        get { return c.GetString("MID_BET"); }
    }

    public static string HIGH_BET
    {
        get { return c.GetString("HIGH_BET"); }
    }

    public static string BIG_WIN
    {
        get { return c.GetString("BIG_WIN"); }
    }

    public static string PERFECT_WIN
    {
        get { return c.GetString("PERFECT_WIN"); }
    }

    public static string STARS3
    {
        get { return c.GetString("STARS3"); }
    }

    public static string STARS6
    {
        get { return c.GetString("STARS6"); }
    }

    public static string STARS9
    {
        get { return c.GetString("STARS9"); }
    }

    /// <summary>
    /// Constant, unlike the other members: the config asset plays no part in it.
    /// </summary>
    public static string IOS_PREFIX
    {
        get { return "grp."; }
    }
}
