/*
 * Checks that EncryptedUserPreferenceService persists plain values and binary records through
 * UnityUserPreferenceService. A fresh service instance reads them back.
 */
using System;
using com.selrilio.core.preferences;
using commons.services;
using unity.uCommons.services;
using UnityEngine;
using Xunit;

namespace Assembly_CSharp.Tests
{
	public class UserPreferencesTests
	{
		[Fact]
		public void EncryptedPreferencesAreSavedAndReadBack()
		{
			string key = "test." + Guid.NewGuid().ToString("N");
			UserPreferenceService prefs = new EncryptedUserPreferenceService(new UnityUserPreferenceService());
			prefs.SaveValue(key, "Guest 42");
			// The reader must be given the same name and the same 3 that were given to the writer.
			UserPreferencesBinaryWriter writer = UserPreferencesBinaryHelper.GetWriter(prefs, key + ".bin", 3);
			writer.WriteString("fr");
			writer.WriteLong(-5L);
			writer.Save();

			UserPreferenceService reopened = new EncryptedUserPreferenceService(new UnityUserPreferenceService());
			UserPreferencesBinaryReader reader = UserPreferencesBinaryHelper.GetReader(reopened, key + ".bin", 3);

			Assert.Equal("Guest 42", reopened.LoadValue(key));
			Assert.Equal("fr", reader.ReadString());
			Assert.Equal(-5L, reader.ReadLong());
			// The plain key isn't stored in PlayerPrefs as is, so GetString returns its default
			// for a missing key.
			Assert.Equal("", PlayerPrefs.GetString(key));
			Assert.Null(reopened.LoadValue(key + ".missing"));
		}
	}
}
