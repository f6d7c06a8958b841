using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	#region Bands Collections
	/// <summary>
	/// Stores a collection of <see cref="Row"/> objects.
	/// </summary>
	public class RowCollection : BandCollection
	{
		#region ** ctor

		/// <summary>
		/// Creates nBands rows, each owned by this collection; a count of zero or less leaves the
		/// collection empty.
		/// </summary>
		internal RowCollection(Grid grid, int nBands)
		{
			_grid  = grid;
			_bands = new ArrayList();
			for (int i=0; i<nBands; i++)
				_bands.Add(new Row(this));
		}

		#endregion

		#region ** public

		/// <summary>
		/// Gets a <see cref="Row"/> in the collection.
		/// </summary>
		public Row this[int index]
		{
			// Throws if index is out of range; yields null if the stored band is not a Row.
			get { return _bands[index] as Row; }
		}

		#endregion
	}
	#endregion

}
