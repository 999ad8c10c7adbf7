/*
 * Host and port constants for a debug notification server on the local machine.
 */
namespace wordox.utils.debug
{
	public static class DebugSettings
	{
		public const string NOTIFICATION_SERVER_HOST = "127.0.0.1";
		public const int NOTIFICATION_SERVER_PORT = 44777;
	}
}
