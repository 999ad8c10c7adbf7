/*
 * Named ad placement identifiers; each value equals its constant name.
 */
namespace wordox.globals
{
	public static class AdsSpaces
	{
		public const string inGameAfterValidFullscreen 	= "inGameAfterValidFullscreen";
	}
}
