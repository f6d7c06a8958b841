using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Localization;

namespace C1.Win.C1Sizer
{
	#region ** Column

	/// <summary>
	/// Defines a column in <see cref="Grid"/> controls.
	/// </summary>
	public class Column : Band
	{
		#region ** ctor

		internal Column(BandCollection collection) :
			base(collection)
		{}

		#endregion

		#region ** band

		/// <summary>
		/// Gets or sets the column width in pixels (from the PropertyGrid, you may also use percentages).
		/// </summary>
		[C1Description(typeof(Strings), "Grid.Size", "Gets or sets the column width in pixels (from the PropertyGrid, you may also use percentages).")]
		[TypeConverter(typeof(SizeUnitConverter))]
		[Browsable(true)]
		public override int Size
		{
			get { return _rc.Width; }
			set { SetSize(value, true); }
		}
		/// <summary>
		/// Returns a string that describes this column.
		/// </summary>
		/// <returns>A <see cref="String"/> that contains the name ('Column') and index of this <b>Column</b> object.</returns>
		public override string ToString()
		{
			string s = Strings.Column;
			return string.Format("{0} {1}", s, Index);
		}

		#endregion

		#region ** internal properties

		/// <summary>
		/// Gets or sets the column's x coordinate.
		/// </summary>
		protected internal override int Position
		{
			get { return _rc.X; }
			set { _rc.X = value; }
		}
		/// <summary>
		/// Gets or sets the column's size as a percentage of the control client size.
		/// </summary>
		protected internal override double SizePercent
		{
			// Divides by the client width; a zero width gives infinity or NaN rather than an
			// exception.
			get { return 100.0 * Size / _collection._grid._sizer.ClientRectangle.Width; }
			set
			{
				// Rounds to the nearest pixel, e.g. 25 percent of 301 pixels gives 75.25 + 0.5,
				// truncated to 75.
				int n = (int)(value * _collection._grid._sizer.ClientRectangle.Width / 100.0 + 0.5);
				// Passes adjust false, so no layout update, save or snap happens here; the caller
				// must relayout.
				SetSize(n, false);
			}
		}
		/// <summary>
		/// Sets the column width and adjusts the control layout.
		/// </summary>
		/// <param name="value">The new column width, in pixels.</param>
		/// <param name="adjust">Whether to adjust the control layout.</param>
		protected internal override void SetSize(int value, bool adjust)
		{
			// set new cell size
			_rc.Width = value;

			// if necessary, adjust layout

            if (adjust)
			{
				// make this band fixed size to prevent changes when the control is sized
				bool old = _isFixedSize;
				// Pins this column during UpdateLayout so neighbors absorb the change instead of
				// this column; the old value is restored afterwards, so the setting is not left
				// changed.
				_isFixedSize = true;

				// update control and adjust neighbors
				_collection._grid.UpdateLayout();

				// save band sizes (for persistence)
				_collection._grid.SaveBandSizes();

				// restore fixed size property
				_isFixedSize = old;

				// snap to grid in aligned mode
				_collection._grid._sizer.SnapToGrid();
			}
		}
		#endregion
	};

	#endregion

}
