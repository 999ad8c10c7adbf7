using System.Collections.Generic;
using UnityEngine;

namespace com.selrilio.core.collections
{
    /// <summary>
    /// Read-only view; structural changes go through ITree, so depth and parent links stay
    /// consistent.
    /// </summary>
    public interface INode<T>
    {
        /// <summary>
        /// Gets the value associated with this node.
        /// </summary>
        T Value { get; }

        /// <summary>
        /// Retrieve all child nodes of this node.
        /// </summary>
        IEnumerable<INode<T>> Children { get; }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        INode<T> Parent { get; }
    }
}
