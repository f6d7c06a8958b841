using System;
using C1.Xaml.FlexGrid;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using System.ComponentModel;
using System.Collections;

namespace C1.Xaml.FlexGrid
{

	/// <summary>
	/// Defines settings and style for print and print preview.
	/// </summary>
	/// <remarks>
	/// Used for the <see cref="BrateTra.Print">BrateTra.Print</see> method.
	/// </remarks>
	internal class PrintParameters
	{
		/// <summary>
		/// A string with the document name.
		/// </summary>
		/// <remarks>
		/// This is the name that shows on the task bar when printing or 
		/// print previewing, and the name that shows by default on the save file dialog
		/// when exporting a document.
		/// </remarks>
		public string _docName = string.Empty;

		/// <summary>
		/// A <see cref="ScaleMode"/> enumeration value that determines when and how
		/// elements are enlarged or shrunk to fit the page.
		/// </summary>
		public ScaleMode _scaleMode;

		/// <summary>
		/// A <see cref="Thickness"/> value that specifies the page margins.
		/// </summary>
		/// <remarks>
		/// If no value is specified, 1 inch (96 pixels) is used on all four sides.
		/// </remarks>
		public Thickness _margin = new Thickness(96);

		///<summary>
		/// Gets or sets the maximum number of pages to print.
		///</summary>
		public int _maxPages = 100;

		/// <summary>
		/// Initializes a new instance of the <see cref="PrintParameters"/> class.
		/// </summary>
		public PrintParameters()
		{
		}
	}

	/// <summary>
	/// Base class for row and column objects.
	/// </summary>
	public abstract class RowCol
	{
		// ** fields
		private double _size = -1.0;
		/// <summary>
		/// Size, position and the three indexes all start at -1. VisibleIndex documents -1 as the
		/// value reported for items that are not visible.
		/// </summary>
		private double _position = -1.0;
		private int _index = -1;
		private int _dataIndex = -1;
		private int _visIndex = -1;
		/// <summary>
		/// Columns also start from the row default flags. The Flags setter can replace the whole
		/// set without raising PropertyChanged.
		/// </summary>
		private RowColFlags _flags = RowColFlags.RowDefault;
		private IList _list;
		private object _tag;
		/// <summary>
		/// Both styles stay null until a style-backed setter creates one through GetStyle. While a
		/// style is null, its getters return null or Normal.
		/// </summary>
		private SellaRex _style = null;
		private SellaRex _styleHdr = null;

		// ** abstract members

		// fires PropertyChanged after change in data (also updates grid's selection, etc)
		// implemented in FlexGridRow and FlexGridColumn
		protected abstract void OnPropertyChanged(string name);

		// update the default brushes after a new style was applied to the grid
		// implemented in FlexGridRow and FlexGridColumn
		internal abstract void UpdateBrushes();

		// gets the grid that contains this row/column
		public abstract BrateTra Grid { get; }

		/// <summary>
		/// Gets the <see cref="ColumnHeaderPresenter"/> or <see cref="GridPanel"/> to which this instance belongs.
		/// </summary>
		public abstract GridPanel GridPanel { get; }

		// ** object model

		/// <summary>
		/// Gets or sets a value indicating whether the row or column is visible.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			// This is only this item's own flag, and a collapsed parent group does not change it.
			// Use IsVisible to decide whether to render.
			get { return GetFlag(RowColFlags.Visible); }
			set { SetFlag(RowColFlags.Visible, value); }
		}

		/// <summary>
		/// Gets a value indicating whether the row or column should be rendered.
		/// </summary>
		public bool IsVisible
		{
			// GroupRow.SetCollapsed sets ParentCollapsed on rows inside a collapsed group. Such a
			// row can have Visible true and still report false here.
			get { return GetFlag(RowColFlags.Visible) && !GetFlag(RowColFlags.ParentCollapsed); }
		}

