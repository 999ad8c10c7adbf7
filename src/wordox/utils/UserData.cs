/*
 * Keeps the player's ids, name, Facebook token, audio and picture settings in one lazily loaded
 * object backed by Unity PlayerPrefs. The instance property loads every value on first use. Each
 * setter updates its field and writes the pref, but only the guest and Facebook id setters also
 * flush to disk. Reset deletes every PlayerPrefs key, not only these, and reloads defaults.
 */
using System;
using UnityEngine;

namespace wordox.utils
{
public class UserData
	{
	
		private const string PLAYER_ID = "playerId";
		private const string PLAYER_GUEST_ID = "playerGuestPublicId";
		private const string PLAYER_FACEBOOK_ID = "playerFacebookPublicId";
		private const string USER_ID = "userId";
		private const string PLAYER_NAME = "playerName";
		private const string PLAYER_PUBLIC_ID = "playerPublicId";	
		private const string FACEBOOK_ACCESS_TOKEN = "fbAccessToken";
		private const string AUDIO_VOLUME = "audioVolume";
		private const string AUDIO_MUTE = "audioMute";
		private const string LOGIN_FLAG = "loginFlag";
		
		private const string PICTURE_URL = "pictureUrl";
		private const string PICTURE_LARGE_URL = "pictureLargeUrl";
		
		private const float DEFAULT_SOUND_VOLUME = 0.75f;
		private const bool DEFAULT_SOUND_MUTE = false;
					
		private static UserData _instance;		
		
		private string _name;
		private long _playerId;
		private long _guestPlayerId;
		private long _facebookPlayerId;		
		private string _publicId;
		private long _userId;
		
		private bool? _loginFlag;
		private string _fbAccessToken;
		
		private float _soundVolume = DEFAULT_SOUND_VOLUME;
		private bool _soundMute;
		
		private string _pictureUrl;
		private string _pictureLargeUrl;
				
		public UserData()
		{
			
		}
		
		public static UserData instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = LoadFromDisk();
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Empty stored strings are treated like missing ones and give defaultValue, so a caller
		/// cannot tell an empty pref from an absent key.
		/// </summary>
		public static string GetString(string key, string defaultValue = null)
		{
			string val = PlayerPrefs.GetString(key, defaultValue);
			return string.IsNullOrEmpty(val) ? defaultValue : val;
		}
		
		public static void SetString(string key, string val)
		{		
			PlayerPrefs.SetString(key, val);
		}

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void Reset()
		{
			PlayerPrefs.DeleteAll();
			_instance = LoadFromDisk();
		}
		
		/// <summary>
		/// Returns defValue when the key is absent, empty or not "True"/"False" in any letter case;
		/// values written by bool.ToString parse back.
		/// </summary>
		private static bool? TryParseBool(string key, bool? defValue)
		{
			string tmpVal = GetString(key);
			bool parsedValue;
			bool? result = bool.TryParse(tmpVal, out parsedValue) ? parsedValue : defValue;
			return result;
		}

