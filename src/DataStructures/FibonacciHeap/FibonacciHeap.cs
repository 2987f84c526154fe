using System;
using System.Collections.Generic;

namespace DataStructures.FibonacciHeap
{
    /// <summary>
    /// Fibonacci Heap kept as a max-heap: the root with the greatest key is always at hand.
    /// </summary>
    /// <typeparam name="T">Type of data.</typeparam>
    /// <typeparam name="TKey">Type of key.</typeparam>
    public class FibonacciHeap<T, TKey> where TKey : IComparable<TKey>
    {
        /// <summary>
        /// The root with the greatest key; null when the heap is empty.
        /// </summary>
        private FibonacciHeapNode<T, TKey> max;

        private int size;

        /// <summary>
        /// Greatest key the heap is meant to hold.
        /// </summary>
        private readonly TKey maxKeyValue;

        /// <summary>
        /// Initializes a new instance of the FibonacciHeap class.
        /// </summary>
        /// <param name="maxKeyValue">Greatest key the heap is meant to hold.</param>
        public FibonacciHeap(TKey maxKeyValue)
        {
            this.maxKeyValue = maxKeyValue;
        }

        /// <summary>
        /// Returns the node with the greatest key, or null when the heap is empty.
        /// </summary>
        public FibonacciHeapNode<T, TKey> Max()
        {
            return this.max;
        }

        /// <summary>
        /// Adds the node to the root list.
        /// </summary>
        public void Insert(FibonacciHeapNode<T, TKey> node)
        {
            if (this.max == null)
            {
                this.max = node;
            }
            else
            {
                this.AddToRootList(node);
                if (node.Key.CompareTo(this.max.Key) > 0)
                {
                    this.max = node;
                }
            }

            this.size++;
        }

        /// <summary>
        /// Removes and returns the node with the greatest key; its children become roots and
        /// roots of equal degree are linked until all degrees differ.
        /// </summary>
        public FibonacciHeapNode<T, TKey> RemoveMax()
        {
            FibonacciHeapNode<T, TKey> removed = this.max;
            if (removed == null)
            {
                return null;
            }

            while (removed.Child != null)
            {
                FibonacciHeapNode<T, TKey> child = removed.Child;
                removed.Child = child.Right == child ? null : child.Right;
                RemoveFromList(child);
                child.Parent = null;
                this.AddToRootList(child);
            }

            if (removed.Right == removed)
            {
                this.max = null;
            }
            else
            {
                this.max = removed.Right;
                RemoveFromList(removed);
                this.Consolidate();
            }

            removed.Degree = 0;
            this.size--;
            return removed;
        }

        public bool IsEmpty()
        {
            return this.max == null;
        }

        public int Size()
        {
            return this.size;
        }

        private void Consolidate()
        {
            List<FibonacciHeapNode<T, TKey>> roots = new List<FibonacciHeapNode<T, TKey>>();
            FibonacciHeapNode<T, TKey> root = this.max;
            do
            {
                roots.Add(root);
                root = root.Right;
            }
            while (root != this.max);

            // byDegree[d] holds the one root of degree d seen so far.
            List<FibonacciHeapNode<T, TKey>> byDegree = new List<FibonacciHeapNode<T, TKey>>();
            foreach (FibonacciHeapNode<T, TKey> node in roots)
            {
                FibonacciHeapNode<T, TKey> parent = node;
                while (parent.Degree < byDegree.Count && byDegree[parent.Degree] != null)
                {
                    FibonacciHeapNode<T, TKey> other = byDegree[parent.Degree];
                    byDegree[parent.Degree] = null;
                    if (other.Key.CompareTo(parent.Key) > 0)
                    {
                        FibonacciHeapNode<T, TKey> swap = parent;
                        parent = other;
                        other = swap;
                    }

                    this.Link(other, parent);
                }

                while (byDegree.Count <= parent.Degree)
                {
                    byDegree.Add(null);
                }

                byDegree[parent.Degree] = parent;
            }

            this.max = null;
            foreach (FibonacciHeapNode<T, TKey> node in byDegree)
            {
                if (node != null && (this.max == null || node.Key.CompareTo(this.max.Key) > 0))
                {
                    this.max = node;
                }
            }
        }

        /// <summary>
        /// Takes the root child out of the root list and makes it a child of parent.
        /// </summary>
        private void Link(FibonacciHeapNode<T, TKey> child, FibonacciHeapNode<T, TKey> parent)
        {
            RemoveFromList(child);
            child.Parent = parent;
            child.Mark = false;
            if (parent.Child == null)
            {
                parent.Child = child;
            }
            else
            {
                InsertRight(parent.Child, child);
            }

            parent.Degree++;
        }

        private void AddToRootList(FibonacciHeapNode<T, TKey> node)
        {
            InsertRight(this.max, node);
        }

        private static void InsertRight(FibonacciHeapNode<T, TKey> place, FibonacciHeapNode<T, TKey> node)
        {
            node.Left = place;
            node.Right = place.Right;
            place.Right.Left = node;
            place.Right = node;
        }

        /// <summary>
        /// Unlinks the node from its sibling list and leaves it a list of its own.
        /// </summary>
        private static void RemoveFromList(FibonacciHeapNode<T, TKey> node)
        {
            node.Left.Right = node.Right;
            node.Right.Left = node.Left;
            node.Left = node;
            node.Right = node;
        }
    }
}
