/*
 * Wraps the game DTO sent by the server and exposes its details from the local player's point of
 * view. The player and opponent entries are picked from player1 and player2 using playerIndex,
 * both in the constructor and each time new data is pushed. Most properties return a fixed default
 * when the info or the chosen player is missing. The two PushNewData overloads copy a newer server
 * response into the same gameDto object; the play-word one ignores any response whose state
 * version is not newer.
 */
using System;
using UnityEngine;
using wordox.game.util;
using wordox.globals;
using wordox.model.dto;
using wordox.utils;


namespace wordox.model
{

    /// <summary>
    /// The gameDto reference never changes, but its fields are overwritten by PushNewData.
    /// </summary>
    public class GameContext
    {
        public readonly GameDataWithReplayResponseDto gameDto;
        private PlayerInfoDto _player;
        private PlayerInfoDto _opponent;


        /// <summary>
        /// Index 0 means the local player is player1; any other value makes them player2. Unlike
        /// the properties, this reads gameDto.info without a null check.
        /// </summary>
        public GameContext(GameDataWithReplayResponseDto gameDto)
        {
            this.gameDto = gameDto;
            if (gameDto.info.playerIndex == 0)
            {
                _player = gameDto.info.player1;
                _opponent = gameDto.info.player2;
            }
            else
            {
                _player = gameDto.info.player2;
                _opponent = gameDto.info.player1;
            }
        }

        public long gameId
        {
            get { return gameDto == null || gameDto.info == null ? -1 : gameDto.info.id; }
        }

        /// <summary>
        /// Any bet price other than zero counts as paid; a missing info gives 0 and so false.
        /// </summary>
        public Boolean gameIsPaid
        {
            get { return gameBet != 0; }
        }

        public int gameBet
        {
            get { return gameDto == null || gameDto.info == null ? 0 : gameDto.info.bet.price; }
        }

        public GameType gameType
        {
            // A missing info gives RANDOM; otherwise the DTO's type is converted with ToGameType.
            get { return gameDto == null || gameDto.info == null ? GameType.RANDOM : gameDto.info.type.ToGameType(); }
        }


        public Boolean gameIsBetAndWin
        {
            get
            {
                GameType gameType = this.gameType;
                return gameType == GameType.BET_AND_WIN;
            }
        }

        public Boolean gameIsWithFriend
        {
            get
            {
                GameType gameType = this.gameType;
                return gameType == GameType.FACEBOOK || gameType == GameType.FRIEND_CODE;
            }
        }

        public Boolean gameIsLocal
        {
            get
            {
                GameType gameType = this.gameType;
                return gameType == GameType.PASS_AND_PLAY;
            }
        }

        public bool gameIsRemoteAi
        {
            get { return gameType == GameType.REMOTE_AI; }
        }
        
        /// <summary>
        /// Missing player data gives PINK; otherwise the stored color string is parsed and the
        /// result is returned without checking TryParse's return value.
        /// </summary>
        public EPlayerColor playerColor
        {
            get
            {
                if (_player == null) return EPlayerColor.PINK;
                EPlayerColor color;
                ColorUtil.TryParse(_player.color, out color);
                return color;
            }
        }

        public EPlayerColor opponentColor
        {
            get
            {
                // The opponent defaults to ORANGE, so the two default colors differ.
                if (_opponent == null) return EPlayerColor.ORANGE;
                EPlayerColor color;
                ColorUtil.TryParse(_opponent.color, out color);
                return color;
            }
        }

        public string playerPictureUrl
        {
            get { return _player == null ? null : _player.picture; }
        }

        public int playerLevel
        {
            get { return _player == null ? 0 : _player.level; }
        }

        public string opponentPictureUrl
        {
            get { return _opponent == null ? null : _opponent.picture; }
        }

        public string playerPublicId
        {
            get { return _player == null ? string.Empty : _player.publicId; }
        }

        public string opponentPublicId
        {
            get { return _opponent == null ? string.Empty : _opponent.publicId; }
        }

        public string playerName
        {
            get { return _player == null ? string.Empty : _player.name; }
        }

        public string opponentName
        {
            get { return _opponent == null ? string.Empty : _opponent.name; }
        }

        /// <summary>
        /// Accepts the response only when no state is stored yet or its state version is strictly
        /// higher, returning false otherwise. Example: a stored version 7 rejects versions 7 and
        /// lower and accepts 8. A null info in the response keeps the current info, and player and
        /// opponent are picked again from it.
        /// </summary>
        public Boolean PushNewData(PlayWord2ResponseDto dto)
        {
            if (!(gameDto.newState == null || dto.newState.version > gameDto.newState.version))
            {
                return false;
            }
            gameDto.info = dto.info ?? gameDto.info;
            _player = gameDto.info == null ? null : (gameDto.info.playerIndex == 0 ? gameDto.info.player1 : gameDto.info.player2);
            _opponent = gameDto.info == null ? null : (gameDto.info.playerIndex == 0 ? gameDto.info.player2 : gameDto.info.player1);
            gameDto.oldState = dto.oldState;
            gameDto.newState = dto.newState;
            gameDto.delta = dto.delta;

            gameDto.playerLevel = dto.playerLevel;
            gameDto.postPlayAction = dto.postPlayAction;

            return true;
        }

        /// <summary>
        /// Overwrites everything without a version check, including setting info to null, which
        /// leaves player and opponent null so the properties fall back to their defaults.
        /// </summary>
        public void PushNewData(GameDataWithReplayResponseDto dto)
        {
            gameDto.info = dto.info;
            _player = dto.info == null ? null : (dto.info.playerIndex == 0 ? dto.info.player1 : dto.info.player2);
            _opponent = dto.info == null ? null : (dto.info.playerIndex == 0 ? dto.info.player2 : dto.info.player1);
            gameDto.oldState = dto.oldState;
            gameDto.newState = dto.newState;
            gameDto.delta = dto.delta;
            gameDto.playerLevel = dto.playerLevel;
            gameDto.postPlayAction = dto.postPlayAction;
        }

    }
}
