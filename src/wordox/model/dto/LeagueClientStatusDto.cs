/*
 * League status for the client, from finished or rewardable to waiting for rewards.
 */
namespace wordox.model.dto
{
	public enum LeagueClientStatusDto
	{
		FINISHED,
		FINISHED_AND_REWARDABLE,
		NOT_FINISHED,
		NOT_STARTED,
		DOESNT_EXIST,
		UNKNOWN,
		WAIT_REWARDS
	}
}
