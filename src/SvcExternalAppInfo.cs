using System.Runtime.InteropServices;
using UnityEngine;

public class SvcExternalAppInfo : Svc<SvcExternalAppInfo> {
    [DllImport("__Internal")]
    static extern bool _CheckApp(string urlSheme);
    
	public SvcExternalAppInfo() {}

    public bool CheckAppInstalled(string iosUrlSheme, string bundleId) {
	    bool installed = false;

	    #if UNITY_ANDROID && !UNITY_EDITOR
	    AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
	    AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

	    try{
	        AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleId);
	        installed = launchIntent != null;
	    }catch (System.Exception e){
	        Debug.Log(e.Message);
	        installed = false;
	    }
		#elif UNITY_IOS && !UNITY_EDITOR 
		installed = _CheckApp(iosUrlSheme);
		#endif

	    return installed;
	}
}
