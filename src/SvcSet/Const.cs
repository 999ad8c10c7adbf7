/*
 * Holds string constants for the service settings directory and the setting-file name suffix.
 */
namespace SvcSet
{
	internal struct Const
	{
		public const string dirSvcSettings = "ServicesSettings";
		public const string suffixSettingFile = "Setting";
	}
}
