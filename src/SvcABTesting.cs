/*
 * Assigns the device to group "A" or "B", where abtesting is the share put in "B". The first draw
 * is kept in PlayerPrefs under saveKey.
 */
using UnityEngine;
using unity.uCommons.utils;


public class SvcABTesting : Svc<SvcABTesting> {

	public SvcABTesting(){

	}

	public string GetABForTarget(string saveKey, float abtesting){

		if (abtesting <= 0.0f) {
			return "A";
		}else if(abtesting >= 1.0f){
			return "B";
		}

		string ab = PlayerPrefs.GetString (saveKey, null);

		if (!string.IsNullOrEmpty (ab)) {
			return ab;
		}

		float randomVal = UnityEngine.Random.Range(0f, 1f);
		string result = "B";
		// Example: abtesting 0.3 with a draw of 0.2 gives "B", and a draw of 0.7 gives "A". Values
		// at or outside 0 and 1 return early and store nothing.
		if(randomVal > abtesting){
			result = "A";
		}
		PlayerPrefs.SetString (saveKey, result);
		return result;
	}


}
