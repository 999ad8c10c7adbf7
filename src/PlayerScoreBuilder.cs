/*
 * Fills one player's score panel from game DTOs: avatar, score, star count, target points, level
 * and medal. Init must run first; AddScore, AddStar and the setters then update the cached totals
 * and rewrite their labels.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.globals;
using wordox.model.dto;

public class PlayerScoreBuilder : MonoBehaviour {

    [SerializeField]
    private RawImageLoader _playerAvatarRawImage;
    [SerializeField]
    private ApplyLevelImage _levelImage;
    [SerializeField]
    private ApplyMedalImage _medalImage;

    [SerializeField]
    private Text _playerScoreText;
    [SerializeField]
    private Text _playerStarText;
    [SerializeField]
    private Text _playerTargetText;

    [SerializeField]
    private UnityEngine.UI.Graphic _animMask;

    [SerializeField]
    private int _score;
    [SerializeField]
    private int _star;

    public void Init(PlayerScoreDto playerScoreDto, PlayerInfoDto playerInfoDto, GameInfo gameInfo, bool hidelevel = false)
    {
        // Pass-and-play draws a default avatar by colour, a remote-AI player with no public id
        // gets the AI image by colour, and every other case loads the picture URL.
        switch(gameInfo.type)
        {
            case GameTypeDto.PASS_AND_PLAY:
                _playerAvatarRawImage.SetPlayerColorName(playerInfoDto.color);
                _playerAvatarRawImage.SetDisplayMode(RawImageLoader.EDisplayMode.DEFAULT_BY_COLOR);
                break;
            case GameTypeDto.REMOTE_AI:
                
                if (string.IsNullOrEmpty(playerInfoDto.publicId))
                {
                    _playerAvatarRawImage.SetPlayerColorName(playerInfoDto.color);
                    _playerAvatarRawImage.SetDisplayMode(RawImageLoader.EDisplayMode.REMOTE_AI);
                }
                else
                {
                    _playerAvatarRawImage.LoadFromUrl(playerInfoDto.picture, null);
                }
                break;
            default:
                _playerAvatarRawImage.LoadFromUrl(playerInfoDto.picture, null);
                break; 
        }

        _score = playerScoreDto.score;
        _playerScoreText.text = _score.ToString();
        Text scoreText = _playerScoreText;
        // Score text and the animation mask share the player's colour.
        Color playerColor = ColorUtil.GetRealColor(playerInfoDto.color);
        _animMask.color = playerColor;
        scoreText.color = playerColor;

        _star = playerScoreDto.star;
        // The star label is optional here; Init skips it when not assigned.
        if (_playerStarText != null)
            _playerStarText.text = _star.ToString();
        _playerTargetText.text = gameInfo.totalPoints.ToString();

        // hidelevel hides both level and medal; otherwise the level is shown and the medal type
        // comes from the hall-of-fame lookup by public id.
        if (hidelevel)
        {
            _levelImage.gameObject.SetActive(false);
            _medalImage.gameObject.SetActive(false);
        }
        else
        {
            _levelImage.gameObject.SetActive(true);
            _levelImage.Init(playerInfoDto.level);
            _medalImage.medalType = Svc<SvcHallOfFame>.Instance.GetMedalTypeFromPublicId(playerInfoDto.publicId);
        }
    }

    public void AddScore(int score)
    {
        // Adds to the cached value, e.g. 12 plus 5 writes 17.
        SetScore(_score + score);
    }

    public void SetScore(int score)
    {
        _score = score;
        _playerScoreText.text = _score.ToString();
    }

    public void AddStar(int star)
    {
        SetStar(_star + star);
    }

    public void SetStar(int star)
    {
        _star = star;
        _playerStarText.text = _star.ToString();
    }

    public void ResetStar()
    {
        _star = 0;
        _playerStarText.text = _star.ToString();
    }

    public Texture GetPlayerTexture()
    {
        // Returns the texture currently on the RawImage of the avatar loader's object.
        return _playerAvatarRawImage.GetComponent<RawImage>().texture;
    }
}
