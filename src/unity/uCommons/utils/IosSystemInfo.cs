/*
 * Returns a fixed brand and OS name, plus live network reachability and the device identifier. The
 * constructor sets nothing, so family, version, OS version and both locale fields return null, and
 * the layout returns its enum default.
 */
namespace unity.uCommons.utils {
using UnityEngine ;

public class IosSystemInfo : ISystemInfo {
    private string _family ;
    private TDeviceLayout _layout ;
    private string _version ;
    private string _osVersion ;
    private string _localeCountry ;
    private string _localeLang ;

    public IosSystemInfo() {
    }

    public string DeviceBrand { get { return "Apple" ; } }
    
    public string DeviceFamily { get { return _family ; } }
    
    public TDeviceLayout DeviceLayout { get { return _layout; } }
    
    public string DeviceVersion { get { return _version ; } }
    
    public string OSName { get { return "ios" ; } }
    
    public string OSVersion { get { return _osVersion ; } }
    
    public string LocaleCountry { get { return _localeCountry; } }
    
    public string LocaleLanguage { get { return _localeLang; } }

    public bool IsRatingSupported { get { return true; } }

    public bool HasRealMouse { get { return false; } }

    /// <summary>
    /// Reachability only reports whether a network route exists, not that a particular server
    /// answers.
    /// </summary>
    public bool IsNetworkAvailable() {
        return (Application.internetReachability != NetworkReachability.NotReachable) ;
    }

    public string UDID{ get{ return SystemInfo.deviceUniqueIdentifier; } }
}

}
