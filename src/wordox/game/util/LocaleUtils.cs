/*
 * Turns server and play error codes into localized messages and resolves locale codes for the UI.
 * Error keys are built as a prefix plus a code and looked up in Localization.instance. A lookup
 * that comes back unchanged is treated as missing and replaced by the generic unknown-code text
 * naming the key. Locale helpers match codes against the AppGlobals locale lists, read the Android
 * default locale, and map locale codes to language names and number formats.
 */
using UnityEngine;
using wordox.model.dto;
using wordox.globals;
using wordox.model;
using System;
using System.Globalization;

namespace wordox.game.util
{
	public class LocaleUtils
	{
		public const string CODE_UNSPECIFIED = "Unspecified";

		public const string CODE_UNSPECIFIED_2 = "Unspecified_2";

		public const string NETWORK_ERR_PREFIX = "Error_NET_";

		public const string PLAY_ERR_PREFIX = "Error_PLAY_";

		public const string NETWORK_FBCONNECT_PREFIX = "Error_FBConnect_";

		public const string CODE_MAINTENANCE_PREFIX = "MAINTENANCE_";

		private const int MAINTENANCE_MESSAGE_COUNT = 2;

		private const string UNITED_STATES_COUNTRY_CODE = "US";

		private const string NEW_ZELAND_COUNTRY_CODE = "NZ";

		private const string CANADA_COUNTRY_CODE = "CA";

		private const string AUSTRALIA_COUNTRY_CODE = "AU";

		private const string FRANCE_COUNTRY_CODE = "FR";

		private const string GREAT_BRITAIN_COUNTRY_CODE = "GB";

		private const string IRELAND_COUNTRY_CODE = "IE";

		private const string ENGLISH_LANGUAGE_CODE = "en";

		private const string FRENCH_LANGUAGE_CODE = "fr";

		private const string GERMAN_LANGUAGE_CODE = "de";

		private const string ITALIAN_LANGUAGE_CODE = "it";

		private const string SPANISH_LANGUAGE_CODE = "es";

		private const string PORTUGUESE_LANGUAGE_CODE = "pt";

		private const string THAI_LANGUAGE_CODE = "th";

		public static string GetError(ErrorResponseDto errDto, int statusCode, string message)
		{
			// Checks run in order: HTTP 503 means maintenance, and with no status and no body two
			// known transport messages get their own codes. A missing body or code gives
			// Error_NET_Unspecified, and server code HS0503 also means maintenance. Otherwise the
			// server code is appended, so code "X1" looks up "Error_NET_X1". A status of 0 with
			// any other message falls through to Unspecified.
			if (statusCode == 503)
			{
				return GetErrorServerMaintenance();
			}
			if (statusCode <= 0 && errDto == null)
			{
				if ("network_unreachable".Equals(message))
				{
					return LocaleUtils.GetErrorWithPrefixAndCode(LocaleUtils.NETWORK_ERR_PREFIX, "UNREACHABLE");
				}
				if ("Failed to read past end of stream.".Equals(message))
				{
					return LocaleUtils.GetErrorWithPrefixAndCode(LocaleUtils.NETWORK_ERR_PREFIX, "Unspecified_2");
				}
			}
			if (errDto == null || errDto.code == null)
			{
				return LocaleUtils.GetErrorWithPrefixAndCode(LocaleUtils.NETWORK_ERR_PREFIX);
			}
			if (errDto.code.Equals("HS0503"))
			{
				return GetErrorServerMaintenance();
			}
			return LocaleUtils.GetErrorWithPrefixAndCode(LocaleUtils.NETWORK_ERR_PREFIX, errDto.code);
		}

		public static string GetErrorServerMaintenance()
		{
			// CODE_MAINTENANCE_PREFIX + 1 concatenates to "MAINTENANCE_1", so the key looked up is
			// "Error_NET_MAINTENANCE_1".
			return LocaleUtils.GetErrorWithPrefixAndCode(LocaleUtils.NETWORK_ERR_PREFIX, LocaleUtils.CODE_MAINTENANCE_PREFIX + 1);
		}

		public static string GetErrorWithPrefixAndCode(string prefix, string code = "Unspecified")
		{
			if (string.IsNullOrEmpty(code))
			{
				code = "Unspecified";
			}
			string key = prefix + code;
			string translation = Localization.instance.Get(key);
			// A translation equal to its key counts as missing; the generic message then receives
			// the full key as its {0} argument.
			if (string.IsNullOrEmpty(key) || translation.Equals(key))
			{
				translation = Get("Txt.Error.UnknownCode", new object[]
				{
					key
				});
			}
			return translation;
		}

		public static string GetPlayWordError(string code, string word)
		{
			if (string.IsNullOrEmpty(code))
			{
				code = "Unspecified";
			}
			string key = LocaleUtils.PLAY_ERR_PREFIX + code;
			string translation = Localization.instance.Get(key);
			if (string.IsNullOrEmpty(key) || translation.Equals(key))
			{
				translation = Get("Txt.Error.UnknownCode", new object[]
				{
					key
				});
			}
			// The translated template receives the played word as {0}.
			return string.Format(translation, word);
		}

		public static string Get(string key, params object[] list)
		{
			// string.Format throws FormatException if the translation uses placeholders beyond the
			// supplied arguments.
			return string.Format(Localization.instance.Get(key), list);
		}

