/*
 * Fills the end-of-game panel from a replay: both players' names, colors, levels and pictures come
 * from the start state and their scores from the last step. The left cup is shown only when player
 * 1 has the strictly higher final score.
 */
using wordox.model;
using UnityEngine;
using UnityEngine.UI;
using wordox.model.dto;
using System.Collections.Generic;
using com.selrilio.core.services;

public class OutroController : MonoBehaviour
{
  [SerializeField]
  private PlayerScoreBuilder _playerLeftController;
  [SerializeField]
  private GameObject _playerLeftCup;
  [SerializeField]
  private OpponentScoreBuilder _playerRightController;
  [SerializeField]
  private GameObject _playerRightCup;

  [SerializeField]
  private UnityEngine.Events.UnityEvent _onOutroFinished;

  public void SetDataForPlayers( GameReplayResponseDto dto ) {
    List<PlayerInfoDto> players = new List<PlayerInfoDto>( 2 ){
      new PlayerInfoDto(),
      new PlayerInfoDto()
    };
    players[0].name = dto.startState.player1Name;
    players[0].color = dto.startState.player1Color;
    players[0].level = dto.startState.player1EloLevel;
    players[0].picture = dto.startState.player1Picture;

    players[1].name = dto.startState.player2Name;
    players[1].color = dto.startState.player2Color;
    players[1].level = dto.startState.player2EloLevel;
    players[1].picture = dto.startState.player2Picture;

    GameInfo info = new GameInfo();
    info.type = GameTypeDto.BET_AND_WIN;
    info.player1 = players[0];
    info.player2 = players[1];
    info.playerIndex = dto.startState.playerIndex;
    // The info is always marked as a bet-and-win game, whatever the replay's own type.
    info.totalPoints = dto.startState.totalPoints;
    
    // The last step holds the final scores; a replay with no steps gives index -1 and makes the
    // lookup throw.
    int index = dto.steps.Count - 1;
    NewGameState newstate = dto.steps[index].newState;
    
    // Ties count as a loss for the left player, e.g. 120 to 120 shows the right cup.
    bool win = newstate.player1.score > newstate.player2.score;
    _playerLeftCup.SetActive(win);
    _playerRightCup.SetActive(!win);
    _playerLeftController.Init( newstate.player1, players[0], info, false );
    _playerRightController.Init( newstate.player2, players[1], info, false );
  }
}
