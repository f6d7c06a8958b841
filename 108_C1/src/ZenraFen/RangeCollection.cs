/*
 * Keeps an ordered list of CellRange objects for one worksheet and exposes it as an ICollection.
 * Ranges enter through Add, AddRectangle or InsertIfFree, which return null and add nothing for
 * empty ranges or ranges touching any cell of the worksheet's merged ranges. CloneFor copies the
 * ranges for another worksheet without that check.
 */
using System;
using System.Collections;

namespace C1.ZenraFen
{
	/// <summary>
	/// Manages a list of cell ranges.
	/// </summary>
	internal class RangeCollection : ICollection
	{
		Worksheet sheet=null;
		ArrayList items=null;

		internal RangeCollection(Worksheet A_0)
		{
			items=new ArrayList();
			sheet=A_0;
		}
		/// <summary>
		/// The ICollection members are implemented explicitly and forward to the ArrayList.
		/// </summary>
		int ICollection.Count
		{
			get
			{
				return items.Count;
			}
		}
		bool ICollection.IsSynchronized
		{
			get
			{
				return items.IsSynchronized;
			}
		}
		object ICollection.SyncRoot
		{
			get
			{
				return items.SyncRoot;
			}
		}
		void ICollection.CopyTo( Array A_0, int A_1 )
		{
			items.CopyTo( A_0, A_1 );
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
		public int Count
		{
			get
			{
				return items.Count;
			}
		}
		public void Clear()
		{
			items.Clear();
		}
		public bool Contains( CellRange A_0 )
		{
			return items.Contains( A_0 );
		}
		public int IndexOf( CellRange A_0 )
		{
			return items.IndexOf( A_0 );
		}
		public void Remove( CellRange A_0 )
		{
			items.Remove( A_0 );
		}
		public void RemoveAt( int A_0 )
		{
			items.RemoveAt( A_0 );
		}
		/// <summary>
		/// Appends through InsertIfFree, so the same emptiness and merged-cell checks apply.
		/// </summary>
		public CellRange Add( CellRange A_0 )
		{
			return this.InsertIfFree( this.Count, A_0 );
		}
		public CellRange this[ int A_0 ]
		{
			get
			{
				return (CellRange)items[ A_0 ];
			}
		}
		public Worksheet Worksheet
		{
			get
			{
				return sheet;
			}
		}
		/// <summary>
		/// Arguments are first row, first column, row count and column count, so (2, 3, 2, 4)
		/// covers rows 2..3 and columns 3..6. Non-positive sizes return null.
		/// </summary>
		public CellRange AddRectangle( int A_0, int A_1, int A_2, int A_3 )
		{
			if ( A_2 <= 0 || A_3 <= 0 )
			{
				return null;
			}
			return this.Add( new CellRange( A_0, A_0+A_2-1, A_1, A_1+A_3-1 ) );
		}
		/// <summary>
		/// Inserts at position A_0 only if the range is non-empty and none of its cells lies in any
		/// range from sheet.GetMergedCells(); otherwise nothing is added and null is returned.
		/// Every cell of the range is tested against every merged range, so the cost grows with
		/// area times the number of merged ranges.
		/// </summary>
		public CellRange InsertIfFree( int A_0, CellRange A_1 )
		{
			if ( A_1.IsEmpty )
			{
				return null;
			}
			for ( int i=0; i < sheet.GetMergedCells().Count; i++ )
			{
				for ( int j=A_1.FirstRow; j <= A_1.LastRow; j++ )
				{
					for ( int k=A_1.FirstColumn; k <= A_1.LastColumn; k++ )
					{
						if ( sheet.GetMergedCells()[ i ].Contains( j, k ) )
						{
							return null;
						}
					}
				}
			}
			items.Insert( A_0, A_1 );
			return A_1;
		}
		/// <summary>
		/// Deep copy: each range is cloned and added straight to items, skipping the merged-cell
		/// check.
		/// </summary>
		internal RangeCollection CloneFor( Worksheet A_0 )
		{
			RangeCollection copy=new RangeCollection( A_0 );
			foreach ( CellRange range in this )
			{
				copy.items.Add( (object)range.Clone() );
			}
			return copy;
		}
	}
}
