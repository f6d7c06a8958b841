using System;
using System.Collections;

namespace C1.Win.C1List.Util.Xml.Serialization
{
	/// <summary>
	/// C1Stack.
	/// </summary>
	public class C1Stack : ArrayList
	{
		/// <summary>
		/// Pushes an object onto the stack.
		/// </summary>
		/// <param name="o">Object to be pushed.</param>
		public void Push(object o)
		{
			this.Add(o);
		}
		/// <summary>
		/// Pops an object from the stack.
		/// </summary>
		/// <returns>An object.</returns>
		public object Pop()
		{
			// Pop on an empty stack reads index -1 and throws; Peek returns null instead.
			int nCount = this.Count - 1;
			object o = this[nCount];
			this.RemoveAt(nCount);

			return o;
		}
		/// <summary>
		/// Gets top of the stack without poping it.
		/// </summary>
		/// <returns>An object.</returns>
		public object Peek()
		{
			int nCount = this.Count - 1;
			return (nCount >= 0)? this[nCount] : null;
		}
		/// <summary>
		/// Top of the stack.
		/// </summary>
		public object Top{get{return Peek();}}

		/// <summary>
		/// Stack length.
		/// </summary>
		public int Length{get{return Count;}}

		public bool IsEmpty{get{return Count == 0;}}

		public bool IsIndexInBounds(int idx) {return idx >= 0 && idx < Count;}
	}// class
}// namespace
