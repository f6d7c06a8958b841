/*
 * Holds a string key and a string value in one DictionaryEntry, so that lists of these pairs can
 * be sorted and searched by the key alone.
 */
namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.ComponentModel;
	using System.Collections;

	/// <summary>
	/// A key and value pair compared by its key.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never ) ]
	internal class C1FilterVal : IComparable
	{
		private DictionaryEntry entry;

		internal C1FilterVal( string str, string val ) 
		{
			entry.Key = str;
			entry.Value = val;
		}

		public string Key
		{
			set { entry.Key = value; }
			get { return (string)entry.Key; }
		}

		public string Value
		{
			set { entry.Value = value; }
			get { return (string)entry.Value; }
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Uses a culture-sensitive comparison of the keys, and the value plays no part, so
		/// ("b","1") sorts after ("a","9").
		/// </summary>
		int IComparable.CompareTo(object o) 
		{
			return Key.CompareTo(((C1FilterVal)o).Key);
		}

		public override bool Equals ( object o )
		{
			C1FilterVal temp = o as C1FilterVal;
			if ( temp == null ) return false;
			return Key.Equals(temp.Key);
		}
	}
}
