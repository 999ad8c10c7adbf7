/*
 * Keeps the music and sound-effect on/off flags in one lazily created shared instance. The flags
 * are read once from the user preference service at construction, and each change is written
 * straight back as "1" or "0". Reads return the cached fields, so later changes to the stored
 * preferences made outside this class are not seen.
 */
using UnityEngine;


	
	public class SoundUtils
	{
		#region constantes
		private const string MUSIC_IS_ENABLE_KEY="musicIsEnableKey";
		private const string SOUND_EFFECT_IS_ENABLE_KEY="soundEffectIsEnableKey";
		
		#endregion constantes
		
		#region variables
		
		private com.selrilio.core.preferences.UserPreferenceService _userPreferenceService;
		private bool _isMusicEnabled =true;
		private bool _isSoundEffectEnabled =true;
		#endregion variables
		
		#region constructeur
		public SoundUtils(){
			// Both flags start false here, overriding the true field initializers, so a missing
			// service or an absent stored value leaves the feature off.
			_isMusicEnabled=false;
			_isSoundEffectEnabled=false;
			
			_userPreferenceService = com.selrilio.core.services.ServiceRepository.TryGetService<com.selrilio.core.preferences.UserPreferenceService>();
			if(_userPreferenceService!=null){
				string value = _userPreferenceService.LoadValue(MUSIC_IS_ENABLE_KEY);
				if(value!=null)
					_isMusicEnabled=value.Equals("1");
				
				value = _userPreferenceService.LoadValue(SOUND_EFFECT_IS_ENABLE_KEY);
				if(value!=null)
					_isSoundEffectEnabled=value.Equals("1");
			}
		}
		#endregion constructeu
		
		private static SoundUtils _instance =null;
		
		#region singleton methode
		public static SoundUtils getInstance(){
			// The first call builds the instance and loads the preferences; every later call
			// returns that same object.
			if(_instance==null)
				_instance = new SoundUtils();
			
			return _instance;
		}
		#endregion singleton methode
		
		#region setters and getters
		public bool isMusicEnabled{
			
				get{
					return _isMusicEnabled;
				}
			
				set{
					saveMusicSettings(value); 
			}
		}
		public bool isSoundEffectEnabled{
				get{
					return _isSoundEffectEnabled;
				}
			
				set{
					saveSoundSettings(value);
			}
		}
		#endregion setters and getters
		
	#region methodes

	private void saveMusicSettings(bool isEnable){
			_isMusicEnabled = isEnable;
			
			// Stored as "1" or "0" to match the Equals("1") test in the constructor, so any other
			// stored text reads back as false.
			string key = _isMusicEnabled ? "1":"0";
			_userPreferenceService.SaveValue(MUSIC_IS_ENABLE_KEY,key);
	}
	
	private void saveSoundSettings(bool isEnable){
			_isSoundEffectEnabled = isEnable;
			
			string key = _isSoundEffectEnabled ? "1":"0";
			_userPreferenceService.SaveValue(SOUND_EFFECT_IS_ENABLE_KEY,key);
			Debug.Log(string.Format("sound change to {0}", isSoundEffectEnabled));
	}
	#endregion methodes
	}
