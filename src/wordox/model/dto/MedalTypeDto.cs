/*
 * Medal kinds: most active, best player, or unknown.
 */
namespace wordox.model.dto
{
	public enum MedalTypeDto
	{
		MOST_ACTIVE,
		BEST_PLAYER,
		UNKNOWN
	}
}
