/*
 * Root message for one reward tier: a startRanking and endRanking pair, plus coin and joker
 * counts, as elements 1 to 4.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(332607062u)]
	public class LeagueClientRewardDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public int startRanking;
		[ClosElement(2)]
		public int endRanking;
		[ClosElement(3)]
		public int nbCoins;
		[ClosElement(4)]
		public int nbJoker;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Five null slots cover elements 0 to 4.
			return new Type[5][];
		}
	}
}
