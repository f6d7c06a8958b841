using System;
using System.Collections;

namespace C1.Win.Command
{
	/// <summary>
	/// Defines a last-in-first-out (LIFO) collection of objects.
	/// </summary>
	public class C1Stack : ArrayList
	{
		/// <summary>
		/// Inserts an element at the top of the <see cref="C1Stack"/>.
		/// </summary>
		/// <param name="o">The <see cref="Object"/> to push onto the <see cref="C1Stack"/>.</param>
		public void Push(object o)
		{
			// The top of the stack is the end of the list, so a push is an append.
			this.Add(o);
		}

		/// <summary>
		/// Removes and returns the object at the top of the <see cref="C1Stack"/>.
		/// </summary>
		/// <returns>The <see cref="Object"/> removed from the top of the <see cref="C1Stack"/> and returned.</returns>
		public object Pop()
		{
			// On an empty stack the index is -1 and the list indexer throws, unlike Peek, which
			// returns null.
			int i = this.Count - 1;
			object o = this[i];
			this.RemoveAt(i);
			return o;
		}

		/// <summary>
		/// Returns the object at the top of the <see cref="C1Stack"/> without removing it.
		/// </summary>
		/// <returns>The <see cref="Object"/> at the top of the <see cref="C1Stack"/>.</returns>
		public object Peek()
		{
			int i = Count - 1;
			// Peek returns null when the stack is empty, so a null result cannot tell an empty
			// stack apart from a pushed null.
			return (i >= 0) ? this[i] : null;
		}

		/// <summary>
		/// Gets the top most element on the <see cref="C1Stack"/>
		/// </summary>
		public object Top
		{
			get { return Peek(); }
		}
		
		/// <summary>
		/// Gets the current number of elements on the Stack
		/// </summary>
		public int Length
		{
			get { return this.Count; }
		}

		/// <summary>
		/// Indicates whether the stack is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.Count == 0; }
		}

		/// <summary>
		/// Indicates whether the specified index is within bounds.
		/// </summary>
		/// <param name="idx">Index to check.</param>
		/// <returns>Returns true if the given index is with bounds, otherwise false.</returns>
		public bool IsIndexInBounds(int idx)
		{
			// The index is checked against the underlying list, where 0 is the bottom of the stack
			// and Count - 1 is the top.
			return idx >= 0 && idx < this.Count;
		}
	}
}