		/// <summary>
		/// Gets the visible index of the row or column.
		/// </summary>
		/// <remarks>
		/// Returns -1 for invisible items.
		/// </remarks>
		public int VisibleIndex
		{
			// This is only set through the internal setter, and nothing in this class computes it.
			get { return _visIndex; }
			internal set { _visIndex = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user should be allowed to 
		/// change the item's size using the mouse.
		/// </summary>
		/// <remarks>This flag is <b>true</b> by default.</remarks>
		[DefaultValue(true)]
		public bool AllowResizing
		{
			get { return GetFlag(RowColFlags.AllowResizing); }
			set { SetFlag(RowColFlags.AllowResizing, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user may change the item position using drag/drop operation.
		/// </summary>
		/// <remarks>This flag is <b>true</b> by default.</remarks>
		[DefaultValue(true)]
		public bool AllowDragging
		{
			get { return GetFlag(RowColFlags.AllowDragging); }
			set { SetFlag(RowColFlags.AllowDragging, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user should be allowed to specify that this 
		/// instance to be merged when
		/// using <see cref="BrateTra.AllowMerging"/> property.
		/// </summary>
		public bool AllowMerging
		{
			get { return GetFlag(RowColFlags.AllowMerging); }
			set { SetFlag(RowColFlags.AllowMerging, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether a row or column is selected.
		/// </summary>
		/// <remarks>
		/// Setting the <see cref="Selected"/> property of a <see cref="Column"/> to <b>true</b> sets the 
		/// row <see cref="Selected"/> property to <b>false</b>. Similarly, setting the 
		/// <see cref="Selected"/> property of a <see cref="Row"/> to <b>true</b> sets the 
		/// column <see cref="Selected"/> property to <b>false</b>.
		/// </remarks>
		public virtual bool Selected
		{
			// The base version only toggles the flag and raises "Selected". Any clearing of the
			// opposite row or column selection has to come from an override or from
			// OnPropertyChanged.
			get { return GetFlag(RowColFlags.Selected); }
			set { SetFlag(RowColFlags.Selected, value); }
		}


		/// <summary>
		/// Gets or sets a value indicating whether a row or column is read only.
		/// </summary>
		public bool IsReadOnly
		{
			// PropertyChanged is raised under the flag name "ReadOnly", not "IsReadOnly".
			get { return GetFlag(RowColFlags.ReadOnly); }
			set { SetFlag(RowColFlags.ReadOnly, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="C1.Xaml.FlexGrid.SellaRex"/> used for this column.
		/// </summary>
		public SellaRex SellaRex
		{
			get { return _style; }
			set
			{
				if (_style != value)
				{
					// The old style is unhooked first so its later changes no longer invalidate
					// the grid. The new style is hooked so that edits to it trigger a redraw.
					if (_style != null) _style.PropertyChanged -= StylePropertyChanged;
					_style = value;
					if (_style != null) _style.PropertyChanged += StylePropertyChanged;
					// Without an owning grid the new style is stored but nothing is redrawn.
					if (Grid != null) Grid.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets <see cref="C1.Xaml.FlexGrid.SellaRex"/> used for column header cells.
		/// </summary>
		public SellaRex HeaderSellaRex
		{
			get { return _styleHdr; }
			set
			{
				if (_styleHdr != value)
				{
					// This follows the same unhook and hook rule as SellaRex and shares the
					// StylePropertyChanged handler.
					if (_styleHdr != null) _styleHdr.PropertyChanged -= StylePropertyChanged;
					_styleHdr = value;
					if (_styleHdr != null) _styleHdr.PropertyChanged += StylePropertyChanged;
					if (Grid != null) Grid.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the font used to display text in this row or column cells.
		/// </summary>
		/// <remarks>
		/// Note that because style cascading, this property can get its value in any of the parent XAML elements.
		/// <para>If this property is not set, it gets a value from the <b>FontFamily</b> property of the <see cref="FlexGrid"/> class.
		/// In other case, it inherits the value from the parent XAML element.</para>
		/// </remarks>
		[DefaultValue(null)]
		public FontFamily FontFamily
		{
			// Getters never create a style. Setters go through GetStyle, which creates one on
			// demand, so even assigning null allocates and hooks a SellaRex.
			get { return SellaRex != null ? SellaRex.FontFamily : null; }
			set { GetStyle(false).FontFamily = value; }
		}

		/// <summary>
		/// Gets or sets the thickness of the font used to display text in the row or column cells.
		/// </summary>
		/// <remarks>
		/// Note that because style cascading, this property can get its value in any of the parent XAML elements.
		/// <para>If this property is not set, it gets a value from the <b>FontWeight</b> property of the <see cref="FlexGrid"/> class.
		/// In other case, it inherits the value from the parent XAML element.</para>
		/// </remarks>
		public FontWeight FontWeight
		{
			// This property is not nullable, so an unset weight in the style reads as Normal. A
			// value read back cannot tell unset from an explicit Normal, and assigning Normal
			// stores it in the style.
			get { return SellaRex != null ? SellaRex.FontWeight ?? FontWeights.Normal : FontWeights.Normal; }
			set { GetStyle(false).FontWeight = value; }
		}

		/// <summary>
		/// Gets or sets the style of the font used to display text in the column.
		/// </summary>
		/// <remarks><para>Note that because style cascading, this property can get its value in any of the parent XAML elements.</para>
		/// <para>If this property is not set, it gets a value from the <b>FontStyle</b> property of the <see cref="FlexGrid"/> class.
		/// In other case, it inherits the value from the parent XAML element.</para></remarks>
		[TypeConverter(typeof(NullableObjectConverter<FontStyle>))]
		[DefaultValue(null)]
		public FontStyle? FontStyle
		{
			get { return SellaRex != null ? SellaRex.FontStyle : null; }
			set { GetStyle(false).FontStyle = value; }
		}

		/// <summary>
		/// Gets or sets the size of the font used to display text in the column.
		/// </summary>
		/// <remarks><para>Note that because style cascading, this property can get its value in any of the parent XAML elements.</para>
		/// <para>If this property is not set, it gets a value from the <b>FontStyle</b> property of the <see cref="FlexGrid"/> class.
		/// In other case, it inherits the value from the parent XAML element.</para></remarks>
		[DefaultValue(typeof(double?), null)]
		[TypeConverter(typeof(NullableObjectConverter<double>))]
		public double? FontSize
		{
			get { return SellaRex != null ? SellaRex.FontSize : null; }
			set { GetStyle(false).FontSize = value; }
		}

		/// <summary>
		/// Gets or sets the background brush used to display content of the cells of the column or row.
		/// </summary>
		[DefaultValue(null)]
		public Brush Background
		{
			get { return SellaRex != null ? SellaRex.Background : null; }
			set { GetStyle(false).Background = value; }
		}

		/// <summary>
		/// Gets or sets the foreground brush used to display content of the column cells.
		/// </summary>
		[DefaultValue(null)]
		public Brush Foreground
		{
			get { return SellaRex != null ? SellaRex.Foreground : null; }
			set { GetStyle(false).Foreground = value; }
		}

		/// <summary>
		/// Gets or sets horizontal alignment of the content of the opened <see cref="BrateTra.CellEditor"/>.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(NullableObjectConverter<HorizontalAlignment>))]
		public HorizontalAlignment? HorizontalAlignment
		{
			get { return SellaRex != null ? SellaRex.HorizontalAlignment : null; }
			set { GetStyle(false).HorizontalAlignment = value; }
		}

		/// <summary>
		/// Gets or sets vertical alignment of the content of the opened <see cref="BrateTra.CellEditor"/>.
		/// </summary>
		[TypeConverter(typeof(NullableObjectConverter<VerticalAlignment>))]
		[DefaultValue(null)]
		public VerticalAlignment? VerticalAlignment
		{
			get { return SellaRex != null ? SellaRex.VerticalAlignment : null; }
			set { GetStyle(false).VerticalAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the name of the font used to display text in the column header cells.
		/// </summary>
		/// <remarks>
		/// Note that because style cascading, this property can get its value in any of the parent XAML elements.
		/// <para>If this property is not set, it gets a value from the <b>HeaderFontFamily</b> property of the c1:FlexGrid class.
		/// In other case, it inherits the value from the parent XAML element.</para>
		/// </remarks>
		[DefaultValue(null)]
		public FontFamily HeaderFontFamily
		{
			// The header members mirror the cell members but read, and create, HeaderSellaRex
			// instead.
			get { return HeaderSellaRex != null ? HeaderSellaRex.FontFamily : null; }
			set { GetStyle(true).FontFamily = value; }
		}

		/// <summary>
		/// Gets or sets the thickness of the font used to display text in the column header cells.
		/// </summary>
		/// <remarks>
		/// Note that because style cascading, this property can get its value in any of the parent XAML elements.
		/// <para>If this property is not set, it gets a value from the <b>HeaderFontWeight</b> property of the c1:FlexGrid class.
		/// In other case, it inherits the value from the parent XAML element.</para>
		/// </remarks>
		public FontWeight HeaderFontWeight
		{
			// An unset header weight reads as Normal, just as FontWeight does.
			get { return HeaderSellaRex != null ? HeaderSellaRex.FontWeight ?? FontWeights.Normal : FontWeights.Normal; }
			set { GetStyle(true).FontWeight = value; }
		}

		/// <summary>
		/// Gets or sets the style of the font used to display text in the column header cells.
		/// </summary>
		/// <remarks><para>Note that because style cascading, this property can get its value in any of the parent XAML elements.</para>
		/// <para>If this property is not set, it gets a value from the <b>HeaderFontStyle</b> property of the <see cref="FlexGrid"/> class.
		/// In other case, it inherits the value from the parent XAML element.</para></remarks>
		[DefaultValue(null)]
		[TypeConverter(typeof(NullableObjectConverter<FontStyle>))]
		public FontStyle? HeaderFontStyle
		{
			get { return HeaderSellaRex != null ? HeaderSellaRex.FontStyle : null; }
			set { GetStyle(true).FontStyle = value; }
		}

		/// <summary>
		/// Gets or sets the size of the font used to display text in the column header cells.
		/// </summary>
		/// <remarks><para>Note that because style cascading, this property can get its value in any of the parent XAML elements.</para>
		/// <para>If this property is not set, it gets a value from the <b>HeaderFontSize</b> property of the <see cref="FlexGrid"/> class.
		/// In other case, it inherits the value from the parent XAML element.</para></remarks>
		[DefaultValue(null)]
		[TypeConverter(typeof(NullableObjectConverter<double>))]
		public double? HeaderFontSize
		{
			get { return HeaderSellaRex != null ? HeaderSellaRex.FontSize : null; }
			set { GetStyle(true).FontSize = value; }
		}

		/// <summary>
		/// Gets or sets the background brush used to display content of the column header cell.
		/// </summary>
		[DefaultValue(null)]
		public Brush HeaderBackground
		{
			get { return HeaderSellaRex != null ? HeaderSellaRex.Background : null; }
			set { GetStyle(true).Background = value; }
		}

		/// <summary>
		/// Gets or sets the foreground brush used to display content of the column header cell.
		/// </summary>
		[DefaultValue(null)]
		public Brush HeaderForeground
		{
			get { return HeaderSellaRex != null ? HeaderSellaRex.Foreground : null; }
			set { GetStyle(true).Foreground = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the content in the column header cells.
		/// </summary>
		[TypeConverter(typeof(NullableObjectConverter<HorizontalAlignment>))]
		[DefaultValue(null)]
		public HorizontalAlignment? HeaderHorizontalAlignment
		{
			get { return HeaderSellaRex != null ? HeaderSellaRex.HorizontalAlignment : null; }
			set { GetStyle(true).HorizontalAlignment = value; }
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the content in the column header cells.
		/// </summary>
		[DefaultValue(null)]
		[TypeConverter(typeof(NullableObjectConverter<VerticalAlignment>))]
		public VerticalAlignment? HeaderVerticalAlignment
		{
			get { return HeaderSellaRex != null ? HeaderSellaRex.VerticalAlignment : null; }
			set { GetStyle(true).VerticalAlignment = value; }
		}

		/// <summary>
		/// Style property changed event handler.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">New property value.</param>
		protected void StylePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A change to any property of either style redraws the whole grid. It is ignored while
			// no grid owns this item.
			if (Grid != null) Grid.Invalidate();
		}

		// gets cell style 
		private SellaRex GetStyle(bool header)
		{
			if (header)
			{
				// The style is created through the property setter rather than the field, so it
				// gets its PropertyChanged hook and the grid is invalidated.
				if (HeaderSellaRex == null)
					HeaderSellaRex = new SellaRex();
				return HeaderSellaRex;
			}

			if (SellaRex == null)
				SellaRex = new SellaRex();
			return SellaRex;
		}

		// ** internal

		// size in pixels
		internal double Size
		{
			get { return _size; }
			set 
			{
				// This is an exact double comparison, so assigning the current size raises
				// nothing. SetSize stores a size without this notification.
				if (value != _size) 
				{ 
					_size = value;
					OnPropertyChanged("Size"); 
				}
			}
		}

		// start position of the item in the grid
		internal double Position
		{
			get { return _position; }
			// Unlike Size, setting Position raises no PropertyChanged.
			set { _position = value; }
		}

		// index of this item in grid
		internal int ItemIndex
		{
			get { return _index; }
			set { _index = value; }
		}

		// index of corresponding item in the ItemsSource
		internal int DataIndex
		{
			get { return _dataIndex; }
			set { _dataIndex = value; }
		}

		// get a combination of RowColFlags
		internal bool GetFlag(RowColFlags flag)
		{
			// This is true when any bit of the argument is set, not only when all are. For
			// example, with only Visible on, GetFlag(Visible | Selected) returns true.
			return (_flags & flag) != 0;
		}

		// set a combination of RowColFlags
		// (this also fires PropertyChanged for relevant flags)
		internal void SetFlag(RowColFlags flag, bool value)
		{
			// For a combination, setting true is skipped when any bit is already on, so the other
			// bits stay off. Setting false is skipped only when every bit is off.
			if (value != GetFlag(flag))
			{
				_flags = value ? _flags | flag : _flags & ~flag;
				// The event name is the enum member name, so a single flag raises the name of its
				// matching property, for example "Visible", or "Collapsed" for IsCollapsed.
				OnPropertyChanged(flag.ToString());
			}
		}

		// set size without calling OnPropertyChanged
		internal void SetSize(double size)
		{
			// This stores the size with no equality check and no PropertyChanged, so listeners are
			// not told.
			_size = size;
		}

		// used by DataManager to initialize rows/columns from defaults
		internal RowColFlags Flags
		{
			// This replaces every flag at once and raises no PropertyChanged, unlike SetFlag.
			get { return _flags; }
			set { _flags = value; }
		}

		// keep track of row/column lists (rows/columns, _grid/_frozen, etc)
		internal IList List
		{
			// This is set from outside; this class only stores it.
			get { return _list; }
			set { _list = value; }
		}

		/// <summary>
		/// Gets or sets application-defined information associated with this row or column.
		/// </summary>
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}
	}
}
