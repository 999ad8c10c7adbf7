using UnityEngine;

using com.selrilio.core.services;

namespace commons.services
{
    public interface Updatable
	{
		/// <summary>
		/// Elapsed time is passed in so implementations advance by time, not by frame count.
		/// </summary>
		void Update( float deltaTime );
	}
}// End of namespace commons.services
