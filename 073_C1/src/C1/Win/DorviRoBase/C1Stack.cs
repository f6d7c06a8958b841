using System.Collections;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// C1Stack; a stack built on ArrayList so we can work on it
	/// more flexibly.
	/// </summary>
	public class C1Stack: ArrayList
	{
		/// <summary>
		/// Pushes an object onto the stack.
		/// </summary>
		public void Push(object o)
		{
			this.Add(o);
		}

		/// <summary>
		/// Function to return the last object of the stack and
		/// remove the last one.
		/// </summary>
		/// <returns>object</returns>
		public object Pop()
		{
			int c = this.Count - 1;
			object o = this[c];
			this.RemoveAt(c);
			return o;
		}

		/// <summary>
		/// Function to return the last object of the stack WITHOUT
		/// removing the last one.
		/// </summary>
		/// <returns>object</returns>
		public object Peek()
		{
			int c = this.Count - 1;
			if (c >= 0)
			{
				return this[c];
			}

			return null;
		}

		/// <summary>
		/// Property to return the last object of ArrayList. It is useful
		/// as we want this array to be a Stack and yet it still allows us
		/// to extend it.
		/// </summary>
		/// <returns>object</returns>
		public object Top
		{
			get
			{
				return this.Peek();
			}
		}

		/// <summary>
		/// Property to return the length of the stack. It is useful as
		/// we want this array to be a Stack and yet it still allows us
		/// to extend it.
		/// </summary>
		/// <returns>int</returns>
		public int Length
		{
			get
			{
				return this.Count;
			}
		}

		/// <summary>
		/// Property to return whether the stack is empty. It is useful as
		/// we want this array to be a Stack and yet it still allows us
		/// to extend it.
		/// </summary>
		/// <returns>bool</returns>
		public bool IsEmpty
		{
			get
			{
				return ( this.Count == 0 ) ? true : false;
			}
		}

		/// <summary>
		/// Function to return whether the index is valid and index is not
		/// out of range for the stack.
		/// </summary>
		/// <param name="idx">int</param>
		/// <returns>bool</returns>
		public bool IsIndexInBounds(int idx)
		{
			return (idx >= 0 && idx < Count);
		}
	}
}
