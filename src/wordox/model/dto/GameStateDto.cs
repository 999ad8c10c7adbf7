using com.selrilio.clos;
using System;
namespace wordox.model.dto
{
	public class GameStateDto : ClosObfuscationHelper
	{
		[ClosElement(1), ClosPossibleTypes(new Type[]
		{
			typeof(WaitingForInitialMoveState),
			typeof(WaitingForOpponentState),
			typeof(WaitingForAcceptanceState),
			typeof(WaitingForConfirmMoveState),
			typeof(RunningState),
			typeof(ResignedState),
			typeof(AutoResignedState),
			typeof(RejectedState),
			typeof(CanceledState),
			typeof(WonState)
		})]
		public GameStateValueDto value;
		[ClosElement(2)]
		public bool isFinished;
		[ClosElement(3)]
		public int statePlayerIndex;
		public Type[][] getObfuscatedFieldsInfo()
		{
			// The array has one slot for each element number from 0 to 3. Slot 0 has no element,
			// and value is the only field that declares possible types, so only slot 1 is filled.
			return new Type[][]
			{
				null,
				new Type[]
				{
					typeof(WaitingForInitialMoveState),
					typeof(WaitingForOpponentState),
					typeof(WaitingForAcceptanceState),
					typeof(WaitingForConfirmMoveState),
					typeof(RunningState),
					typeof(ResignedState),
					typeof(AutoResignedState),
					typeof(RejectedState),
					typeof(CanceledState),
					typeof(WonState)
				},
				null,
				null
			};
		}
	}
}
