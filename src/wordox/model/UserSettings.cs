/*
 * Stores the locale, the game locale and the sound flag. Each setter goes through assign, which
 * raises OnChanged with the setting kind only when the value differs.
 */
using System;
using UnityEngine;

namespace wordox.model
{
	/// <summary>
	/// User settings.
	/// </summary>
	public class UserSettings
	{
		public event Action<SettingKind> OnChanged = delegate {};
		
		string _locale = "en_US";		
		string _gameLocale = "en_US";		
		bool _soundEnabled = true;

		public enum SettingKind
		{
			LOCALE = 0,
			GAME_LOCALE = 1,
			SOUND_ENABLED = 2,
			SOUND_VOLUME = 3,
			SECURITY_TOKEN = 4,
		}
		
		/// <summary>
		/// On a change, en_UK is passed to Localization as en_US while _locale keeps en_UK. The
		/// language is written only when it differs from the current one.
		/// </summary>
		public string locale { get { return _locale; } set {
				if (this.assign(ref _locale, value, SettingKind.LOCALE))
				{
					string target = _locale;						
					if (target.CompareTo("en_UK") == 0)
					{
						target = "en_US";
					}
					
					if (Localization.instance.currentLanguage == null 
						|| Localization.instance.currentLanguage.CompareTo(target) != 0)
					{
						Localization.instance.currentLanguage = target;
					}
				}
			} }
		
		public string gameLocale { get { return _gameLocale; } set {
				this.assign(ref _gameLocale, value, SettingKind.GAME_LOCALE);
			} }

		public bool soundEnabled { get { return _soundEnabled; } set {
				this.assign(ref _soundEnabled, value, SettingKind.SOUND_ENABLED);
			} }
		
		/// <summary>
		/// A null dest always counts as changed, even when val is null too.
		/// </summary>
		private bool assign<T>(ref T dest, T val, SettingKind kind)
		{
			if (dest != null && dest.Equals(val))
				return false;
			
			dest = val;
			
			OnChanged(kind);
			
			return true;
		}
	}
}
