/*
 * Supplies a stack built on ArrayList, with the end of the list as the top. Also defines event
 * arguments that carry a cancel-request flag.
 */
namespace C1.Win.C1TrueDBGrid.Util.Xml.Serialization
{
	using System;
	using System.Collections;
	using System.Xml;
	using System.Xml.Serialization;
	using System.Windows.Forms;

	public class LongOpInProgressArgs : EventArgs
	{
		public bool CancelIfPossible = false;
	}

	[Serializable()]
	public class C1Stack : ArrayList
	{
		public void Push(object o)
		{
			Add(o);
		}

		/// <summary>
		/// Pop on an empty stack indexes position -1 and throws, while Peek returns null. A stored
		/// null looks the same as an empty stack to Peek.
		/// </summary>
		public object Pop()
		{
			int index = Count - 1;
			object o = this[index];
			RemoveAt(index);
			return o;
		}

		public object Peek()
		{
			int index = Count - 1;
			if (index >= 0)
				return this[index];
			else
				return null;
		}

		public Object Top { get { return Peek(); } }
		public int Length { get { return Count; } }
		public bool IsEmpty { get { return (Count == 0); } }
		public bool IsIndexInBounds(int idx) { return ((idx >= 0) && (idx < Count)); }
	}
}
