/*
 * Fills one player's end-of-game card. It sets the avatar, shows the score in the player's colour,
 * and tints and shows the cup for the winner. It can also show a level-up or level-down arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.model.dto;

public class EndOfGamePlayerController : MonoBehaviour
{
    [SerializeField]
    Text _score;
    [SerializeField]
    GameObject _cup;
    [SerializeField]
    GameObject _levelUp;
    [SerializeField]
    GameObject _levelDown;
    [SerializeField]
    string _winnerFormat;
    [SerializeField]
    PlayerImageController _playerImageController;

    public void Init(int score, bool winner, GameInfo gameInfo, PlayerInfoDto playerInfoDto, bool showArrows)
    {
        _playerImageController.SetWithDto( gameInfo.type, playerInfoDto, true );
        
        Color color = ColorUtil.GetRealColor( playerInfoDto.color );
        if( winner )
        {
            Image img = _cup.GetComponent<Image>();
            img.color = color;
        }
        _cup.SetActive( winner );
        // When showArrows is false, both arrows keep whatever active state they already had.
        if( showArrows )
        {
            _levelUp.SetActive( winner );
            _levelDown.SetActive( !winner );
        }

        // Only the winner's score goes through the serialized _winnerFormat, with the score as
        // argument {0}.
        _score.text = winner ? string.Format( _winnerFormat, score ) : score.ToString();
        _score.color = color;
    }
}
