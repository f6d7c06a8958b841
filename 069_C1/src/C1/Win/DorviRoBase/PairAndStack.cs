using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Provides properties and methods of stack.
	/// </summary>
	[Serializable()]
	public class C1Stack: ArrayList
	{
		/// <summary>
		/// Puts specified object on top of the stack.
		/// </summary>
		/// <param name="o">Object to push.</param>
		public void Push(object o)
		{
			this.Add(o);
		}

		/// <summary>
		/// Returns object from top and removes from stack.
		/// </summary>
		/// <returns>Returns object from top and removes from stack.</returns>
		public object Pop()
		{
			int i = this.Count-1;
			object o = this[i];
			this.RemoveAt(i);
			return o;
		}

		/// <summary>
		/// Peeks object from top.
		/// </summary>
		/// <returns></returns>
		public object Peek()
		{
			int i = this.Count-1;
			if (i >= 0)
				return this[i];
			return null;
		}
		/// <summary>
		/// Object from top.
		/// </summary>
		public object Top
		{
			get { return this.Peek(); }
		}
		/// <summary>
		/// Number of objects in stack.
		/// </summary>
		public int Length
		{
			get{ return this.Count;}
		}
		/// <summary>
		/// Indicates whether stack is empty.
		/// </summary>
		public bool IsEmpty
		{
			get {return this.Count == 0;}
		}
		/// <summary>
		/// Checks if the given index is valid.
		/// </summary>
		/// <param name="idx">Inex to check.</param>
		/// <returns>True if index is valid.</returns>
		public bool IsIndexInBounds(int idx)
		{
			return ((idx>=0) && (idx<this.Count));
		}
	}

	/// <summary>
	/// The Pair class is a generic object container for just two objects.
	/// </summary>
	[Serializable()]
	public class Pair 
	{
		private object m_first;
		/// <summary>
		/// First object in pair.
		/// </summary>
		public object First
		{
			get { return m_first; }
			set { m_first = value; }
		}
		
		private object m_second;
		/// <summary>
		/// Second object in pair.
		/// </summary>
		public object Second
		{
			get { return m_second; }
			set { m_second = value; }
		}

		/// <summary>
		/// Default constructor creates pair with able null objects.
		/// </summary>
		public Pair() 
		{
			this.m_first  = null;
			this.m_second = null;
		}

		/// <summary>
		/// Creates new pair consists of given objects.
		/// </summary>
		/// <param name="first">First object.</param>
		/// <param name="second">Second object.</param>
		public Pair(object first, object second) 
		{
			this.m_first  = first;
			this.m_second = second;
		}
	}
}
