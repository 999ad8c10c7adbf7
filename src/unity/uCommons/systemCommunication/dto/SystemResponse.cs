namespace unity.uCommons.systemCommunication.dto
{
	/// <summary>
	/// A message from the native side, carried by a SystemMessage or a SystemToUnityMessage.
	/// </summary>
	public interface SystemResponse
	{
	}
}
