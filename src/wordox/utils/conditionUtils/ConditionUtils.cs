/*
 * Counts progress toward a threshold in one preference entry. addOnePoint increments the count,
 * resetPoint sets it to 0, and checkIfConditionIsVerified compares it with the threshold that each
 * subclass supplies through getCondition.
 */
using System;
using com.selrilio.core.preferences;
using com.selrilio.core.services;

namespace wordox.utils.conditionUtils
{
    public abstract class ConditionUtils
    {
        /// <summary>
        /// Set by each subclass constructor, which runs after the base constructor, so the key is
        /// still null while the base constructor runs.
        /// </summary>
        protected string CONDITION_PROGRESSION_KEY;

        protected UserPreferenceService _userPreferenceService;
			
		public ConditionUtils ()
		{
			_userPreferenceService = ServiceRepository.GetService<UserPreferenceService> ();
		}
		
		
		public void addOnePoint(){
			// An absent value becomes "1", otherwise the stored number plus one; a non-numeric
			// value makes Int32.Parse throw. The count is saved as UTF-8 bytes and read back as a
			// string.
			string stringValue = _userPreferenceService.LoadValue(CONDITION_PROGRESSION_KEY);
			
			string myVal = string.Empty;
			if(stringValue == null) {
				myVal = "1";
			} else {
				myVal = (Int32.Parse(stringValue)+1).ToString();
			}
			_userPreferenceService.SaveValue (CONDITION_PROGRESSION_KEY, System.Text.Encoding.UTF8.GetBytes (myVal));
			
		}	
		
		public void resetPoint()
		{
			_userPreferenceService.SaveValue (CONDITION_PROGRESSION_KEY, System.Text.Encoding.UTF8.GetBytes ("0"));
		}
		
		
		public bool checkIfConditionIsVerified()
		{
			string stringValue = _userPreferenceService.LoadValue(CONDITION_PROGRESSION_KEY);
			if(stringValue == null) {
				return false;
			}
			int userProgression = Int32.Parse(stringValue);
			
			if(userProgression >= getCondition())
				return true;
			
			return false;
		}
		
		public int getConditionProgression()
		{
			string stringValue = _userPreferenceService.LoadValue(CONDITION_PROGRESSION_KEY);
			if(stringValue == null) {
				// -1 means never counted, unlike the 0 left by resetPoint.
				return -1;
			}
			return Int32.Parse(stringValue);
		}
		
		protected abstract int getCondition();
    }

    public class PostRollAdDisplayedConditionUtils : ConditionUtils {

		public PostRollAdDisplayedConditionUtils(){
			CONDITION_PROGRESSION_KEY = "postRollAdConditionProgressionKey";
		}

		private static PostRollAdDisplayedConditionUtils _instance = null;
		public static PostRollAdDisplayedConditionUtils getInstance(){
		    return _instance ?? (_instance = new PostRollAdDisplayedConditionUtils());
		}

        protected override int getCondition() {
            // The threshold is read from the current interstitial ads config on each check, so a
            // config change applies at once.
            return Svc<SvcInterstitialAds>.Instance.currentConfig.frequency;
        }
    }
}
