/*
 * Stores objects in a growable two-dimensional table addressed by Point, where Y picks a row list
 * and X picks a cell within it. Writes extend the rows and cells with padding, and reads outside
 * the filled area return null. Removal, listing keys or values, and enumeration throw
 * NotSupportedException.
 */
namespace App.Drag
{
	using System;
	using System.Collections;
	using System.Drawing;

	// represents dictionary ((row,col)-> object)
	internal class PointGrid : ArrayList, IDictionary
	{
		#region IDictionary Members

		public PointGrid() : base()
		{
		}

		object IDictionary.this[object key]
		{
			get
			{
				Point p = (Point)key;
				if (p.Y >= this.Count || 0 > p.Y) 
				{
					return null;
				}
				ArrayList list = this[p.Y] as ArrayList;
				if (list == null || p.X >= list.Count || 0 > p.X)
					return null;
				return list[p.X];
			}
			set
			{
				Point p = (Point)key;
				// Negative coordinates are ignored. Setting (2,3) on an empty grid adds four rows
				// and pads row 3 to [null, null, value].
				if (0 <= p.X && 0 <= p.Y)
				{
					while (p.Y >= Count)
						this.Add(new ArrayList());
					ArrayList list = (ArrayList)this[p.Y];
					while (p.X >= list.Count)
						list.Add(null);
					list[p.X] = value;
				}
			}
		}

		void IDictionary.Add(object key, object value)
		{
			((IDictionary)this)[key] = value;
		}

		bool IDictionary.Contains(object key)
		{
			// A cell holding null counts as absent.
			return((IDictionary)this)[key] != null;
		}

		void IDictionary.Clear()
		{
			this.Clear();
		}

		void IDictionary.Remove(object key)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region explicitly inherited IDictionary members specification
		bool IDictionary.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IDictionary.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		ICollection IDictionary.Keys
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		ICollection IDictionary.Values
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		#endregion
		#region NonSupportedorInvalid IDictionary.NonInherited functions
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			throw new NotSupportedException();
		}

		#endregion		
	}
}
