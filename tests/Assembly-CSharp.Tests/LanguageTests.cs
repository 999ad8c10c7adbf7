/*
 * Checks localisation by reading the locale text resources and by driving the running app. Lines
 * keeps the key=value lines of a resource, Read maps each key to its value, and Placeholders
 * reduces a value to its sorted set of {n} markers. The French walk visits Settings, the Home
 * tabs, popups and screens in turn, calling AssertNoEnglish on each. Its finally block sets the
 * language back to English on Home so later tests in the collection read English labels.
 */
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

			// The Settings label is read before leaving, so it must relocalise at once on the
			// click.
			Assert.Null(Device.Click("Settings/Language/Entries/fr_FR"));
			Assert.Equal("Se déconnecter", Label("Settings/SignOut/Button/Label"));
			// Home is reached again after the change, so its tab label must follow the new
			// language too.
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
				// A key missing from a locale is compared as the key itself, which has no
				// placeholders: English "Won {0}" against a missing key compares "{0}" with "" and
				// fails.
				Assert.All(english, e => Assert.Equal(Placeholders(e.Value), Placeholders(values.TryGetValue(e.Key, out string v) ? v : e.Key)));
			}
		}

		/// <summary>A key written twice lets the later line win (an English copy over the translation).</summary>
		[Fact]
		public void EachLocaleHoldsEachKeyOnce()
		{
			foreach (string locale in AppGlobals.SUPPORTED_LOCALES)
				Assert.Empty(Lines(locale).GroupBy(l => l.Substring(0, l.IndexOf('='))).Where(g => g.Count() > 1).Select(g => locale + ": " + g.Key));
		}

		/// <summary>In French, the screens and popups show no English text that French words otherwise.</summary>
		[Fact]
		public void InFrenchTheScreensShowNoEnglishText()
		{
			OpenSettings();
			Assert.Null(Device.Click("Settings/Language/Entries/fr_FR"));
			try
			{
				AssertNoEnglish("Settings");
				AppFixture.OnHome();
				foreach (string tab in new[] { "Profile", "HallOfFame", "More" })
				{
					Assert.Null(Device.Click("Home/Tabs/" + tab));
					AppFixture.Settle("Home");
					AssertNoEnglish(tab);
					Svc<SvcPopup>.Instance.CloseAllPopupImmediatly();
				}
				Assert.Null(Device.Click("Home/Content/MorePanel/MyProfile"));
				Assert.True(FrameLoop.RunUntil(() => Device.Find("PopupProfileMe") != null && !Device.Busy(), 5));
				AssertNoEnglish("PopupProfileMe");
				Device.Back();
				Assert.True(FrameLoop.RunUntil(() => Device.Find("PopupProfileMe") == null && !Device.Busy(), 5));
				Assert.Null(Device.Click("Home/Content/MorePanel/Tutorial"));
				AppFixture.Settle("Tutorial");
				AssertNoEnglish("Tutorial");
				AppFixture.OnHome();
				Assert.Null(Device.Click("Home/Content/PartyPanel/Content/NewGame"));
				AppFixture.Settle("NewGame");
				AssertNoEnglish("NewGame");
				Assert.Null(Device.Click("NewGame/PlayFriendCode"));
				// The tutorial may come first here; if it shows within three seconds its play
				// button is pressed to go on.
				if (FrameLoop.RunUntil(() => WordoxAppRoot.root.getCurrentLevelName() == "Tutorial" && !Device.Busy(), 3))
					Assert.Null(Device.Click("Tutorial/PlayButton"));
				AppFixture.Settle("AddWordoxFriend");
				AssertNoEnglish("AddWordoxFriend");
				// A new guest, one won game and one ended league give the Leagues history a league
				// to list.
				long other = AppFixture.Get<wordox.model.dto.FacebookConnectResponseDto>("/facebook/connect", "playerId=0").id;
				LeaguesTests.WinGameAgainst(other);
				LeaguesTests.EndLeague(other); // a league played, in the history
				foreach (string item in new[] { "Shop", "Opponents", "Leagues" })
				{
					AppFixture.OnHome();
					Assert.Null(Device.Click("Home/Tabs/More"));
					Assert.True(FrameLoop.RunUntil(() => Device.Find("Home/Content/MorePanel/" + item) != null && !Device.Busy(), 5));
					Assert.Null(Device.Click("Home/Content/MorePanel/" + item));
					// Only the Leagues item opens a level whose name differs from the item's,
					// Leagues_Rankings.
					string level = item == "Leagues" ? "Leagues_Rankings" : item;
					AppFixture.Settle(level);
					// Only for Shop, waits for its Available node before reading texts; every
					// other item passes at once.
					Assert.True(FrameLoop.RunUntil(() => item != "Shop" || Device.Find("Shop/Available") != null, 10));
					AssertNoEnglish(level);
				}
				AppFixture.OnHome();
				Assert.Null(Device.Click("Home/Content/PartyPanel/League"));
				// The presentation popup is optional: if it appears within three seconds it is
				// checked and dismissed, otherwise the test goes straight on to Leagues_Main.
				if (FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("LeaguePresentation_Popup") && !Device.Busy(), 3))
				{
					AssertNoEnglish("LeaguePresentation_Popup");
					Assert.Null(Device.Click("LeaguePresentation_Popup/ContinueButton"));
				}
				AppFixture.Settle("Leagues_Main");
				AssertNoEnglish("Leagues_Main");
				foreach (string page in new[] { "Rewards", "Rules" })
				{
					Assert.Null(Device.Click("Leagues_Main/" + page));
					AppFixture.Settle("Leagues_" + page);
					AssertNoEnglish("Leagues_" + page);
					Assert.Null(Device.Click("Leagues_" + page + "/Back"));
					AppFixture.Settle("Leagues_Main");
				}
				GameboardTests.StartGame();
				AssertNoEnglish("Gameboard");
				AppFixture.OnHome();
				// Back on Home brings up the Exit prompt, whose texts are checked too.
				Device.Back();
				Assert.True(FrameLoop.RunUntil(() => Device.Find("Exit") != null && !Device.Busy(), 5));
				AssertNoEnglish("Exit");
			}
			finally
			{
				// Runs even when an assertion above fails, so the app returns to English for the
				// tests that follow.
				OpenSettings();
				Assert.Null(Device.Click("Settings/Language/Entries/en_US"));
				AppFixture.OnHome();
			}
		}

		/// <summary>No text shown is the English value of a key that a French line translates otherwise
		/// (language names excepted: Settings lists each language under its own name).</summary>
		private static void AssertNoEnglish(string screen)
		{
			FrameLoop.RunUntil(() => false, 0.1f); // the labels that just came in localise on their Start
			var english = Read("en_US");
			// Keeps the French key/value pairs whose key English also has with a different value,
			// skipping language names.
			var french = Lines("fr_FR").Select(l => l.Split('=', 2)).Where(p => !p[0].StartsWith("Txt.LangName.") && english.ContainsKey(p[0]) && english[p[0]] != p[1]).ToList();
			// An English value that is also some French value is dropped: if English "OK" differs
			// for one key but French uses "OK" elsewhere, "OK" is not flagged.
			var untranslated = french.Select(p => english[p[0]]).Except(french.Select(p => p[1]));
			// Every quoted text in Device.Show's dump is matched against the untranslated set, and
			// each hit is reported with the screen's name.
			Assert.Empty(Regex.Matches(Device.Show(), "\"(.+)\"").Select(m => m.Groups[1].Value).Intersect(untranslated).Select(t => screen + ": " + t));
		}

		private static System.Collections.Generic.IEnumerable<string> Lines(string locale)
		{
			// Only lines holding '=' are kept, so blank lines and lines without a key drop out.
			return Resources.Load<TextAsset>(AppGlobals.LOCALES_DIR + "/" + locale).text.Split('\n').Where(l => l.Contains('='));
		}

		private static System.Collections.Generic.Dictionary<string, string> Read(string locale)
		{
			// The value is everything after the key's first '='; when a key repeats, the last
			// line's value is kept.
			return Lines(locale).GroupBy(l => l.Substring(0, l.IndexOf('='))).ToDictionary(g => g.Key, g => g.Last().Substring(g.Key.Length + 1));
		}

		private static string Placeholders(string value)
		{
			// Distinct and sorted, so "{1} and {0}, {0}" gives "{0},{1}": the order and repeats of
			// markers in a translation do not matter.
			return string.Join(",", Regex.Matches(value, "\\{\\d+\\}").Select(m => m.Value).Distinct().OrderBy(p => p));
		}

		private static void OpenSettings()
		{
			AppFixture.OnHome();
			Assert.Null(Device.Click("Home/Tabs/More"));
			// Waits for the More panel to build its Settings entry before clicking it.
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
