/*
 * Read-only device and platform facts: brand, family, layout class, OS, locale, a device
 * identifier, mouse and rating support, and a call that checks current network availability.
 */
using com.selrilio.core.services;

namespace unity.uCommons.utils
{
	public enum TDeviceLayout
	{
		UNKNOW,
		PHONE,
		TABLET,
		DESKTOP,
		HANDHELD
	}
	
	public interface ISystemInfo
	{
		string DeviceBrand { get; }
		string DeviceFamily { get; }
		TDeviceLayout DeviceLayout { get; }
		string DeviceVersion { get; }

		string OSName { get; }
		string OSVersion { get; }

		bool IsRatingSupported { get; }

		bool HasRealMouse { get; }

		bool IsNetworkAvailable ();

		string LocaleCountry { get; }
		string LocaleLanguage { get; }

		string UDID { get; }
	}
}
