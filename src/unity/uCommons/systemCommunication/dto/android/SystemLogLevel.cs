/*
 * Severity levels for system log messages, from DEBUG to ERROR.
 */
namespace unity.uCommons.systemCommunication.dto.android { 
	public enum SystemLogLevel
	{
		DEBUG,
		INFO,
		WARN,
		ERROR
	}
}
