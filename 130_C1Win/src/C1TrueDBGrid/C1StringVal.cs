/*
 * Wraps single strings in C1StringVal objects that sort by their text, and stores them in
 * StringValCollection, a list whose lookups rely on C1StringVal.Equals.
 */
namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.ComponentModel;
	using System.Collections;

	/// <summary>
	/// A string value compared by its text.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never ) ]
	internal class C1StringVal : IComparable
	{
		private string s = string.Empty;

		internal C1StringVal(string str) 
		{
			s = str;
		}

		public string Value
		{
			set { s = value; }
			get { return s; }
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		int IComparable.CompareTo(object o) 
		{
			// Compares the texts with a culture-sensitive comparison. An argument of another type
			// throws InvalidCastException at the cast.
			return Value.CompareTo(((C1StringVal)o).Value);
		}

		public override bool Equals ( object o )
		{
			C1StringVal temp = o as C1StringVal;
			if ( temp == null ) return false;
			return Value == temp.Value;
		}
	}

	internal class StringValCollection : CollectionBase
	{
		internal StringValCollection()
		{
		}

		[System.Runtime.CompilerServices.IndexerName("StringValItem")]
		internal C1StringVal this[int i]
		{
			get { return (C1StringVal)InnerList[i]; }
			set { InnerList[i]= value; }
		}

		internal int AddValue(C1StringVal value)
		{
			return this.InnerList.Add(value);
		}

		internal int IndexOfValue(C1StringVal value)
		{
			// IndexOf calls Equals, so a different C1StringVal with the same text matches; it
			// returns -1 when nothing matches.
			return this.InnerList.IndexOf(value);
		}

	}
}
