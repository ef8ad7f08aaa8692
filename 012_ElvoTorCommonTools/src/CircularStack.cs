using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Circular stack structure.
    /// <para/>
    /// The same as Stack class but this have a capacity limit.
    /// <para/>
    /// When the maximum limit is reached, it removes the first element 
    /// when the new element is added.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CircularStack<T> 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircularStack&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="capacity">The max capacity.</param>
        public CircularStack(int capacity)
        {
            // Capacity is not checked; with zero or less, Push still removes index 0, which throws
            // once the stack is empty.
            Capacity = capacity;
            collection = new Collection<T>();
        }

        /// <summary>
        /// Gets the capacity.
        /// </summary>
        /// <value>The capacity.</value>
        public int Capacity { get; private set; }
        
        /// <summary>
        /// Gets the count of elements in the collection.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                return collection.Count;
            }
        }

        /// <summary>
        /// Clears the stack.
        /// </summary>
        public void Clear()
        {
            collection.Clear();
        }

        /// <summary>
        /// Returns the first element in the stack.
        /// </summary>
        /// <returns></returns>
        public T Peek()
        {
            // The last element is the one pushed most recently; on an empty stack Last
            // throws.
            return collection.Last();
        }

        /// <summary>
        /// Pushes the specified value to stacks.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Position in the collection of added item.</returns>
        public int Push(T value)
        {
            // When full, the oldest item at index 0 is dropped so the newest always fits; that
            // removal shifts every item, so Push costs O(n).
            if (collection.Count >= Capacity)
            {
                collection.RemoveAt(0);
            }

            collection.Add(value);

            // After a removal the index is always Capacity - 1, so it does not identify the item
            // over time.
            return collection.Count - 1;
        }

        /// <summary>
        /// Pops the last element added in the stack.
        /// </summary>
        /// <returns></returns>
        public T Pop()
        {
            // An empty stack returns default(T) instead of throwing, so a null return is ambiguous
            // for reference types.
            T result = default(T);

            if (collection.Count > 0)
            {
                int index = collection.Count - 1;
                result = collection[index];
                collection.RemoveAt(index);
            }

            return result;
        }

        /// <summary>
        /// Converts the collection to an array.
        /// </summary>
        /// <returns></returns>
        public T[] ToArray()
        {
            // The array runs from newest to oldest, while GetEnumerator runs from oldest to
            // newest.
            return collection.Reverse().ToArray();
        }

        /// <summary>
        /// Determines whether collection contains the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if the specified item contains; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(T item)
        {
            return collection.Contains(item);
        }
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Collections.Generic.IEnumerator{T}"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            return collection.GetEnumerator();
        }

        private Collection<T> collection = null;
    }
}
