/*
 * Defines three small helpers: event arguments carrying a Handled flag, a stack built on
 * ArrayList, and a mutable key/value pair.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
namespace C1.Win.DorviRoBase
{
	internal class SerializingEventArgs : EventArgs
	{
		public bool Handled;
	}

	internal class ObjectStack : ArrayList
	{
		/// <summary>
		/// The top of the stack is the list's last element, so index 0 holds the oldest item and
		/// IsValidIndex counts positions from the bottom.
		/// </summary>
		public void Push(object obj)
		{
			Add(obj);
		}

		public object Pop()
		{
			// On an empty stack i is -1 and the indexer throws, whereas Peek returns null instead.
			int i = Count-1;
			object obj = this[i];
			RemoveAt(i);
			return obj;
		}

		public object Peek()
		{
			int i = Count-1;
			if(i>=0)
				return this[i];
			return null;
		}

		public object Top
		{
			get
			{
				return Peek();
			}
		}

		public int Size
		{
			get
			{
				return Count;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return Count == 0;
			}
		}

		public bool IsValidIndex(int i)
		{
			return i >= 0 && i < Count;
		}
	}

	internal class ObjectPair
	{
		private object _key;
		private object _value;

		public object GetKey()
		{
			return _key;
		}

		public void SetKey(object key)
		{
			_key = key;
		}

		public object GetValue()
		{
			return _value;
		}

		public void SetValue(object value)
		{
			_value = value;
		}


		public ObjectPair()
		{
			_key = null;
			_value = null;
		}

		public ObjectPair(object key, object value)
		{
			_key = key;
			_value = value;
		}
	}
}
