/*
 * Decides, per app version, whether the player should be asked to rate the app. It persists a
 * version id, a RatingStatus and a progression counter in user preferences through AppRatingData.
 * Init must run first: it loads the data, and when the stored version differs from the bundle
 * version it zeroes the counter and moves to NEED_TO_RATE_UPDATE, unless the player chose
 * NEVER_REMIND_ME. Progress increments the counter while rating is pending, and
 * NeedToSuggestRating compares it with a SvcConfigManager threshold chosen by status. Rate,
 * DontRateNow and DontRemindRating record the player's choice and zero the counter.
 */
using System;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using commons.services;
using UnityEngine;
using unity.uCommons.utils;

/// <summary>
/// Svc holding all functions to manipulate datas (those functions doesn't trigger the display of the popup)
/// </summary>
public class SvcAppRating : Svc<SvcAppRating>
{
	/// <summary>
	/// Struct copy that stays default until Init runs on a supported platform; changes reach
	/// storage only through SaveInUserPrefs, which Progress and ResetDatas call after mutating it.
	/// </summary>
	private AppRatingData _data;
	private const string RatingUrlIPhone_Base = "https://itunes.apple.com/app/id";
	private const string RatingUrlIPhone_Suffix = "?mt=8";
	/// <summary>
	/// Prefix of the store link opened by Rate; the bundle identifier is appended to it.
	/// </summary>
	private const string RatingUrlAndroid_Base = "market://details?id=";

	public void Init()
	{
		if (!SystemUtils.IsRatingIsSupported())
		{
			return;
		}

		_data = AppRatingData.LoadFromUserPrefs();
		
		// Example: stored version 1.2, bundle 1.3 and status HAS_RATED gives NEED_TO_RATE_UPDATE
		// with progression 0, so a player who already rated becomes eligible again after an
		// update.
		if (_data.VersionId != ConfigManager.BUNDLE_VERSION)	//New version
		{
			if (_data.RatingStatus == RatingStatus.NEVER_REMIND_ME)
			{
				ResetDatas(ConfigManager.BUNDLE_VERSION, RatingStatus.NEVER_REMIND_ME, 0);
				Debug.Log("<color=olive>SvcAppRating</color> : New version detected.");
			}
			else
			{
				ResetDatas(ConfigManager.BUNDLE_VERSION, RatingStatus.NEED_TO_RATE_UPDATE, 0);
				Debug.Log("<color=olive>SvcAppRating</color> : New version detected.");
			}
		}

		Debug.LogFormat("<color=olive>SvcAppRating</color> : Initialised with {0}", _data.ToString());
	}

	public bool NeedToSuggestRating()
	{
		if (!SystemUtils.IsRatingIsSupported())
		{
			return false;
		}

		// HAS_RATED and NEVER_REMIND_ME stop here; only the two pending statuses go on to the
		// threshold checks.
		if (_data.RatingStatus != RatingStatus.NEED_TO_RATE && _data.RatingStatus != RatingStatus.NEED_TO_RATE_UPDATE)	//We already had been asked for this version
		{
			Debug.Log("<color=olive>SvcAppRating</color> : Don't need to rate - Already asked for this version.");
			return false;
		}

		// Example: with RatingCondition 5 and progression 4 this returns false; the next Progress
		// call makes it 5, and the check passes.
		if (_data.RatingStatus == RatingStatus.NEED_TO_RATE && _data.Progression < Svc<SvcConfigManager>.Instance.RatingCondition)
		{
			Debug.LogFormat("<color=olive>SvcAppRating</color> : Don't need to rate - Progression = {0} / {1}", _data.Progression, Svc<SvcConfigManager>.Instance.RatingCondition);
			return false;
		}
		if(_data.RatingStatus == RatingStatus.NEED_TO_RATE_UPDATE && _data.Progression < Svc<SvcConfigManager>.Instance.RatingConditionAfterUpgrade)
		{
			Debug.LogFormat("<color=olive>SvcAppRating</color> : Don't need to rate - Progression = {0} / {1}", _data.Progression, Svc<SvcConfigManager>.Instance.RatingConditionAfterUpgrade);
			return false;
		}
		Debug.Log("<color=olive>SvcAppRating</color> : Need to rate !");
		return true;
	}

	public void Progress()
	{
		if (!SystemUtils.IsRatingIsSupported())
		{
			return;
		}

		if (_data.RatingStatus == RatingStatus.NEED_TO_RATE || _data.RatingStatus == RatingStatus.NEED_TO_RATE_UPDATE)
		{
			// The counter is saved immediately, so progress survives restarts; counting stops as
			// soon as the status leaves the pending states.
			_data.Progression++;
			_data.SaveInUserPrefs();
			Debug.LogFormat("<color=olive>SvcAppRating</color> : progression = {0} / {1}", _data.Progression, _data.RatingStatus == RatingStatus.NEED_TO_RATE ? Svc<SvcConfigManager>.Instance.RatingCondition : Svc<SvcConfigManager>.Instance.RatingConditionAfterUpgrade);
		}
	}

	/// <summary>
	/// Set Svc and user prefs
	/// </summary>
	/// <param name="versionId"></param>
	/// <param name="status"></param>
	/// <param name="progression"></param>
	private void ResetDatas(string versionId, RatingStatus status, int progression)
	{
		// All three fields are overwritten and persisted in one step.
		_data.VersionId = versionId; _data.RatingStatus = status; _data.Progression = progression;
		_data.SaveInUserPrefs();
	}

