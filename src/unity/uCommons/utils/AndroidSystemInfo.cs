/*
 * Reads device and locale data once in the constructor, and only when running on Android. On any
 * other platform every string field stays null and the layout keeps its enum default. The OS
 * version and the brand, family and version come from splitting Unity's system strings on spaces,
 * each inside a catch-all block. Locale country and language come from java.util.Locale.getDefault
 * through the Java bridge.
 */
namespace unity.uCommons.utils {
using UnityEngine ;

public class AndroidSystemInfo : ISystemInfo {
    private string _brand ;
    private string _family ;
    private TDeviceLayout _layout ;
    private string _version ;
    private string _osVersion ;
    private string _localeCountry ;
    private string _localeLang ;

	public AndroidSystemInfo() {
		if(Application.platform == RuntimePlatform.Android) {				

			_osVersion = string.Empty ;
			_brand = string.Empty ;
			_family = string.Empty ;
			_version = string.Empty ;
			// On Android the layout is always HANDHELD, since nothing below changes it.
			_layout = TDeviceLayout.HANDHELD ;
						
			try {
				string[] s = UnityEngine.SystemInfo.operatingSystem.Split(' ');
				// Takes the third space-separated word. A string with fewer than three words
				// throws, the catch swallows the exception, and the value stays empty.
				_osVersion = s[2];
			}
			catch {}			
		
			try {
				string[] s = UnityEngine.SystemInfo.deviceModel.Split(' ');
				// Assignment stops at the first missing word. For example, a two-word model fills
				// brand and family and leaves version empty.
				_brand = s[0];
				_family = s[1];
				_version = s[2];
			}
			catch {}

			// This lookup is not wrapped in a try block, so a failure here escapes the
			// constructor. The using blocks dispose the Java wrappers once both strings are read.
			using(AndroidJavaClass jc = new AndroidJavaClass("java.util.Locale")) {
				using(AndroidJavaObject localVal = jc.CallStatic<AndroidJavaObject>("getDefault")) {
					_localeCountry = localVal.Call<string>("getCountry");
					_localeLang = localVal.Call<string>("getLanguage"); 
				}
			}
		}
    }
    
    public string DeviceBrand { get { return _brand ; } }
    
    public string DeviceFamily { get { return _family; } }
    
    public TDeviceLayout DeviceLayout { get { return _layout; } }
    
    public string DeviceVersion { get { return _version; } }
    
    public string OSName { get { return "android" ; } }
    
    public string OSVersion { get { return _osVersion; } }
    
    public string LocaleCountry { get { return _localeCountry; } }
    
    public string LocaleLanguage { get { return _localeLang; } }

    public bool IsRatingSupported { get { return true ; } }
    
    public bool HasRealMouse { get { return false; } }

    public bool IsNetworkAvailable() {
        return (Application.internetReachability != NetworkReachability.NotReachable) ;
    }

    public string UDID { get{ return SystemInfo.deviceUniqueIdentifier; } } 
}

}