		/// <summary>
		/// Sets the private fields directly, so loading does not rewrite prefs, except for the id
		/// copy below.
		/// </summary>
		private static UserData LoadFromDisk()
		{
			UserData ud = new UserData();
			
			// A missing or non-numeric id leaves the field at 0, since long.TryParse sets its out
			// value to 0 on failure.
			long.TryParse(GetString(PLAYER_ID), out ud._playerId);
			long.TryParse(GetString(USER_ID), out ud._userId);
			long.TryParse(GetString(PLAYER_FACEBOOK_ID), out ud._facebookPlayerId);
			long.TryParse(GetString(PLAYER_GUEST_ID), out ud._guestPlayerId);
			
			ud._name = GetString(PLAYER_NAME, string.Empty);
			ud._publicId = GetString(PLAYER_PUBLIC_ID);
			ud._fbAccessToken = GetString(FACEBOOK_ACCESS_TOKEN);

			// With a stored token and no Facebook id, the player id is copied into the Facebook
			// id; without a token it goes to an unset guest id. Both go through setters, so they
			// are written and saved. Example: token present, playerId 42, Facebook id 0 gives 42.
			if (ud._fbAccessToken != null)
			{
				if (ud._facebookPlayerId <= 0)
				{
					ud.facebookPlayerId = ud._playerId;
				}
			}
			else
			{
				if (ud._guestPlayerId <= 0)
				{
					ud.guestPlayerId = ud._playerId;
				}
			}
			// A missing key gives the default text, but a stored value that fails to parse sets
			// volume to 0, not 0.75, and mute to false.
			float.TryParse(GetString(AUDIO_VOLUME, DEFAULT_SOUND_VOLUME.ToString()), out ud._soundVolume);
			bool.TryParse(GetString(AUDIO_MUTE, DEFAULT_SOUND_MUTE.ToString()), out ud._soundMute);
			ud._loginFlag = TryParseBool(LOGIN_FLAG, null);
			
			ud._pictureUrl 	= GetString(PICTURE_URL, string.Empty);
			// With no large picture stored, the small picture url is used.
			ud._pictureLargeUrl 	= GetString(PICTURE_LARGE_URL, ud._pictureUrl);			
			
			return ud;
		}
		
		public string name
		{
			get { return _name; }
			
			set 
			{ 
				_name = value;
				SetString(PLAYER_NAME, _name);
			}
		}
		
		public long playerId
		{
			get { return _playerId; }
			
			set 
			{ 
				_playerId = value; 
				SetString(PLAYER_ID, _playerId.ToString()); 
			}
		}
		
		public long guestPlayerId
		{
			get { return _guestPlayerId; }
			
			set 
			{ 
				_guestPlayerId = value; 
				SetString(PLAYER_GUEST_ID, _guestPlayerId.ToString());
                // Unlike most setters here, this one flushes prefs to disk immediately.
                PlayerPrefs.Save();
            }
		}
		
		public long facebookPlayerId
		{
			get { return _facebookPlayerId; }
			
			set 
			{ 
				_facebookPlayerId = value; 
				SetString(PLAYER_FACEBOOK_ID, _facebookPlayerId.ToString()); 
                PlayerPrefs.Save();
            }
		}		
		
		public long userId
		{
			get { return _userId; }
			
			set
			{
				_userId = value;
				SetString(USER_ID, _userId.ToString());
			}
		}
		
		public string publicId
		{
			get { return _publicId; }
			
			set
			{
				_publicId = value;
				SetString(PLAYER_PUBLIC_ID, _publicId);
			}
		}
		
		
		public string fbAccessToken
		{
			get { return _fbAccessToken; }
			
			set 
			{
				// Writes only when the token changes or is set to null; setting the same non-null
				// token again does nothing.
				if (value == null || !value.Equals(_fbAccessToken))
				{
					_fbAccessToken = value;
					PlayerPrefs.SetString(FACEBOOK_ACCESS_TOKEN, _fbAccessToken);
				}
			}
		}
		
		public bool? loginFlag
		{
			get 
			{
				return _loginFlag;
			}
			set 
			{
				_loginFlag = value;				
				// An empty flag is stored as null, and on load anything that does not parse as a
				// bool comes back as null.
				SetString(LOGIN_FLAG, _loginFlag.HasValue ? _loginFlag.ToString() : null);
			}
		}
		
		public bool audioMute
		{
			get { return _soundMute; }
			set 
			{
				_soundMute = value;
				SetString(AUDIO_MUTE, _soundMute.ToString());
			}
		}
		
		public float audioVolume
		{
			get { return _soundVolume; }
			set 
			{
				_soundVolume = value;
				SetString(AUDIO_VOLUME, _soundVolume.ToString());
			}
		}
		
		public string pictureUrl
		{
			get { return _pictureUrl; }
			set 
			{
				_pictureUrl = value; 
				SetString(PICTURE_URL, _pictureUrl);
			}
		}
		
		public string pictureLargeUrl
		{
			get { return _pictureLargeUrl; }
			set 
			{
				_pictureLargeUrl = value; 
				SetString(PICTURE_LARGE_URL, _pictureLargeUrl);
			}
		}
    }
}
