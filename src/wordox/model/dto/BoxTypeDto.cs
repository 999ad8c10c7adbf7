/*
 * Kinds of board box: empty, star or vortex.
 */
namespace wordox.model.dto
{
	public enum BoxTypeDto
	{
		EMPTY, 
		STAR,
		VORTEX
	}
}
