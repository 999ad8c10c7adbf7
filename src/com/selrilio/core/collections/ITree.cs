using UnityEngine;

namespace com.selrilio.core.collections
{
    /// <summary>
    /// TData is what nodes hold, while TSearch is the key that Find and Remove match on. RemoveNode
    /// returns whether the node was found, and Remove returns the node it took out.
    /// </summary>
    public interface ITree<TData, TSearch>
    {
        /// <summary>
        /// Gets the depth of this tree.
        /// </summary>
        int Depth { get; }

        /// <summary>
        /// Retrieves root node.
        /// </summary>
        INode<TData> Root { get; }

        /// <summary>
        /// Gets all child nodes of the root node.
        /// </summary>
        INode<TData> Children { get; }

        /// <summary>
        /// Add a node to the Tree.
        /// </summary>
        INode<TData> AddNode(TData data);

        /// <summary>
        /// Removes a node from the Tree, also checks children.
        /// </summary>
        bool RemoveNode(INode<TData> node);

        /// <summary>
        /// Removes a node from the Tree, search the node
        /// </summary>
        INode<TData> Remove(TSearch searchKey);

        /// <summary>
        /// Search a node from the Tree.
        /// </summary>
        INode<TData> Find(TSearch searchKey);
    }
}
