/*
 * League standing zones: relegation, stay or promotion.
 */
namespace wordox.model.dto 
{
	public enum LeagueZoneDto
	{
		RELEGATION,
		STAY,
		PROMOTION
	}
}
