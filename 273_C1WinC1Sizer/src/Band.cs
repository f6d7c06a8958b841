using System;
using System.ComponentModel;
using System.Drawing;

using C1.Win.Localization;

namespace C1.Win.C1Sizer
{
	#region ** Band
	/// <summary>
	/// Defines a row or column in a C1Sizer control.
	/// </summary>
	public abstract class Band
	{
		#region ** fields
		/// <summary>
		/// Must be set, since property setters and Index dereference it and its grid.
		/// </summary>
		internal BandCollection _collection;	// owning collection
		internal Rectangle _rc;					// band rectangle
		internal bool  _isFixedSize;			// linked size doesn't change when control is resized
		internal bool  _isSplitter;				// isSplitter (this band resizes when mouse is dragged)
		/// <summary>
		/// Starts at zero until a size reference is recorded for proportional resizing.
		/// </summary>
		internal int   _refSize;				// reference size, for proportional resize
		#endregion

		#region ** ctor
		/// <summary>
		/// Bands start empty, resizable and not splitters, so layout decides their first size.
		/// </summary>
		internal Band(BandCollection collection)
		{
			_collection = collection;
			_rc   = Rectangle.Empty;
			_isFixedSize = false;
			_isSplitter  = false;
			_refSize     = 0;
		}
		#endregion

		#region ** public properties
		/// <summary>
		/// Determines whether the band should keep its size constant when the control is resized.
		/// </summary>
		[C1Description(typeof(Strings), "Grid.IsFixedSize", "Determines whether the band should keep its size constant when the control is resized.")]
		[DefaultValue(false)]
		public bool IsFixedSize
		{
			get { return _isFixedSize; }
			set 
			{ 
				_isFixedSize = value;
				Grid grid = _collection._grid;
				// Repaints only at design time, so the designer shows the change; at run time the
				// flag is just stored.
				if (grid != null && grid.DesignMode)
				{
					grid._sizer.Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines whether the band acts like a splitter (can be resized with the mouse at run time).
		/// </summary>
		[C1Description(typeof(Strings), "Grid.IsSplitter", "Determines whether the band acts like a splitter (can be resized with the mouse at run time).")]
		[DefaultValue(false)]
		public bool IsSplitter
		{
			get { return _isSplitter; }
			set 
			{ 
				_isSplitter = value;
				Grid grid = _collection._grid;
				// Same design-time repaint as IsFixedSize, so the splitter marking shows at once.
				if (grid != null && grid.DesignMode)
				{
					grid._sizer.Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets the index of the band in the owner collection.
		/// </summary>
		[C1Description(typeof(Strings), "Grid.Index", "Gets the index of the band in the owner collection.")]
		[Browsable(false)]
		public int Index
		{
			// Linear search by reference, so the cost grows with the band count, and a band
			// removed from its collection reports -1.
			get { return _collection._bands.IndexOf(this); }
		}
		/// <summary>
		/// Gets the size and location of the band within the control.
		/// </summary>
		[C1Description(typeof(Strings), "Grid.Bounds", "Gets the size and location of the band within the control.")]
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return _rc; }
		}

		/// <summary>
		/// Gets or sets the band size in pixels (from the PropertyGrid, you may also use percentages).
		/// </summary>
		public abstract int Size { get; set; }	
		#endregion

		#region ** internal properties
		/// <summary>
		/// Gets or sets the x or y coordinate of the band rectangle.
		/// </summary>
		protected internal abstract int Position { get; set; }
		/// <summary>
		/// Gets or sets the size of the band rectangle as a percentage of the control client size.
		/// </summary>
		protected internal abstract double SizePercent { get; set; }
		/// <summary>
		/// Sets the size of the band rectangle.
		/// </summary>
		protected internal abstract void SetSize(int value, bool adjust);
		#endregion
	};
	#endregion

}
