/*
 * Root message answering a played word. It holds a validity flag with an invalid word and code,
 * the old, new and delta states, game info, player level, a joker ads amount, and a list of
 * post-play actions.
 */
using com.selrilio.clos;
using System;
using System.Collections.Generic;
namespace wordox.model.dto
{
	[ClosRootElement(1927781834u)]
	public class PlayWord2ResponseDto : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public bool valid;
		[ClosElement(2)]
		public string invalidWord;
		[ClosElement(3)]
		public string invalidCode;
		[ClosElement(5)]
		public OldGameState oldState;
		[ClosElement(6)]
		public NewGameState newState;
		[ClosElement(7)]
		public DeltaGameState delta;
		[ClosElement(8)]
		public GameInfo info;
		[ClosElement(9)]
		public int playerLevel;
		[ClosElement(10)]
		public int jokerAdsAmount;
		[ClosElement(11), ClosPossibleTypes(new Type[]
		{
			typeof(DisplayDictionaryRulesAction)
		})]
		public List<PostPlayAction> postPlayAction;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Twelve slots cover element numbers 0 to 11, including the unused number 4. Only slot
			// 11, for postPlayAction, is filled.
			return new Type[][]
			{
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				new Type[]
				{
					typeof(DisplayDictionaryRulesAction)
				}
			};
		}
	}
}
