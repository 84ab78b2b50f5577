using System.Collections.Generic;

namespace MILATOR.Wordwall.Toolbox.Collections
{
    /// <summary>
    /// A last-in first-out stack that holds at most limit items; pushing past the limit drops the
    /// oldest item.
    /// </summary>
    public class LimitedStack<T>
    {
        private readonly int limit;
        private readonly LinkedList<T> items = new LinkedList<T>();

        public LimitedStack(int limit)
        {
            this.limit = limit;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Push(T item)
        {
            items.AddFirst(item);
            while (items.Count > limit)
            {
                items.RemoveLast();
            }
        }

        /// <summary>
        /// Removes and returns the newest item; throws InvalidOperationException when empty.
        /// </summary>
        public T Pop()
        {
            if (items.Count == 0)
            {
                throw new System.InvalidOperationException("stack is empty");
            }
            T item = items.First.Value;
            items.RemoveFirst();
            return item;
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
