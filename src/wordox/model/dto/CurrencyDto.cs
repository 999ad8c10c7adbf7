/*
 * Currencies in transfer objects: coins or jokers.
 */
namespace wordox.model.dto 
{
	public enum CurrencyDto {COIN, JOKER}
}