		public static string GetSupportedLocaleCode(string key)
		{
			// Three passes run: an exact match in SUPPORTED_LOCALES, then an exact match in
			// SPECIAL_DEBUG_LOCALES, then the first supported entry starting with key, ignoring
			// case. So if the list held "fr_FR", a key of "FR" would resolve to it. Returns null
			// when nothing matches. An empty key matches the first supported entry in the last
			// pass, and a null key throws at StartsWith when the list is not empty.
			string value = Array.Find<string>(AppGlobals.SUPPORTED_LOCALES, (string s) => s.Equals(key));
			if (value == null)
			{
				value = Array.Find<string>(AppGlobals.SPECIAL_DEBUG_LOCALES, (string s) => s.Equals(key));
			}
			if (value == null)
			{
				value = Array.Find<string>(AppGlobals.SUPPORTED_LOCALES, (string s) => s.StartsWith(key, StringComparison.OrdinalIgnoreCase));
			}
			return value;
		}

		public static int GetDeviceLocaleHash()
		{
			// Hashes the SystemLanguage enum name with Animator.StringToHash; this reads Unity's
			// language setting, not the Android locale.
			return Animator.StringToHash(Application.systemLanguage.ToString());
		}

		public static string GetDeviceLocaleCode()
		{
			string language = string.Empty;
			string country = string.Empty;
			try
			{
				// Queries java.util.Locale.getDefault through Unity's Java bridge; any exception
				// is logged and the method falls back to "en_US".
				AndroidJavaClass androidJavaClass = new AndroidJavaClass("java/util/Locale");
				AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault", new object[0]);
				language = androidJavaObject.Call<string>("getLanguage", new object[0]);
				country = androidJavaObject.Call<string>("getCountry", new object[0]);
			}
			catch (Exception ex)
			{
				Debug.LogErrorFormat("[GetDeviceLocaleCode] - Something fail when try to get systemLanguage then use the default one, Exception: {0}", new object[]
				{
					ex.Message
				});
				return "en_US";
			}
			Debug.LogFormat("[GetDeviceLocaleCode] - systemLang: {0}, systemCountry: {1}", new object[]
			{
				language,
				country
			});
			switch (language)
			{
			// Only English breaks out to the country switch below; every other language returns
			// here, with Thai mapped to "en_UK" and unknown languages to "en_US".
			case ENGLISH_LANGUAGE_CODE:
				break;
			case GERMAN_LANGUAGE_CODE:
				return "de_DE";
			case SPANISH_LANGUAGE_CODE:
				return "es_ES";
			case PORTUGUESE_LANGUAGE_CODE:
				return "pt_BR";
			case ITALIAN_LANGUAGE_CODE:
				return "it_IT";
			case FRENCH_LANGUAGE_CODE:
				return "fr_FR";
			case THAI_LANGUAGE_CODE:
				return "en_UK";
			default:
				return "en_US";
			}

			// Reached only for "en": country "AU" gives "en_UK", while "CA" or an empty country
			// gives "en_US".
			switch (country)
			{
			case UNITED_STATES_COUNTRY_CODE:
			case CANADA_COUNTRY_CODE:
				return "en_US";
			case GREAT_BRITAIN_COUNTRY_CODE:
			case IRELAND_COUNTRY_CODE:
			case NEW_ZELAND_COUNTRY_CODE:
			case AUSTRALIA_COUNTRY_CODE:
				return "en_UK";
			default:
				return "en_US";
			}
		}

		public static string getNameByLocaleCode(string localeCode)
		{
			string result;
			// Null and "en_US" both fall to the default, "EnglishUS".
			switch (localeCode)
			{
			case "fr_FR":
				result = "French";
				break;
			case "de_DE":
				result = "German";
				break;
			case "it_IT":
				result = "Italian";
				break;
			case "es_ES":
				result = "Spanish";
				break;
			case "pt_BR":
				result = "Portuguese";
				break;
			case "en_UK":
				result = "EnglishUK";
				break;
			default:
				result = "EnglishUS";
				break;
			}
			return result;
		}

		/// <summary>
		/// An unsupported key leaves localeCode null, so the lookup becomes "Txt.LangName." alone.
		/// </summary>
		public static string GetLocaleNameByKey(string key)
		{
			string localeCode = LocaleUtils.GetSupportedLocaleCode(key);
			return LocaleUtils.Get("Txt.LangName." + localeCode, new object[0]);
		}

		public static string getCurrencyLocale(string currency)
		{
			string result;
			// A null currency throws here; any unlisted currency returns null.
			if (currency.Equals("RUBY"))
			{
				result = LocaleUtils.Get("labelRubis", new object[0]);
			}
			else
			{
				if (currency.Equals("COINS"))
				{
					result = LocaleUtils.Get("labelCoins", new object[0]);
				}
				else
				{
					if (currency.Equals("JOKERS"))
					{
						result = LocaleUtils.Get("labelJoker", new object[0]);
					}
					else
					{
						result = null;
					}
				}
			}
			return result;
		}

		public static bool LocaleEquals(string localeKey)
		{
			string supportedLocaleCode = LocaleUtils.GetSupportedLocaleCode(wordox.model.AppContext.instance.userSettings.locale);
			// Both sides go through GetSupportedLocaleCode, so a short key and a full code that
			// resolve to the same entry count as equal. If the user's locale does not resolve, the
			// result is false even when localeKey also fails to resolve.
			return supportedLocaleCode != null && supportedLocaleCode.Equals(LocaleUtils.GetSupportedLocaleCode(localeKey));
		}

		public static string GetNumberFormatted(float value, int numDecimal)
		{
			// Localization codes use underscores and CultureInfo names use hyphens, so "fr_FR"
			// becomes "fr-FR". The "N" format then adds group separators, so with numDecimal 2
			// under en-US, 1234.5 prints as "1,234.50".
			string name = Localization.instance.currentLanguage.Replace('_', '-');
			CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture(name);
			cultureInfo.NumberFormat.NumberDecimalDigits = numDecimal;
			return value.ToString("N", cultureInfo.NumberFormat);
		}
	}
}
