namespace unity.uCommons.systemCommunication.dto
{
	/// <summary>
	/// A command sent from Unity to the native side inside a UnityToSystemMessage.
	/// </summary>
	public interface SystemCommand
	{
	}
}
