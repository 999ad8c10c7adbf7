/*
 * Lets a callback that expects a GameDataWithReplayResponseDto receive a plain
 * GameDataResponseDto. onSuccess copies the flat response field by field into info, oldState and
 * newState, then calls the wrapped callback with the result. Both states take the same scores and
 * stars from the response, so the built replay shows no score change between them.
 */
using network;
using wordox.model.dto;

namespace wordox.utils.adapters
{
    public class GameDataResponseAdapter
    {
        private OnSuccess<GameDataWithReplayResponseDto> _onSuccess;

        public GameDataResponseAdapter(OnSuccess<GameDataWithReplayResponseDto> onSuccess)
        {
            _onSuccess = onSuccess;
        }

        public void onSuccess(GameDataResponseDto resp)
        {
            var dto = new GameDataWithReplayResponseDto();

            dto.info = new GameInfo();
            // Always 0 here, since no field of the response is read for it.
            dto.info.previousGameId = 0L;
            dto.info.roomId = resp.roomId;
            dto.info.boardConfig = resp.configuration;
            dto.info.id = resp.id;
            dto.info.locale = resp.locale;
            dto.info.owner = resp.owner;
            dto.info.type = resp.type;
            dto.info.totalPoints = resp.totalPoints;
            dto.info.playerIndex = resp.playerIndex;
            dto.info.creationUnixTimestamp = resp.creationUnixTimestamp;
            dto.info.amountSkipAvailable = resp.amountSkipAvailable;

            // Players are copied member by member into new objects; a null player1 or player2 in
            // the response throws at these lines.
            dto.info.player1 = new PlayerInfoDto();

            dto.info.player1.color = resp.player1.color;
            dto.info.player1.name = resp.player1.name;
            dto.info.player1.picture = resp.player1.picture;
            dto.info.player1.publicId = resp.player1.publicId;
            dto.info.player1.level = resp.player1.level;

            dto.info.player2 = new PlayerInfoDto();
            dto.info.player2.color = resp.player2.color;
            dto.info.player2.name = resp.player2.name;
            dto.info.player2.picture = resp.player2.picture;
            dto.info.player2.publicId = resp.player2.publicId;
            dto.info.player2.level = resp.player2.level;

            dto.info.bet = new BetInfo();
            dto.info.bet.gain = resp.betGain;
            dto.info.bet.price = resp.betPrice;

            // old state

            dto.oldState = new OldGameState();
            // Gives the other index for the old state: 1 gives 0 and 0 gives 1, which holds only
            // for indexes 0 and 1.
            dto.oldState.activePlayer = (resp.activePlayer + 1) % 2; // revert the active player, get the playing active player
            // Rack and board go only into oldState; newState receives neither here.
            dto.oldState.rack = resp.rack;
            dto.oldState.player1 = new PlayerScoreDto();
            dto.oldState.player1.score = resp.player1.score;
            dto.oldState.player1.star = resp.player1.star;
            dto.oldState.player2 = new PlayerScoreDto();
            dto.oldState.player2.score = resp.player2.score;
            dto.oldState.player2.star = resp.player2.star;
            dto.oldState.board = resp.board;

            // new state

            dto.newState = new NewGameState();
            // Version, play state and move time limit go only into newState.
            dto.newState.activePlayer = resp.activePlayer;
            dto.newState.version = resp.version;
            dto.newState.playState = resp.playState;
			dto.newState.playMoveTimeLimitUtcUnixTimestamp = resp.playMoveTimeLimitUtcUnixTimestamp;

            dto.newState.player1 = new PlayerScoreDto();
            dto.newState.player1.score = resp.player1.score;
            dto.newState.player1.star = resp.player1.star;
            dto.newState.player2 = new PlayerScoreDto();
            dto.newState.player2.score = resp.player2.score;
            dto.newState.player2.star = resp.player2.star;

            dto.newState.boardMessage = resp.boardMessage;
            dto.newState.state = resp.state;

            // Called synchronously once the dto is built; delta, playerLevel, jokerAdsAmount and
            // postPlayAction are not set here and keep their defaults.
            _onSuccess(dto);
        }

    }
}
