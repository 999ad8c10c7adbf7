/*
 * Renders one end-of-game stat row. It shows both players' values as rich-text strings in their
 * colours, with the strictly larger value in bold. It also shows a picture of whichever player has
 * the higher value. How that picture is set up depends on the game type. On a tie no picture setup
 * runs, so _goImage keeps its previous state.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model.dto;

public class EndOfGameStatController : MonoBehaviour
{
    [SerializeField]
    Text _score1;
    [SerializeField]
    Text _score2;
    [SerializeField]
    RawImageLoader _image;
    [SerializeField]
    GameObject _goImage;

    public void Init(GameTypeDto gameType, int player1Score, PlayerInfoDto player1InfoDto, int player2Score, PlayerInfoDto player2InfoDto)
    {
        InitScores(player1Score, ColorUtil.GetRealColor(player1InfoDto.color), player2Score, ColorUtil.GetRealColor(player2InfoDto.color));

        // PASS_AND_PLAY and REMOTE_AI get their own picture setup. Every other game type loads the
        // player's picture from its URL.
        Action<PlayerInfoDto> setupImage;
        switch(gameType)
        {
            case GameTypeDto.PASS_AND_PLAY:
                setupImage = SetupImagePassAndPlay;
                break;
            case GameTypeDto.REMOTE_AI:
                setupImage = SetupImageRemoteAi;
                break;

            default:
                setupImage = SetupImageDefault;
                break;
        }

        // Equal scores match neither branch, so no picture is set up.
        if (player1Score > player2Score)
        {
            setupImage(player1InfoDto);
        }
        else if (player1Score < player2Score)
        {
            setupImage(player2InfoDto);
        }
    }

    void InitScores(int player1Score, Color player1Color, int player2Score, Color player2Color)
    {
        StringBuilder _builder = new StringBuilder();

        AppendScore(player1Score, player2Score, player1Color, _builder);
        _score1.text = _builder.ToString();

        // Setting Length to 0 empties the builder, so the second score does not append to the
        // first.
        _builder.Length = 0;
        AppendScore(player2Score, player1Score, player2Color, _builder);
        _score2.text = _builder.ToString();
    }

    void AppendScore(int player, int opponent, Color playerColor, StringBuilder buff)
    {
        // Each colour channel is scaled to 0–255, truncated to int and written as two hex digits.
        // For example, r=1, g=0.5, b=0 gives 255, 127, 0 and the prefix "<color=#FF7F00>".
        buff.AppendFormat("<color=#{0:X2}{1:X2}{2:X2}>", (int)(playerColor.r * 255), (int)(playerColor.g * 255), (int)(playerColor.b * 255));
        // Bold is used only when the value is strictly greater, so on a tie both values are plain.
        if (player > opponent)
        {
            buff.Append("<b>");
        }
        buff.Append(player);

        if (player > opponent)
        {
            buff.Append("</b>");
        }
        buff.Append("</color>");
    }

    void SetupImageDefault(PlayerInfoDto playerInfoDto)
    {
        _goImage.SetActive(true);
        _image.LoadFromUrl(playerInfoDto.picture, null);
    }

    void SetupImagePassAndPlay(PlayerInfoDto playerInfoDto)
    {
        _goImage.SetActive(true);
        _image.SetPlayerColorName(playerInfoDto.color);
        _image.SetDisplayMode(RawImageLoader.EDisplayMode.DEFAULT_BY_COLOR);
    }

    void SetupImageRemoteAi(PlayerInfoDto playerInfoDto)
    {
        _goImage.SetActive(true);

        // A remote AI side with no publicId is drawn from its colour in REMOTE_AI display mode. A
        // side with a publicId loads its picture instead.
        if (string.IsNullOrEmpty(playerInfoDto.publicId))
        {
            _image.SetPlayerColorName(playerInfoDto.color);
            _image.SetDisplayMode(RawImageLoader.EDisplayMode.REMOTE_AI);
        }
        else
        {
            _image.LoadFromUrl(playerInfoDto.picture, null);
        }
    }
}
