/*
 * Fills a player avatar with a picture loaded from a URL, a level badge and a medal. Most
 * SetWithDto overloads pick the picture, level and public id fields of their DTO, look the medal
 * up in the hall-of-fame service by public id, and pass all three to SetWithUrlLevelMedal.
 * Pass-and-play and remote-AI cases switch the loader to a placeholder display mode and hide the
 * badges instead. Nothing here shows the badges again, so a reused instance keeps them hidden.
 */
using System;

using UnityEngine;

using wordox.model.dto;

public class PlayerImageController : MonoBehaviour
{

	[SerializeField]
	private RawImageLoader _avatarImageLoaded = null;
	[SerializeField]
	private ApplyLevelImage _levelImage = null;
	[SerializeField]
	private ApplyMedalImage _medalImage = null;

	public void SetLevelAndMedal (int level, MedalTypeDto medalType)
	{
		// Null checks let prefabs omit the level or medal image, whereas the game-type paths below
		// call them unchecked and so need both.
		if (_levelImage != null) {
			_levelImage.Init (level);
		}
		if (_medalImage != null) {
			_medalImage.medalType = medalType;
		}
	}

	public void SetWithUrlLevelMedal (string url, int level, MedalTypeDto medalType)
	{
		SetLevelAndMedal (level, medalType);
		// Level and medal are applied before the avatar load starts, and no completion callback is
		// passed.
		_avatarImageLoaded.LoadFromUrl(url, null);
	}


	public void SetWithDto (FriendDto dto)
	{
		SetWithUrlLevelMedal(dto.picture, dto.level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.publicId));
	}

	public void SetWithDto (OpponentDto dto)
	{
		SetWithUrlLevelMedal(dto.picture, dto.level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.publicId));
	}

	public void SetWithDto (GiftMessageDto dto)
	{
		SetWithUrlLevelMedal(dto.senderPicture, dto.playerLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.senderPublicId));
	}

	public void SetWithDto (FriendsStatsListItemDto dto)
	{
		SetWithUrlLevelMedal(dto.opponentPictureUrl, dto.opponentLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.publicId));
	}

	public void SetWithDto (PlayerInfoDto dto)
	{
		SetWithUrlLevelMedal(dto.picture, dto.level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.publicId));
	}

	public void SetWithDto (ListGameItemDto dto)
	{
		// Pass-and-play rows show the unknown placeholder and remote-AI rows the AI one; other
		// types use the opponent fields.
		if (dto.type == GameTypeDto.PASS_AND_PLAY) {
			_avatarImageLoaded.SetDisplayMode(RawImageLoader.EDisplayMode.UNKNOWN);
			_levelImage.gameObject.SetActive(false);
			_medalImage.gameObject.SetActive(false);
		} else if (dto.type == GameTypeDto.REMOTE_AI) {
			_avatarImageLoaded.SetDisplayMode(RawImageLoader.EDisplayMode.REMOTE_AI);
			_levelImage.gameObject.SetActive(false);
			_medalImage.gameObject.SetActive(false);
		} else {
			SetWithUrlLevelMedal(dto.opponentPicture, dto.opponentLevel, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.opponentPublicId));
		}
	}

	public void SetWithDto (GameTypeDto gameType, PlayerInfoDto dto, bool showLevel = true)
	{
		switch (gameType) {
		case GameTypeDto.PASS_AND_PLAY:
			_avatarImageLoaded.SetPlayerColorName (dto.color);
			_avatarImageLoaded.SetDisplayMode(RawImageLoader.EDisplayMode.DEFAULT_BY_COLOR);
			_levelImage.gameObject.SetActive(false);
			_medalImage.gameObject.SetActive(false);
			break;
		case GameTypeDto.REMOTE_AI:
			// A remote-AI player without a public id gets the colour placeholder in AI mode; one
			// with an id is shown like a real player.
			if (string.IsNullOrEmpty(dto.publicId))
			{
				_avatarImageLoaded.SetPlayerColorName(dto.color);
				_avatarImageLoaded.SetDisplayMode(RawImageLoader.EDisplayMode.REMOTE_AI);
			}
			else
			{
				SetWithDto(dto, showLevel);
			}
			break;
		default:
			SetWithDto(dto, showLevel);
			break;
		}
	}

	private void SetWithDto (PlayerInfoDto dto, bool showLevel = true)
	{
		// With showLevel false only the picture loads and the badges are hidden.
		if (showLevel) {
			SetWithUrlLevelMedal(dto.picture, dto.level, Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(dto.publicId));
		} else {
			LoadImageFromURL (dto.picture);
			if (_levelImage != null) {
				_levelImage.gameObject.SetActive(false);
			}
			if (_medalImage != null) {
				_medalImage.gameObject.SetActive(false);
			}
		}
	}

	public void LoadImageFromURL (string url, Action<bool> onDone = null)
	{
        _avatarImageLoaded.LoadFromUrl(url, onDone);
    }

	public Texture2D GetAvatarTexture ()
	{
		return _avatarImageLoaded.GetTexture();
	}

	public void SetAvatarTexture (Texture2D texture)
	{
		_avatarImageLoaded.SetTexture(texture);
	}
}
