/// <summary>
/// Used by <c>GameDirector</c> to communicate informations to the popup of DailyBonus.
/// It is used to retrieve the status of DailyBonusController.
/// </summary>
public enum DailyBonusState
{
	/// <summary>
	/// None is 0, the value of any unset field of this type.
	/// </summary>
	None,
	Available,
	Wait
}
