/*
 * Holds the small value types behind filter values. C1FilterVal pairs a key string with a value
 * string and a selected flag, C1StringVal wraps one string, and C1StringDS is a typed list of
 * C1StringVal. C1FilterVal compares by Key and C1StringVal by Value, both for sorting and for
 * equality, so sorting and IndexOf go by text rather than by reference.
 */
using System;
using System.Collections;

namespace C1.Win.C1TrueDBGrid
{
	internal class C1FilterVal: IComparable
	{
		private DictionaryEntry entry;
		private bool _selected = true;
		private FilterCheckBoxClicked _action;
		private C1FilterVal[] _vals;

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		internal C1FilterVal(string str, string val, C1FilterVal[] vals, FilterCheckBoxClicked action)
		{
			this.entry.Key = str;
			this.entry.Value = val;
			this._action = action;
			this._vals = vals;
		}
		internal C1FilterVal(string str, string val)
		{
			this.entry.Key = str;
			this.entry.Value = val;
		}

		public bool Selected
		{
			get {return _selected;}
			// Setting Selected runs the callback, when one was given, passing this object and the
			// array supplied at construction. SetSelected changes the flag without running it.
			set 
			{
				_selected = value;
				if(_action != null) _action(this, _vals);
			}
		}

		internal void SetSelected(bool value)
		{
			_selected = value;
		}

		public string Key
		{
			get {return (string)this.entry.Key;}
			set {this.entry.Key = value;}
		}

		public string Value
		{
			get {return (string)this.entry.Value;}
			set {this.entry.Value = value;}
		}

		/// <summary>
		/// The cast fails if o is any other type. String.CompareTo orders the keys
		/// culture-sensitively.
		/// </summary>
		int IComparable.CompareTo(object o)
		{
			return this.Key.CompareTo(((C1FilterVal)o).Key);
		}

		public override bool Equals(object o)
		{
			C1FilterVal c1o = o as C1FilterVal;
			if(c1o == null)
				return false;
			return this.Key.Equals(c1o.Key);
		}
	}

	internal class C1StringVal : IComparable
	{
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		private string s = string.Empty;
		internal C1StringVal(string str)
		{
			s = str;
		}
		public string Value
		{
			get
			{
				return s;
			}
			set
			{
				s = value;
			}
		}
		int IComparable.CompareTo(object o)
		{
			return this.Value.CompareTo(((C1StringVal)o).Value);
		}
		public override bool Equals(object o)
		{
			C1StringVal c1o = o as C1StringVal;
			if(c1o == null)
				return false;
			return this.Value == c1o.Value;
		}
	}

	internal class C1StringDS: System.Collections.CollectionBase
	{
		internal C1StringDS()
		{
			// no impl
		}
		internal C1StringVal this[int index]
		{
			get { return (C1StringVal)InnerList[index]; }
			set { InnerList[index] = value; }
		}
		internal int Add(C1StringVal m)
		{
			return InnerList.Add(m);
		}
		/// <summary>
		/// ArrayList.IndexOf calls Equals, so this returns the first entry with the same text, not
		/// only the same instance.
		/// </summary>
		internal int IndexOf(C1StringVal m)
		{
			return InnerList.IndexOf(m);
		}
	}
}
