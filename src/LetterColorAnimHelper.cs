/*
 * Fires the Animator trigger for a player color, with trigger hashes computed once in static
 * fields. ORANGE fires the Yellow trigger, and any unlisted color fires nothing.
 */
using UnityEngine;
using wordox.globals;

public class LetterColorAnimHelper
{
	private static int Blue = Animator.StringToHash("Blue");
	private static int Green = Animator.StringToHash("Green");
	private static int Pink = Animator.StringToHash("Pink");
	private static int Yellow = Animator.StringToHash("Yellow");

	public static void InitColor(EPlayerColor toColor, Animator anim)
	{
		switch(toColor)
		{
			case EPlayerColor.BLUE:
				anim.SetTrigger(Blue);
				break;
			case EPlayerColor.GREEN:
				anim.SetTrigger(Green);
				break;
			case EPlayerColor.ORANGE:
				anim.SetTrigger(Yellow);
				break;
			case EPlayerColor.PINK:
				anim.SetTrigger(Pink);
				break;
		}
	}
}
