/*
 * Provides a lazy breadth-first walk of the nodes reachable from a root through a caller-supplied
 * child function.
 */
using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Tools
{
    public static class GraphExtensionMethods
    {
        /// <summary>
        /// Lazily enumerate the graph by breadth. Avoiding revisiting nodes.
        /// </summary>
        public static IEnumerable<TNode> BreadthFirstOrder<TNode>(this TNode root, Func<TNode, IEnumerable<TNode>> getChildren)
        {
            var visited = new HashSet<TNode>();
            var queue = new Queue<TNode>();

            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                TNode current = queue.Dequeue();
                // Nodes are checked when dequeued rather than when enqueued, so a node reached
                // twice can sit in the queue twice but is yielded only once. Equality is the
                // HashSet default for TNode. Each node is yielded before its children are fetched.
                if (!visited.Contains(current))
                {
                    yield return current;
                    visited.Add(current);
                    foreach (var child in getChildren(current))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
        }
    }
}
