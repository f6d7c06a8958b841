/*
 * Adds stack operations to ArrayList, with the top at the highest index, so pushes append and pops
 * remove from the end.
 */
using System;
using System.Collections;

namespace C1.Util
{
	/// <summary>
	/// Stack collection.
	/// </summary>
	public class C1Stack : ArrayList
    {
        public void Push(object o)
        {
            this.Add(o);
        }

        public object Pop()
        {
            // On an empty stack idx is -1 and the indexer throws ArgumentOutOfRangeException,
            // whereas Peek and Top return null.
            int idx = Count - 1;
            object tmp = this[idx];
            RemoveAt(idx);
            return tmp;
        }

        public object Peek()
        {
            int idx = Count - 1;
            if (idx >= 0)
                return this[idx];
            else
                return null;
        }

		public object Top { get { return Peek(); } }

		public int Length { get { return Count; } }
		public bool IsEmpty { get { return this.Count == 0; } }
		public bool IsIndexInBounds(int idx)
		{
			return (idx >= 0 && idx < this.Count);
		}
    }

}
