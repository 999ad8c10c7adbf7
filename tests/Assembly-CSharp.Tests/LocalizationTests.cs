/*
 * Tests LocaleUtils lookups against a one-language table set on the shared Localization instance.
 * One test covers argument formatting and the other covers the fallback text for an error code.
 */
using UnityEngine;
using wordox.game.util;
using Xunit;

namespace Assembly_CSharp.Tests
{
	public class LocalizationTests
	{
		private static void UseLanguage(string text)
		{
			// This replaces every loaded language, so each later test that reads Localization sees
			// only this table.
			Localization.instance.languages = new[] { new TextAsset(text) { name = "zz_TEST" } };
			Localization.instance.currentLanguage = "zz_TEST";
		}

		[Fact]
		public void GetFormatsTheTranslation()
		{
			// The expected text shows that spaces around '=' are dropped and that the escaped \n
			// in the value becomes a real newline.
			UseLanguage("Other=x\nTxt.Hello = Hi {0},\\nwelcome\n");

			Assert.Equal("Hi Ann,\nwelcome", LocaleUtils.Get("Txt.Hello", "Ann"));
		}

		[Fact]
		public void MissingErrorKeyFallsBackToTheUnknownCodeText()
		{
			UseLanguage("Txt.Error.UnknownCode=Unknown error ({0})");

			Assert.Equal("Unknown error (Error_NET_X)", LocaleUtils.GetErrorWithPrefixAndCode(LocaleUtils.NETWORK_ERR_PREFIX, "X"));
		}
	}
}
