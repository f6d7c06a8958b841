using System;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Base class for <see cref="Row"/> and <see cref="Column"/> bands in the C1Sizer control.
	/// </summary>
	public abstract class Band
	{
		/// <summary>
		/// The owning collection is needed for the index, the control size and access to the grid.
		/// </summary>
		internal BandCollection OwnerCollection;
		internal Rectangle Area;
		internal bool IsFixed;
		internal bool IsSplit;
		/// <summary>
		/// SavedSize is this band's weight in proportional layout. Size is the pixel size produced
		/// by the last layout.
		/// </summary>
		internal int SavedSize;

		internal Band(BandCollection collection)
		{
			this.OwnerCollection = collection;
			this.Area = Rectangle.Empty;
			this.IsFixed = false;
			this.IsSplit = false;
			this.SavedSize = 0;
		}

		/// <summary>
		/// Gets or sets the band height or width in pixels.
		/// </summary>
		public abstract int Size { get; set; }

		/// <summary>
		/// Gets or sets whether the band should keep its size constant when the control resizes.
		/// </summary>
		[DefaultValue(false),
		LocalizedDescription("IsFixedSize", "Determines whether the band should keep its size constant when the control is resized.")]
		public bool IsFixedSize
		{
			// The control is only repainted at design time, where the red fixed lines and splitter
			// handles are drawn.
			get { return this.IsFixed; }
			set
			{
				this.IsFixed = value;
				Grid g = this.OwnerCollection.Owner; 
				if (g != null && g.IsDesignMode)
					g.Sizer.Invalidate();
			}
		}
		/// <summary>
		/// Gets or sets whether the band acts like a splitter (can be resized with the mouse at run time).
		/// </summary>
		[DefaultValue(false), 
		LocalizedDescription("IsSplitter", "Determines whether the band acts like a splitter (can be resized with the mouse at run time).")]
		public bool IsSplitter
		{
			get { return this.IsSplit; }
			set
			{
				this.IsSplit = value;
				Grid g = this.OwnerCollection.Owner; 
				if (g != null && g.IsDesignMode)
					g.Sizer.Invalidate();
			}
		}
		/// <summary>
		/// Gets the index of the band in the owner collection.
		/// </summary>
		[Browsable(false), 
		LocalizedDescription("Index", "Gets the index of the band in the owner collection.")]
		public int Index
		{
			// A linear search that returns -1 once the band is no longer in its collection.
			get { return OwnerCollection.Bands.IndexOf(this); }
		}

		/// <summary>
		/// Gets the size and location of the band within the control.
		/// </summary>
		[Browsable(false), 
		LocalizedDescription("Bounds", "Gets the size and location of the band within the control.")]
		public Rectangle Bounds
		{
			get { return Area; }
		}
		/// <summary>
		/// Sets the position of this band within its container.
		/// </summary>
		protected internal abstract int Position
		{ get; set; }

		/// <summary>
		/// Sets the size of this band (horizontal or vertical) as a percentage of the total container.
		/// </summary>
		protected internal abstract double SizePercent
		{ get; set; }


		/// <summary>
		/// Sets the size of the band in pixels.
		/// </summary>
		/// <param name="value">Fixed size for this Band (in pixels).</param>
		/// <param name="adjust">Indicates whether to adjust the size of the band and recalculate positions of the container
		/// (true), or only set the new size (false).</param>
		protected internal abstract void SetSize(int value, bool adjust);
	}

	/// <summary>
	/// Represents a horizontal band (row) in the C1Sizer control.
	/// </summary>
	public class Row : Band
	{
		internal Row(BandCollection collection) : base(collection)
		{ }

		/// <summary>
		/// Gets or sets the row height in pixels (from the PropertyGrid, you may also use percentages).
		/// </summary>
		[LocalizedDescription("R.Size", "Gets or sets the row height in pixels (from the PropertyGrid, you may also use percentages)."),
		TypeConverter(typeof(C1.Win.C1Sizer.Design.SizeUnitConverter)),
		Browsable(true)]
		public override int Size
		{
			get { return this.Area.Height; }
			set { this.SetSize(value, true); }
		}

		/// <summary>
		/// Returns the string representation of the Row object.
		/// </summary>
		/// <returns>String representation of the Row object.</returns>
		public override string ToString()
		{
			string s = Utils.GetString("Row");
			return string.Format("{0} {1}", s, this.Index);
		}

		/// <summary>
		/// Gets or sets the position of the row (top) within the grid.
		/// </summary>
		protected internal override int Position
		{
			get { return this.Area.Y; }
			set { this.Area.Y = value; }
		}

		/// <summary>
		/// Gets or sets the height of the row (in pixels) as a percentage of the total height
		/// of the C1Sizer control.
		/// </summary>
		protected internal override double SizePercent
		{
			get
			{
				// row size as percent of full height 
				return 100.0 * this.Size / this.OwnerCollection.Owner.Sizer.ClientRectangle.Height;
			}
			set
			{
				// calculate row size based on percentage
				int size = (int)( value * this.OwnerCollection.Owner.Sizer.ClientRectangle.Height / 100.0 + 0.5 );
				this.SetSize(size, false);
			}
		}

		/// <summary>
		/// Sets the height of the Row in pixels.
		/// </summary>
		/// <param name="value">Fixed size for this Row (in pixels).</param>
		/// <param name="adjust">Indicates whether to adjust the size of the band and recalculate positions of the container
		/// (true), or only set the new size (false).</param>
		protected internal override void SetSize(int value, bool adjust)
		{
			// When adjust is false, only the pixel size changes. Positions of the following bands
			// and the saved weights are left as they were.
			this.Area.Height = value;
			if (adjust)
			{
				// this adjusts position for rows following this one
				bool b = IsFixed;
				IsFixed = true;
				this.OwnerCollection.Owner.RefreshBandSizes();
				this.OwnerCollection.Owner.SaveBandSizes();
				IsFixed = b;
				this.OwnerCollection.Owner.Sizer.OnBandsChanged();
			}
		}
	}

	/// <summary>
	/// Represents a vertical band (column) in the C1Sizer control.
	/// </summary>
	public class Column : Band
	{
		internal Column(BandCollection collection) : base(collection)
		{ }

		/// <summary>
		/// Gets or sets the column width in pixels (from the PropertyGrid, you may also use percentages).
		/// </summary>
		[LocalizedDescription("C.Size", "Gets or sets the column width in pixels (from the PropertyGrid, you may also use percentages)."),
		Browsable(true),
		TypeConverter(typeof(C1.Win.C1Sizer.Design.SizeUnitConverter))]
		public override int Size
		{
			get { return this.Area.Width; }
			set { this.SetSize(value, true); }
		}

		/// <summary>
		/// Returns the string representation of the Column object.
		/// </summary>
		/// <returns>String representation of the Column object.</returns>
		public override string ToString()
		{
			string s = Utils.GetString("Column");
			return string.Format("{0} {1}", s, this.Index);
		}

		/// <summary>
		/// Gets or sets the position of the column (left) within the grid.
		/// </summary>
		protected internal override int Position
		{
			get { return this.Area.X; }
			set { this.Area.X = value; }
		}

		/// <summary>
		/// Gets or sets the width of the column (in pixels) as a percentage of the total width
		/// of the C1Sizer control.
		/// </summary>
		protected internal override double SizePercent
		{
			get
			{
				// column size as percent of full width
				return 100.0 * this.Size / this.OwnerCollection.Owner.Sizer.ClientRectangle.Width;
			}
			set
			{
				// calculate column size for percentage
				int size = (int)( value * this.OwnerCollection.Owner.Sizer.ClientRectangle.Width / 100.0 + 0.5 );
				this.SetSize(size, false);
			}
		}

		/// <summary>
		/// Sets the width of the Column in pixels.
		/// </summary>
		/// <param name="value">Fixed size for this Column (in pixels).</param>
		/// <param name="adjust">Indicates whether to adjust the size of the band and recalculate positions of the container
		/// (true), or only set the new size (false).</param>
		protected internal override void SetSize(int value, bool adjust)
		{
			// Mirrors Row.SetSize on the horizontal axis.
			this.Area.Width = value;
			if (adjust)
			{
				// this adjusts position for columns following this one
				bool b = IsFixed;
				IsFixed = true;
				this.OwnerCollection.Owner.RefreshBandSizes();
				this.OwnerCollection.Owner.SaveBandSizes();
				IsFixed = b;
				this.OwnerCollection.Owner.Sizer.OnBandsChanged();
			}
		}
	}
}
