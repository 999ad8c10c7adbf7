/*
 * Root message carrying a league theme as five strings: an Android and an iOS asset bundle URL, a
 * history image URL, colors and a name.
 */
using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	[ClosRootElement(1091418496u)]
	public class LeagueClientLeagueTheme : ClosObfuscationHelper
	{
		[ClosElement(1)]
		public string androidAssetBundleUrl;
		[ClosElement(2)]
		public string iOsAssetBundleUrl;
		[ClosElement(3)]
		public string historyImageUrl;
		[ClosElement(4)]
		public string colors;
		[ClosElement(5)]
		public string name;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// Slots 0 to 5 are all null, since every element is a plain string.
			return new Type[6][];
		}
	}
}
