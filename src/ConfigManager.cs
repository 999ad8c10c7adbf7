/// <summary>
/// Gives static read access to application settings, each property fetching one key from a
/// serialized config asset held by the single component instance. The instance is published from
/// the constructor, so the accessors work once Unity has created the component without waiting for
/// Start, and whichever instance was constructed last is the one read. Boolean settings go through
/// GetBoolean and the rest through GetString. Several properties read a key that differs from their
/// own name, such as one with an _ANDROID suffix, so renaming a property does not change which key
/// it reads.
/// </summary>
public class ConfigManager : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private AbstractConfigScriptableObject _config;

    private static ConfigManager _instance;

    public ConfigManager()
    {
        // Setting the static here rather than in Start is what makes the accessors usable before
        // any lifecycle callback; c reads _config at each access rather than here, so the
        // serialized value only has to be in place by the first property read.
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
    }

    private static AbstractConfigScriptableObject c
    {
        get { return _instance._config; }
    }

    // .INFO
    public static string PRODUCT_NAME
    {
        get { return c.GetString("PRODUCT_NAME"); }
    }
    public static string DISPLAY_NAME
    {
        get { return c.GetString("DISPLAY_NAME"); }
    }
    public static string BUNDLE_IDENTIFIER
    {
        get { return c.GetString("BUNDLE_IDENTIFIER"); }
    }
    public static string BUNDLE_VERSION
    {
        get { return c.GetString("BUNDLE_VERSION"); }
    }
    public static string APPLE_ID
    {
        get { return c.GetString("APPLE_ID"); }
    }
    public static string ANDROID_GOOGLE_API_PROJECT_ID
    {
        get { return c.GetString("ANDROID_GOOGLE_API_PROJECT_ID"); }
    }

    // .PREF
    public static bool DEBUG_ENABLED
    {
        get { return c.GetBoolean("DEBUG_ENABLED"); }
    }
    public static string KONTAGENT_API_KEY
    {
        // Its key puts the platform word before KEY, whereas the other platform-specific keys end
        // with it.
        get { return c.GetString("KONTAGENT_API_ANDROID_KEY"); }
    }
    public static bool KONTAGENT_USE_TEST_SERVER
    {
        get { return c.GetBoolean("KONTAGENT_USE_TEST_SERVER"); }
    }
    public static string ADJUST_TOKEN
    {
        get { return c.GetString("ADJUST_TOKEN_ANDROID"); }
    }
    public static bool ADJUST_ENVIRONMENT_USE_SANDBOX
    {
        get { return c.GetBoolean("ADJUST_ENVIRONMENT_USE_SANDBOX"); }
    }
    public static string IOS_GAME_CENTER_LEADERBOARD_ID
    {
        get { return c.GetString("IOS_GAME_CENTER_LEADERBOARD_ID"); }
    }
    public static string AD_UNIT_ID
    {
        get { return c.GetString("AD_UNIT_ID_ANDROID"); }
    }
    public static string FLOOR_AD_UNIT_ID
    {
        get { return c.GetString("FLOOR_AD_UNIT_ID_ANDROID"); }
    }
    public static string SUPERSONIC_APPLICATION_KEY
    {
        get { return c.GetString("SUPERSONIC_APPLICATION_KEY_ANDROID"); }
    }
    public static string PARSE_APP_ID
    {
        get { return c.GetString("PARSE_APP_ID"); }
    }
    public static string PARSE_DOTNET_KEY
    {
        get { return c.GetString("PARSE_DOTNET_KEY"); }
    }
    public static string GCM_SENDER_ID
    {
        get { return c.GetString("GCM_SENDER_ID"); }
    }
    public static string HELPSHIFT_APIKEY
    {
        get { return c.GetString("HELPSHIFT_APIKEY"); }
    }
    public static string HELPSHIFT_DOMAIN
    {
        get { return c.GetString("HELPSHIFT_DOMAIN"); }
    }
    public static string HELPSHIFT_APPID
    {
        get { return c.GetString("HELPSHIFT_APPID_ANDROID"); }
    }

    public static string GAME_SERVER_URL
    {
        get { return c.GetString("GAME_SERVER_URL"); }
    }

    public static string FACEBOOK_APP_ID
    {
        get { return c.GetString("FACEBOOK_APP_ID"); }
    }
    public static string CRASH_REPORTING_KEY
    {
        get { return c.GetString("CRASH_REPORTING_KEY"); }
    }

    public static string OMNIATA_API_KEY
    {
        get { return c.GetString("OMNIATA_API_KEY"); }
    }

    public static string FACEBOOK_NATIVE_ADS
    {
        get { return c.GetString("FACEBOOK_NATIVE_ADS_ANDROID"); }
    }

    public static string FACEBOOK_NATIVE_ADS_EVENT
    {
        get { return c.GetString("FACEBOOK_NATIVE_ADS_EVENT_ANDROID"); }
    }

    public static string INCENTIVE_ADS_EVENT
    {
        get 
        {
            // Like the other _ANDROID keys, this returns the Android entry whatever platform the
            // game runs on, since no platform check is made here.
            return c.GetString("INCENTIVE_ADS_EVENT_ANDROID");
        }
        
    }
}
