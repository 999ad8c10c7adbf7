// Stand-in for the Unity engine's UIBehaviour (a MonoBehaviour whose messages are overridable).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnRectTransformDimensionsChange() { }
		protected virtual void OnTransformParentChanged() { }

		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}
}
