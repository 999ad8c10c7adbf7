/*
 * Static helpers built around named, persistent hook GameObjects, plus prefab instantiation and
 * parenting. GetHookObject finds or creates an object by name, marks it DontDestroyOnLoad and
 * caches it. The default hook carries an empty MonoBehaviour that hosts coroutines and delayed
 * actions for callers with no component of their own. The remaining methods clone prefabs or
 * resources, parent them with reset local rotation and scale, and return a requested component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using wordox.utils.extensions;

namespace unity.uCommons.utils
{
	public static class UnityHelper
	{
		const string DEFAULT_HOOK_NAME = "_uCommons_HookObject";
		
		static readonly Dictionary<string , GameObject> s_hooks = new Dictionary<string, GameObject>() ;

		public static GameObject GetHookObject(string name) {
			
			// The == null test uses Unity's overloaded equality, so a cached hook that has been
			// destroyed counts as missing and is found or created again.
			if(!s_hooks.ContainsKey(name) || s_hooks[name] == null) {
				// GameObject.Find returns only active objects, so an inactive object with this
				// name is not reused; a new one is created instead.
				GameObject go = GameObject.Find(name);
				if(go == null) {
					go = new GameObject(name);
				}
                GameObject.DontDestroyOnLoad(go);
				s_hooks[name] = go;
			}
			return s_hooks[name];
        }

		public static T GetHookComponent<T>(string hookObjectName=DEFAULT_HOOK_NAME) where T:Component {
			GameObject go = GetHookObject(hookObjectName);
			return go.GetOrAddComponent<T>();
		}	
		
        public static GameObject DefaultHookObject{
			get{
				return GetHookObject(DEFAULT_HOOK_NAME);
			}
        }

        public static void SetChild(GameObject parent, GameObject go, Vector3 position) {
            // Does nothing if either object is null. The layer is copied to this object only, not
            // to its descendants.
            if (go != null && parent != null) {
                Transform t = go.transform;
                // Assigning transform.parent keeps the world transform, but the next three lines
                // overwrite the local position, rotation and scale anyway.
                t.parent = parent.transform;
                t.localPosition = position;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
        }

        public static void SetChild(GameObject parent, GameObject go) {
            SetChild(parent, go, Vector3.zero);
        }
		
		/// <summary>
		/// go is not cloned. The existing object is reused, gets T added if it lacks one, is
		/// renamed when a name is given, and is reparented.
		/// </summary>
		public static T AddChild<T>(GameObject parent, GameObject go, Vector3 position, string name = null) where T:Component {
			T component = go.GetComponent<T>();
			if(component == null) { component = go.AddComponent<T>(); }
			if(name != null) go.name = name;
			SetChild(parent, go, position);
			return component;
		}
		
		/// <summary>
		/// When parent is null, SetChild skips everything, so the clone stays at the scene root
		/// with the prefab's own transform.
		/// </summary>
		public static GameObject AddChild(GameObject parent, GameObject prefab, Vector3 position) {
			GameObject go = GameObject.Instantiate(prefab) as GameObject;
			SetChild(parent, go, position);
			return go;
		}
		
		public static GameObject AddChild(GameObject parent, GameObject prefab) {
			return AddChild(parent, prefab, Vector3.zero);
		}
		
		/// <summary>
		/// Returns the T already on the clone, or adds one. The clone is given no parent.
		/// </summary>
		public static T Instantiate<T>(GameObject prefab, string name = null) where T : Component {
			GameObject go = GameObject.Instantiate(prefab) as GameObject;
			if(name != null) go.name = name;
			T component = go.GetComponent<T>();
			if(component == null) { return go.AddComponent<T>(); }
			return component;
		}

		/// <summary>
		/// Charger des ressources (préfab spécialement) depuis les Resources du projet.
		/// </summary>
		/// <returns>The resource.</returns>
		/// <param name="resourceName">Resource name.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="pos">Position.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T InstantiateResource<T>(string resourceName, GameObject parent, Vector3 pos) where T:MonoBehaviour{
			// Resources.Load returns null for an unknown name, and Instantiate then throws. The
			// cast also throws if the resource is not a GameObject.
			GameObject tGO = (GameObject) GameObject.Instantiate( Resources.Load(resourceName) );
			UnityHelper.SetChild(parent, tGO, pos);
			// Unlike Instantiate<T>, a missing T is not added here, so the result can be null.
			T tScript = tGO.GetComponent<T>();
			return tScript;
		}
		
		/// <summary>
		/// Coroutines started here run on the default hook's component, so they outlive scene loads
		/// and stop only if that object or component is destroyed.
		/// </summary>
		public static void StartCoroutine(IEnumerator coroutine) {
			MonoBehaviour script = GetHookComponent<unity_uCommons_utils_DummyScript>(DEFAULT_HOOK_NAME);
			script.StartCoroutine(coroutine);
		}
		
		/// <summary>
		/// Forwards to a DelayedAction extension on the given component. Float overloads take a
		/// delay and int overloads a frame count, and the overloads without a script use the
		/// default hook.
		/// </summary>
		public static void DelayedAction(MonoBehaviour script, float delay, System.Action action) {
			script.DelayedAction(delay, action);
		}
		
		/// <summary>
		/// A literal such as 2 selects the int frame-count overload, not this one; write 2f to pass
		/// a delay.
		/// </summary>
		public static void DelayedAction(float delay, System.Action action) {
			MonoBehaviour script = GetHookComponent<unity_uCommons_utils_DummyScript>(DEFAULT_HOOK_NAME);
			script.DelayedAction(delay, action);
		}
		
		public static void DelayedAction(MonoBehaviour script, int frameNumber, System.Action action) {
			script.DelayedAction(frameNumber, action);
		}
		
		public static void DelayedAction(int frameNumber, System.Action action) {
			MonoBehaviour script = GetHookComponent<unity_uCommons_utils_DummyScript>(DEFAULT_HOOK_NAME);
			script.DelayedAction(frameNumber, action);
		}
	}
}

/// <summary>
/// Helper permettant d'utiliser les coroutines via la classe UnityHelper.
/// </summary>
class unity_uCommons_utils_DummyScript : MonoBehaviour {
}
