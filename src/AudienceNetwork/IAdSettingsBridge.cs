/*
 * Defines two ad settings calls that each platform bridge must provide, each taking one string.
 */
using AndroidExtern=AudienceNetwork.AndroidFBAdSettingsBridge;
using IosExtern=AudienceNetwork.IosFBAdSettingsBridge;

namespace AudienceNetwork
{
	// Platform support for AdSettings methods
	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);
		void setUrlPrefix(string urlPrefix);
	}
}
