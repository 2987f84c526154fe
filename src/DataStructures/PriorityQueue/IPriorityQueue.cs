using System;

namespace DataStructures.PriorityQueue
{
    /// <summary>
    /// Interface for a Priority Queue: the element with the highest priority comes out first.
    /// </summary>
    /// <typeparam name="TElement">Type of element.</typeparam>
    /// <typeparam name="TPriority">Type of priority.</typeparam>
    public interface IPriorityQueue<TElement, TPriority> where TPriority : IComparable<TPriority>
    {
        void Insert(TElement item, TPriority priority);

        TElement Top();

        TElement Pop();

        bool IsEmpty();

        int Size();
    }
}
