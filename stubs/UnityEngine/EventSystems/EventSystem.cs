// Stand-in for the Unity engine's EventSystem and BaseRaycaster (selection kept; no raycasting).
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		/// <summary>
		/// Unlike Unity, this stub sends no deselect or select events to either object.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (current == null)
				current = this;
		}

		protected override void OnDisable()
		{
			if (current == this)
				current = null;
			base.OnDisable();
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
