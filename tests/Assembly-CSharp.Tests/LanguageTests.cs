using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;
using Xunit;

namespace Assembly_CSharp.Tests
{
	[Collection("App")]
	public class LanguageTests
	{
		[Fact]
		public void PickingALanguageInSettingsRelocalisesSettingsAndHome()
		{
			OpenSettings();

			Assert.Null(Device.Click("Settings/Language/Entries/fr_FR"));
			Assert.Equal("Se déconnecter", Label("Settings/SignOut/Button/Label"));
			WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
			Assert.Equal("Parties", Label("Home/Tabs/Party/Label"));

			OpenSettings();
			Assert.Null(Device.Click("Settings/Language/Entries/en_US"));
			Assert.Equal("Sign out", Label("Settings/SignOut/Button/Label"));
			WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
			Assert.Equal("Games", Label("Home/Tabs/Party/Label"));
			Assert.Null(Device.Click("Home/Tabs/Party"));
		}

		/// <summary>Every language holds every English key, with the same placeholders (a missing one
		/// shows the raw key, an extra one makes string.Format throw).</summary>
		[Fact]
		public void EachLocaleHoldsTheEnglishKeysWithTheirPlaceholders()
		{
			var english = Read("en_US");
			foreach (string locale in AppGlobals.SUPPORTED_LOCALES)
			{
				var values = Read(locale);
				Assert.All(english, e => Assert.Equal(Placeholders(e.Value), Placeholders(values.TryGetValue(e.Key, out string v) ? v : e.Key)));
			}
		}

		private static System.Collections.Generic.Dictionary<string, string> Read(string locale)
		{
			return Resources.Load<TextAsset>(AppGlobals.LOCALES_DIR + "/" + locale).text.Split('\n').Where(l => l.Contains('='))
				.GroupBy(l => l.Substring(0, l.IndexOf('='))).ToDictionary(g => g.Key, g => g.Last().Substring(g.Key.Length + 1));
		}

		private static string Placeholders(string value)
		{
			return string.Join(",", Regex.Matches(value, "\\{\\d+\\}").Select(m => m.Value).Distinct().OrderBy(p => p));
		}

		private static void OpenSettings()
		{
			AppFixture.OnHome();
			Assert.Null(Device.Click("Home/Tabs/More"));
			Assert.True(FrameLoop.RunUntil(() => Device.Find("Home/Content/MorePanel/Settings") != null, 5));
			Assert.Null(Device.Click("Home/Content/MorePanel/Settings"));
			AppFixture.Settle("Settings");
		}

		private static string Label(string path)
		{
			return Device.Find(path).GetComponent<Text>().text;
		}
	}
}
