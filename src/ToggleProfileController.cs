/*
 * Switches the profile button's images between picture and anonymous variants, each in an enabled
 * and a disabled state, and keeps its level and medal badges current. The picture flag comes from
 * the asynchronous URL load started in Start, or later from the profile service's picture-changed
 * event. Either source reapplies the last enabled state through OnSetEnabled. Player-stats and
 * hall-of-fame events re-read the level and medal. All five listeners added in Start are removed
 * in OnDestroy.
 */
using System;
using UnityEngine;
using wordox.model;
using wordox.model.dto;

public class ToggleProfileController : MonoBehaviour
{
	[SerializeField] private GameObject[] _anonProfileImagesOn;
	[SerializeField] private GameObject[] _anonProfileImagesOff;
	[SerializeField] private GameObject[] _picturedProfileImagesOn;
	[SerializeField] private GameObject[] _picturedProfileImagesOff;

	[SerializeField] private RawImageLoader _profilePictureImageLoader;
	[SerializeField] private ApplyLevelImage _levelImage;
	[SerializeField] private ApplyMedalImage _medalImage;

	/// <summary>
	/// Last state passed to SetEnabled, reapplied whenever the picture flag changes.
	/// </summary>
	private bool _enabled;
	private bool _hasProfilePicture;

	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
		OnSetEnabled(enabled);
	}

	private void Start()
	{
		// Without a picture URL the flag stays false until a picture-changed event arrives.
		if (AppContext.instance.localPlayer.pictureUrl != null)
		{
			_profilePictureImageLoader.LoadFromUrl(AppContext.instance.localPlayer.pictureUrl, delegate(bool done)
			{
				_hasProfilePicture = done;
				OnSetEnabled(_enabled);
			});
		}

		//Load level and leage data
		OnPlayerDataChanged();
		//Find events and perform action
		Svc<SvcProfile>.Instance.profilePictureChanged.AddListener(OnProfilePictureChanged);
		Svc<SvcPlayerStats>.Instance.onPlayerDataChanged.AddListener(OnPlayerDataChanged);
		Svc<SvcPlayerStats>.Instance.onPlayerDataUpdated.AddListener(OnPlayerDataChanged);

		Svc<SvcHallOfFame>.Instance.onPlayerDataChanged.AddListener(OnPlayerDataChanged);
		Svc<SvcHallOfFame>.Instance.onPlayerDataUpdated.AddListener(OnPlayerDataChanged);
	}

	private void OnDestroy()
	{
		Svc<SvcProfile>.Instance.profilePictureChanged.RemoveListener(OnProfilePictureChanged);
		Svc<SvcPlayerStats>.Instance.onPlayerDataChanged.RemoveListener(OnPlayerDataChanged);
		Svc<SvcPlayerStats>.Instance.onPlayerDataUpdated.RemoveListener(OnPlayerDataChanged);

		Svc<SvcHallOfFame>.Instance.onPlayerDataChanged.RemoveListener(OnPlayerDataChanged);
		Svc<SvcHallOfFame>.Instance.onPlayerDataUpdated.RemoveListener(OnPlayerDataChanged);
	}

	private void OnSetEnabled(bool enabled)
	{
        // Of the four image groups only one is active at a time, selected by whether a picture
        // exists and whether the button is enabled.
        _profilePictureImageLoader.gameObject.SetActive(_hasProfilePicture);

		foreach (var t in _picturedProfileImagesOn) t.SetActive(_hasProfilePicture && enabled);
		foreach (var t in _picturedProfileImagesOff) t.SetActive(_hasProfilePicture && !enabled);

		foreach (var t in _anonProfileImagesOn) t.SetActive(!_hasProfilePicture && enabled);
		foreach (var t in _anonProfileImagesOff) t.SetActive(!_hasProfilePicture && !enabled);
	}

	private void OnProfilePictureChanged(Texture2D tex, bool isUnknownProfilePicture)
	{
		// An unknown picture switches to the anonymous images, and the loader's texture is
		// replaced only when a real picture is provided.
		_hasProfilePicture = !isUnknownProfilePicture;
		if (!isUnknownProfilePicture)
		{
			_profilePictureImageLoader.SetTexture(tex);
		}
		OnSetEnabled(_enabled);
	}

	private void OnPlayerDataChanged()
	{
		// Level
		_levelImage.Init(Svc<SvcPlayerStats>.Instance.data == null ? 0 : Svc<SvcPlayerStats>.Instance.data.level);
		// Leage
		_medalImage.medalType = Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(AppContext.instance.localPlayer.publicId);
	}
}
