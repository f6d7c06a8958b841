using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	#region class ColumnCollection

	/// <summary>
	/// Stores a collection of <see cref="Column"/> objects.
	/// </summary>
	public class ColumnCollection : BandCollection
	{
		#region ** ctor

		/// <summary>
		/// Creates nBands columns, each owned by this collection; a count of zero or less leaves
		/// the collection empty.
		/// </summary>
		internal ColumnCollection(Grid grid, int nBands)
		{
			_grid  = grid;
			_bands = new ArrayList();
			for (int i=0; i<nBands; i++)
				_bands.Add(new Column(this));
		}

		#endregion

		#region ** public

		/// <summary>
		/// Gets a <see cref="Column"/> in the collection.
		/// </summary>
		public Column this[int index]
		{
			// Throws if index is out of range; yields null if the stored band is not a Column.
			get { return _bands[index] as Column; }
		}

		#endregion

	}

	#endregion
}
