using DataStructures.FibonacciHeap;
using System;

namespace DataStructures.PriorityQueue
{
    /// <summary>
    /// Priority Queue.
    /// </summary>
    /// <typeparam name="TElement">Type of element.</typeparam>
    /// <typeparam name="TPriority">Type of priority.</typeparam>
    public class PriorityQueue<TElement, TPriority> : IPriorityQueue<TElement, TPriority> where TPriority : IComparable<TPriority>
    {
        /// <summary>
        /// Holds heap nodes rather than items; this class wraps and unwraps them so callers only
        /// see elements.
        /// </summary>
        private readonly FibonacciHeap<TElement, TPriority> heap;

        /// <summary>
        /// Initializes a new instance of the PriorityQueue class.
        /// </summary>
        /// <param name="maxPriority">Maximum priority in the heap.</param>
        public PriorityQueue(TPriority maxPriority)
        {
            // maxPriority is passed straight to the heap.
            heap = new FibonacciHeap<TElement, TPriority>(maxPriority);
        }

        /// <summary>
        /// Inserts @item with priority @priority into the queue.
        /// </summary>
        /// <param name="item">Item to be inserted.</param>
        /// <param name="priority">Priority used to sort the queue with.</param>
        public void Insert(TElement item, TPriority priority)
        {
            // Each insert wraps the item in a new node, so the same item can be queued more than
            // once with different priorities.
            heap.Insert(new FibonacciHeapNode<TElement, TPriority>(item, priority));
        }

        /// <summary>
        /// Returns the element with the highest priority of the queue.
        /// Does not remove the element.
        /// </summary>
        /// <returns>Element with the highest priority.</returns>
        public TElement Top()
        {
            // Data is read from whatever Max returns, so callers should check IsEmpty first.
            return heap.Max().Data;
        }

        /// <summary>
        /// Removes and returns the element with the highest priority of the queue.
        /// </summary>
        /// <returns>Element with the highest priority.</returns>
        public TElement Pop()
        {
            // The node holding the highest priority is taken out of the heap as well.
            return heap.RemoveMax().Data;
        }

        /// <summary>
        /// Returns true if the queue is empty, false otherwise.
        /// </summary>
        /// <returns>True if empty, false otherwise.</returns>
        public bool IsEmpty()
        {
            return heap.IsEmpty();
        }

        /// <summary>
        /// Returns the size of the queue.
        /// <returns>Size of the queue.</returns>
        /// </summary>
        public int Size()
        {
            return heap.Size();
        }
    }
}
