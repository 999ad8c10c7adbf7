/*
 * Board event codes, such as initial play, resets and turn timeouts.
 */
namespace wordox.model.dto
{
	public enum BoardMessageDto
	{
		NONE,
		INITIAL_PLAY,
		RACK_RESET_2PASS,
		BOARD_RESETED_VORTEX,
		BOARD_RESETED_3PASS,
		NONE_1PASS,
		TURN_TIMEOVER              
	}
}
