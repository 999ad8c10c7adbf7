/*
 * A tree keyed by dot-separated name segments, such as a type's full name, where each node can
 * hold a value. SetDataForFullName walks or creates one child per segment and stores the value at
 * the last node. FindNode walks only existing children and also reports how far it got, which lets
 * callers fall back to the nearest existing ancestor. Empty segments are skipped on both paths, so
 * "a..b" and ".a.b" reach the same node as "a.b".
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.io;
using com.selrilio.core.utils;
using UnityEngine;

namespace com.selrilio.core.collections {
    public class NamespaceTree<T>  : INode<T> {
        private T _data;
        private NamespaceTree<T> _parent;

        private readonly Dictionary<string, NamespaceTree<T>> _children =
            new Dictionary<string, NamespaceTree<T>>();

        /// <summary>
        /// Only records the parent. The node is not added to the parent's children, which only
        /// GetOrAddChild does.
        /// </summary>
        public NamespaceTree(NamespaceTree<T> parent = null) {
            this._parent = parent;
        }

        public NamespaceTree(T data, NamespaceTree<T> parent = null) {
            this._data = data;
            this._parent = parent;
        }

        public T Value {
            get {
                return _data;
            }
            set {
                _data = value;
            }
        }

        public IEnumerable<INode<T>> Children {
            get {
                // IEnumerable covariance lets the dictionary's value collection pass as a sequence
                // of INode, so this cast yields the children rather than null.
                return _children.Values as IEnumerable<INode<T>>;
            }
        }

        public INode<T> Parent {
            get {
                return _parent;
            }
        }

        public void SetDataForType(Type type, T data) {
            SetDataForFullName(type.FullName, data);
        }

        public void SetDataForFullName(string ns, T data) {
            string[] tokens = ns.Split('.');
            NamespaceTree<T> nodeToTraverse = this;
            foreach (var t in tokens) {
                if (String.IsNullOrEmpty(t) == false) {
                    nodeToTraverse = nodeToTraverse.GetOrAddChild(t);
                }
            }

            nodeToTraverse.Value = data;
        }

        /// <summary>
        /// Returns the node for the whole path, or null if any segment is missing. With a.b stored,
        /// "a.b.c" returns null and lastNode is b. An empty name returns null with lastNode set to
        /// this node.
        /// </summary>
        public INode<T> FindNode(string ns, out INode<T> lastNode) {
            NamespaceTree<T> lastTestNode = this;
            string[] tokens = ns.Split('.');
            NamespaceTree<T> result = null;

            foreach (var t in tokens) {
                if (String.IsNullOrEmpty(t)) {
                    continue;
                }

                if (lastTestNode._children.ContainsKey(t) == false) {
                    result = null;
                    break;
                }
                result = lastTestNode._children[t];
                lastTestNode = result;
            }

            lastNode = lastTestNode;

            return result;
        }

        /// <summary>
        /// Nested types have '+' in FullName, so "Outer+Inner" is treated as a single segment.
        /// </summary>
        public INode<T> FindNode(Type type, out INode<T> lastNode) {
            return FindNode(type.FullName, out lastNode);
        }

        public void Clear() {
            lock (this) {
                _data = default(T);
                _parent = null;
                _children.Clear();
            }
        }

        private NamespaceTree<T> GetOrAddChild(string key) {
            NamespaceTree<T> child;
            if (_children.ContainsKey(key)) {
                child = _children[key];
            } else {
                child = new NamespaceTree<T>(this);
                _children.Add(key, child);
            }

            return child;
        }
    }
}
