using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Primitives
{
    /// <summary>
    /// Defines a tree that can contain any data type (including MutableTree of the same data type)
    /// Tree is mutable, e.g. we can add/remove children,
    /// can assign mutable trees as children of each other, achieving the effect of a mutable Tree&lt;Tree&lt;T&gt;&gt;
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class MutableTree<T>
    {
        public MutableTree(T value)
        {
            Value = value;
            Children = new List<MutableTree<T>>();
        }

        /// <summary>
        /// The child is not removed from any earlier parent's list, so a node held by two parents
        /// keeps only the last one as Parent.
        /// </summary>
        public void AddChild(MutableTree<T> child)
        {
            Children.Add(child);
            child.Parent = this;
        }

        public void AddChildBefore(MutableTree<T> addBefore, MutableTree<T> child)
        {
            // If addBefore is not a child, IndexOf gives -1 and Insert throws
            // ArgumentOutOfRangeException.
            Children.Insert(Children.IndexOf(addBefore), child);
            child.Parent = this;
        }

        public void RemoveChild(MutableTree<T> child)
        {
            // Parent is cleared even when the node was not a child of this tree.
            Children.Remove(child);
            child.Parent = null;
        }

        // ReSharper disable once MemberCanBePrivate.Global (Could be used)
        public IEnumerable<MutableTree<T>> PreOrderNodeTraversal()
        {
            return PreOrderNodeTraversal(this);
        }

        #region Properties

        public T Value { get; private set; }
        public List<MutableTree<T>> Children { get; private set; }
        public MutableTree<T> Parent { get; private set; }

        #endregion

        #region Helpers

        /// <summary>
        /// Parents come before their children, which follow in list order. The traversal is lazy
        /// and recursive, so changing Children during enumeration throws.
        /// </summary>
        private IEnumerable<MutableTree<T>> PreOrderNodeTraversal(MutableTree<T> tree)
        {
            yield return tree;
            foreach (var child in tree.Children)
            {
                foreach (var subChild in PreOrderNodeTraversal((child)))
                {
                    yield return subChild;
                }
            }
        }
        #endregion
    }
}
