/*
 * The two environments, sandbox or production, used to configure the Adjust SDK.
 */
namespace com.adjust.sdk
{
	public enum AdjustEnvironment
	{
		Sandbox,
		Production
	}
}
