using System;

namespace DataStructures.FibonacciHeap
{
    /// <summary>
    /// Node in a Fibonacci Heap.
    /// Contains references to its parent, next sibling, and one of its children.
    /// </summary>
    /// <typeparam name="T">Type of data.</typeparam>
    public class FibonacciHeapNode<T, TKey> where TKey : IComparable<TKey>
    {
        /// <summary>
        /// Initializes a new instance of the FibonacciHeapNode class.
        /// Sets the siblings to point to itself and data to the one supplied.
        /// </summary>
        /// <param name="data">Node's data.</param>
        public FibonacciHeapNode(T data, TKey key)
        {
            // A new node is a one-element circular sibling list, so it can be spliced into a root
            // or child list as it is.
            this.Right = this;
            this.Left = this;
            this.Data = data;
            // Child and Parent start null, Degree at 0 and Mark false, as for a new root. Key is
            // compared with CompareTo, so changing it while the node is in a heap can break the
            // heap's ordering.
            this.Key = key;
        }

        /// <summary>
        /// Gets or sets data for the node.
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// Gets or sets a reference to its child.
        /// </summary>
        public FibonacciHeapNode<T, TKey> Child { get; set; }

        /// <summary>
        /// Gets or sets a reference to its left sibling.
        /// </summary>
        public FibonacciHeapNode<T, TKey> Left { get; set; }

        /// <summary>
        /// Gets or sets a reference to its parent.
        /// </summary>
        public FibonacciHeapNode<T, TKey> Parent { get; set; }

        /// <summary>
        /// Gets or sets a reference to its right sibling.
        /// </summary>
        public FibonacciHeapNode<T, TKey> Right { get; set; }

        /// <summary>
        /// Gets or sets the node's mark.
        /// </summary>
        public bool Mark { get; set; }

        /// <summary>
        /// Gets or sets the key for performing priority queue operations on the heap.
        /// </summary>
        public TKey Key { get; set; }

        /// <summary>
        /// Gets or sets degree (number of children) of the node.
        /// </summary>
        public int Degree { get; set; }
    }
}