	/// <summary>
	/// Should call after rating attempt
	/// </summary>
	public void Rate()
	{
		if (!SystemUtils.IsRatingIsSupported())
		{
			Debug.LogError("<color=olive>SvcAppRating</color> : Couldn't rate : Rating not supported.");
			return;
		}
		
		//Use of only android url
		Application.OpenURL(RatingUrlAndroid_Base + ConfigManager.BUNDLE_IDENTIFIER);
		Debug.LogFormat("<color=olive>SvcAppRating</color> : rating application : {0}", ConfigManager.BUNDLE_IDENTIFIER);

		// The status becomes HAS_RATED for the current version once the store page has been
		// opened; OpenURL gives no feedback on whether a rating was left.
		ResetDatas(ConfigManager.BUNDLE_VERSION, RatingStatus.HAS_RATED, 0);
	}

	/// <summary>
	/// Should call after popup confirmation
	/// </summary>
	public void DontRateNow()
	{
		// Keeps the current status and only zeroes the counter, so the threshold must be reached
		// again before the next suggestion.
		ResetDatas(ConfigManager.BUNDLE_VERSION, _data.RatingStatus, 0);
		Debug.LogFormat("<color=olive>SvcAppRating</color> : Updated with {0}", _data.ToString());
	}

	/// <summary>
	/// Should call after popup cancellation
	/// </summary>
	public void DontRemindRating()
	{
		// Init preserves NEVER_REMIND_ME across version changes, and NeedToSuggestRating rejects
		// it, so the suggestion does not come back.
		ResetDatas(ConfigManager.BUNDLE_VERSION, RatingStatus.NEVER_REMIND_ME, 0);
		Debug.LogFormat("<color=olive>SvcAppRating</color> : Updated with {0}", _data.ToString());
	}
}


/// <summary>
/// Hold data to be saved and displayed
/// </summary>
public struct AppRatingData
{
	/// <summary>
	/// Version and status are stored in a versioned binary record under this key; progression is
	/// stored separately, as UTF-8 text, under RATING_PROGRESS_KEY.
	/// </summary>
	private const string RATING_PREFERENCE_KEY = "ApplicationRatingKey";
	private const string RATING_PROGRESS_KEY = "ratingConditionProgressionKey";

	/// <summary>
	/// Format version passed to both the binary reader and the binary writer.
	/// </summary>
	private const int FORMAT_VERSION = 1;
	public string VersionId;
	public RatingStatus RatingStatus;
	public int Progression;

	public AppRatingData(string versionId, RatingStatus ratingStatus = RatingStatus.NEED_TO_RATE, int progression = 0)
	{
		VersionId = versionId;
		this.RatingStatus = ratingStatus;
		Progression = progression;
	}

	public static AppRatingData LoadFromUserPrefs()
	{
		UserPreferenceService prefService = ServiceRepository.GetService<UserPreferenceService>();
		
		// Without the service, fresh data for the current bundle version is returned without being
		// saved.
		if (prefService == null)
		{
			Debug.LogError("<color=olive>SvcAppRating</color> : UserPreferenceService not initialised. Cannot load data.");
			return new AppRatingData(ConfigManager.BUNDLE_VERSION, RatingStatus.NEED_TO_RATE);
		}

		string versionId;
		RatingStatus ratingStatus;
		
		try
		{
			UserPreferencesBinaryReader reader = UserPreferencesBinaryHelper.GetReader(prefService, RATING_PREFERENCE_KEY, FORMAT_VERSION);
			if (reader == null)
			{
				// A missing record is turned into an exception so that it takes the same path as a
				// read failure.
				throw new System.NullReferenceException();
			}

			versionId = reader.ReadString();
			ratingStatus = (RatingStatus) reader.ReadInt();
		}
		catch (Exception)
		{
			Debug.Log("<color=olive>SvcAppRating</color> : No data found. New data created.");
			// Any read failure produces NEED_TO_RATE for the current version with progression 0,
			// and saves it immediately.
			AppRatingData dataNotFound = new AppRatingData(ConfigManager.BUNDLE_VERSION);
			dataNotFound.SaveInUserPrefs();
			return dataNotFound;
		}

		// Other processes : Progression
		string progressStr = prefService.LoadValue(RATING_PROGRESS_KEY);
		int progression;

		// Progression is read only after the binary record has loaded, and an absent or empty
		// value counts as 0. A non-numeric stored value makes int.Parse throw out of this method.
		if (string.IsNullOrEmpty(progressStr))
		{
			progression = 0;
		}
		else
		{
			progression = int.Parse(progressStr);
		}
		
		return new AppRatingData(versionId, ratingStatus, progression);
	}

	public static void SaveInUserPrefs(AppRatingData data)
	{
		data.SaveInUserPrefs();
	}

	public void SaveInUserPrefs()
	{
		UserPreferenceService prefService = ServiceRepository.GetService<UserPreferenceService>();
		
		if (prefService == null)
		{
			Debug.LogError("<color=olive>SvcAppRating</color> : UserPreferenceService not initialised. Cannot save data.");
			return;
		}

		UserPreferencesBinaryWriter writer = UserPreferencesBinaryHelper.GetWriter(prefService, RATING_PREFERENCE_KEY, FORMAT_VERSION);
		// Fields are written in the order LoadFromUserPrefs reads them: the version string, then
		// the status as an int.
		writer.WriteString(VersionId);
		writer.WriteInt((int) RatingStatus);
		writer.Save();

		// Progression is stored as the bytes of its decimal text and is read back with LoadValue
		// in LoadFromUserPrefs.
		prefService.SaveValue(RATING_PROGRESS_KEY, System.Text.Encoding.UTF8.GetBytes(Progression.ToString()));
	}

	public override string ToString()
	{
		return String.Format("AppRatingData - Version : {0}, Status : {1}, Progression : {2}", VersionId, RatingStatus.ToString(), Progression);
	}
}
