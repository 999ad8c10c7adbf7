/*
 * Internal strategy contract with one parameterless execute step.
 */
namespace wordox.common
{
	internal interface Strategy
	{
		void execute();
	}
}
