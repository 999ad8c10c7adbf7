/*
 * Supplies fixed placeholder values for platforms other than iOS and Android, with a French
 * locale, rating support and a real mouse. UDID is a random GUID created on first read and then
 * reused. It therefore stays stable only for the life of this instance, which SystemUtils keeps
 * for the whole process.
 */
namespace unity.uCommons.utils {
using System ;
using UnityEngine ;

public class UnityEditorSystemInfo : ISystemInfo {
    public UnityEditorSystemInfo() {
    }

    public string DeviceBrand { get { return "dummy" ; } }
    
    public string DeviceFamily { get { return "dummy" ; } }
    
    public TDeviceLayout DeviceLayout { get { return TDeviceLayout.UNKNOW ; } }
    
    public string DeviceVersion { get { return "dummy" ; } }
    
    public string OSName { get { return "dummy" ; } }
    
    public string OSVersion { get { return "dummy"; } }
    
    public string LocaleCountry { get { return "FR"; } }
    
    public string LocaleLanguage { get { return "fr"; } }

    public bool IsRatingSupported { get { return true; } }

    public bool HasRealMouse { get { return true; } }
    
    private string _uid ;
    
    public string UDID{ get {
        if (_uid == null) {
            _uid = Guid.NewGuid().ToString();
        }
        return _uid;
    } }

    public bool IsNetworkAvailable() {
        return (Application.internetReachability != NetworkReachability.NotReachable) ;
    }
}

}
