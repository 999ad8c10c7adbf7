using UnityEngine;
using UnityEngine.UI;

//Utilisé pour le bouton uniquement, permet de switcher entre un image classique ou un image circulaire
public class ClassicOrCircleImageScript : MonoBehaviour {
	[SerializeField]
	private CircleImage[] circleImage;

	/// <summary>
	/// Calling SetAllDirty after each flag change makes the graphic rebuild in the new mode.
	/// </summary>
	public void ToImage(){
		for (int i = 0; i < circleImage.Length; i++) {
			circleImage[i].UseClassicImageComponent = true;
			circleImage[i].SetAllDirty();
		}
	}

	public void ToCircleImage(){
		for (int i = 0; i < circleImage.Length; i++) {
			circleImage[i].UseClassicImageComponent = false;
			circleImage[i].SetAllDirty();
		}
	}
}
