/*
 * Static facade that picks one platform info object in the static constructor and forwards every
 * getter to it. The choice depends on the platform: iPhone player, Android, or anything else. The
 * layout is returned as its enum name via ToString.
 */
using UnityEngine;

namespace unity.uCommons.utils
{
    public sealed class SystemUtils
    {
		private static ISystemInfo sSysInfo ;

		/// <summary>
		/// Chosen once per process. Any other platform (the editor, a desktop player) gets the
		/// editor's info.
		/// </summary>
		static SystemUtils() {
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				sSysInfo = new IosSystemInfo () ;
                }
                else if(Application.platform == RuntimePlatform.Android) {
				// The Android constructor's Java locale call runs inside this static constructor.
				// If it throws, the first use of SystemUtils fails with a
				// TypeInitializationException.
				sSysInfo = new AndroidSystemInfo () ;
                }
                else {
				sSysInfo = new UnityEditorSystemInfo () ;
			}		
		}

		public static string GetDeviceBrand(){ return sSysInfo.DeviceBrand; }
		public static string GetDeviceFamily(){ return sSysInfo.DeviceFamily; }
		/// <summary>
		/// For example, the editor info returns UNKNOW, so this method gives the text "UNKNOW".
		/// </summary>
		public static string GetDeviceLayout(){ return sSysInfo.DeviceLayout.ToString(); }
		public static string GetDeviceVersion(){ return sSysInfo.DeviceVersion; }
		public static string GetOSName(){ return sSysInfo.OSName; }
		public static string GetOSVersion(){ return sSysInfo.OSVersion; }
		public static string GetUDID(){ return sSysInfo.UDID; }
		public static string GetLocaleCountry(){ return sSysInfo.LocaleCountry; }
		public static string GetLocaleLanguage(){ return sSysInfo.LocaleLanguage; }
		public static bool IsNetworkAvailable(){ return sSysInfo.IsNetworkAvailable(); }
		public static bool IsRatingIsSupported(){ return sSysInfo.IsRatingSupported; }
		public static bool HasRealMouse(){ return sSysInfo.HasRealMouse; }

        /// <summary>
        /// The private constructor blocks instances, since every member is static.
        /// </summary>
        private SystemUtils() { }

    }

}
