/*
 * Friend record: ids, name, picture, level, medal, and an installed flag that may be null.
 */
using wordox.model.dto;

namespace wordox.model
{
	public interface IFriend
	{
		long id { get; }
		string fbId { get; }
		string name { get; }
		string picture { get; }
		bool? installed { get; }
		int level { get; }
		MedalTypeDto currentMedal {get; }
	}
}
