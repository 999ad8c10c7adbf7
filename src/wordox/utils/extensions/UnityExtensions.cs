/*
 * Extension helpers for Unity objects: nearest-ancestor component search, single-axis edits of
 * local position and scale, component lookups by any class or interface type, get-or-add, delayed
 * actions run as coroutines, and stopping coroutines through a hierarchy. Most helpers return null
 * or do nothing for a null receiver. GetOrAddComponent, DelayedAction and
 * StopAllCoroutinesRecursive do not check. A delayed action depends on the behaviour that starts
 * it, since the coroutine runs on that behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace wordox.utils.extensions
{
    public static class UnityExtensions
    {
        /// <summary>
        /// The search starts at the parent, so a component on tr itself is never returned. The
        /// nearest ancestor wins, and null comes back when none matches or tr is null.
        /// </summary>
        public static T GetComponentInParents<T>(this Transform tr) where T : Component
        {
            while (tr != null)
            {
                tr = tr.parent;
                if (tr != null)
                {
                    T comp = tr.GetComponent<T>();
                    if (comp != null)
                    {
                        return comp;
                    }
                }
            }

            return null;
        }

        public static void SetX(this Transform tr, float x)
        {
            if (tr != null)
            {
                // Vector3 is a struct, so the local position is copied, changed and written back;
                // assigning tr.localPosition.x directly does not compile.
                Vector3 v3 = tr.localPosition;
                v3.x = x;
                tr.localPosition = v3;
            }
        }

        public static void SetY(this Transform tr, float y)
        {
            if (tr != null)
            {
                Vector3 v3 = tr.localPosition;
                v3.y = y;
                tr.localPosition = v3;
            }
        }

        public static void SetZ(this Transform tr, float z)
        {
            if (tr != null)
            {
                Vector3 v3 = tr.localPosition;
                v3.z = z;
                tr.localPosition = v3;
            }
        }

        public static void AddX(this Transform tr, float x)
        {
            if (tr != null)
            {
                // Adds to the current local coordinate, e.g. x 10 with AddX(2.5f) becomes 12.5.
                Vector3 v3 = tr.localPosition;
                v3.x += x;
                tr.localPosition = v3;
            }
        }

        public static void AddY(this Transform tr, float y)
        {
            if (tr != null)
            {
                Vector3 v3 = tr.localPosition;
                v3.y += y;
                tr.localPosition = v3;
            }
        }

        public static void AddZ(this Transform tr, float z)
        {
            if (tr != null)
            {
                Vector3 v3 = tr.localPosition;
                v3.z += z;
                tr.localPosition = v3;
            }
        }

        public static void SetScaleX(this Transform tr, float x)
        {
            if (tr != null)
            {
                // Same copy-and-write-back pattern, applied to localScale.
                Vector3 v3 = tr.localScale;
                v3.x = x;
                tr.localScale = v3;
            }
        }

        public static void SetScaleY(this Transform tr, float y)
        {
            if (tr != null)
            {
                Vector3 v3 = tr.localScale;
                v3.y = y;
                tr.localScale = v3;
            }
        }

        public static void SetScaleZ(this Transform tr, float z)
        {
            if (tr != null)
            {
                Vector3 v3 = tr.localScale;
                v3.z = z;
                tr.localScale = v3;
            }
        }

        public static T GetComponentOrSearchInChildren<T>(this Component comp) where T : Component
        {
            if (comp == null) return null;
            // The object's own component is checked first. GetComponentInChildren also checks the
            // object itself and, by default, skips inactive children.
            T res = comp.GetComponent<T>();
            if (res == null) res = comp.GetComponentInChildren<T>();
            return res;
        }
        /// <summary>
        /// Return the first component type found in the current object or the childrens
        /// </summary>
        public static T GetType<T>(this Component parent, bool searchInChildren = false, bool recursive = false) where T: class
        {
            // Matching uses the is operator, so T may be an interface; the first match among the
            // parent's own components, in their order, is returned.
            if (parent == null) return null;

            Component[] components = parent.GetComponents<Component>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return component as T;
                }
            }

            if (searchInChildren)
            {
                // GetComponentsInChildren also returns the parent's own components; those are not
                // recursed into, but each descendant's subtree is searched again.
                Component[] childComponents = parent.GetComponentsInChildren<Component>();
                foreach (Component childComponent in childComponents)
                {
                    if (childComponent is T)
                    {
                        return childComponent as T;
                    }
                    if (recursive && childComponent.gameObject != parent.gameObject)
                    {
                        T tmpComp = GetType<T>(childComponent, searchInChildren, recursive);
                        if (tmpComp != null)
                        {
                            return tmpComp;
                        }
                    }
                }
            }

            return null;
        }

        public static List<T> GetTypesInChildren<T>(this GameObject obj, bool recursive = false) where T : class
        {
            if (obj == null) return null;

            // The list includes obj's own components. With recursive, every component on a
            // descendant starts another scan of that descendant's subtree, so matches below the
            // first level are added more than once; e.g. obj→B→C with a match on C yields C at
            // least twice.
            List<T> typesInChildren = new List<T>();

            Component[] childComponents = obj.GetComponentsInChildren<Component>();
            foreach (Component childComponent in childComponents)
            {
                if (childComponent is T)
                {
                    typesInChildren.Add(childComponent as T);
                }
                if (recursive && childComponent.gameObject != obj)
                {
                    typesInChildren.AddRange(GetTypesInChildren<T>(childComponent, recursive));
                }
            }

            return typesInChildren;
        }

        public static List<T> GetTypesInChildren<T>(this Component obj, bool recursive = false) where T : class
        {
            // Same as the GameObject overload, starting from the component's object.
            if (obj == null) return null;

            List<T> typesInChildren = new List<T>();

            Component[] childComponents = obj.GetComponentsInChildren<Component>();
            foreach (Component childComponent in childComponents)
            {
                if (childComponent is T)
                {
                    typesInChildren.Add(childComponent as T);
                }
                if (recursive && childComponent.gameObject != obj.gameObject)
                {
                    typesInChildren.AddRange(GetTypesInChildren<T>(childComponent, recursive));
                }
            }

            return typesInChildren;
        }

        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            // go must not be null. An existing component is reused, so repeated calls add at most
            // one.
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }

            return comp;
        }

        public static void DelayedAction(this MonoBehaviour behaviour, float delay, Action action)
        {
            // The overload is chosen by the argument type: DelayedAction(1, a) waits one frame and
            // DelayedAction(1f, a) one second. Stopping the behaviour's coroutines, or destroying
            // or deactivating its object, cancels the action.
            behaviour.StartCoroutine(WaitAndExec(delay,action));
        }
        public static void DelayedAction(this MonoBehaviour behaviour, int frameNumber, Action action)
        {
            behaviour.StartCoroutine(WaitAndExec(frameNumber, action));
        }

        public static void StopAllCoroutinesRecursive(this MonoBehaviour behaviour)
        {
            // GetComponentsInChildren returns this behaviour too, so scripts on this object are
            // stopped directly; each nested call walks its own subtree again.
            behaviour.StopAllCoroutines();
            MonoBehaviour[] scripts = behaviour.GetComponentsInChildren<MonoBehaviour>();
            foreach ( MonoBehaviour script in scripts)
            {
                if (script.gameObject == behaviour.gameObject) script.StopAllCoroutines();
                else StopAllCoroutinesRecursive(script);
            }
        }

        private static IEnumerator WaitAndExec(float delay, Action action)
        {
            // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the action does not
            // run.
            yield return new WaitForSeconds(delay);
            action();
        }

        private static IEnumerator WaitAndExec(int frameNumber, Action action)
        {
            int i = 0;
            // Post-increment makes the loop yield exactly frameNumber times; 0 or less runs the
            // action inside the StartCoroutine call. Each wait ends at the end of a frame, so with
            // 1 the action runs at the end of the frame it was started in.
            while (i++ < frameNumber)
            {
                yield return new WaitForEndOfFrame();
            }

            action();
        }
    }
}
