/*
 * Lifecycle stages of the view manager, including failed initialization.
 */
namespace wordox.managers
{
	public enum ViewManagerState
	{
		NOT_INITIALIZED,
		INITIALIZED,
		INIT_FAILED,
		RUNNING
	}
}
