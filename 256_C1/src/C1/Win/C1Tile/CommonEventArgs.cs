using System;
using System.Windows.Forms;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Provides data for the <see cref="C1TileControl.CompareGroups"/> event.
	/// </summary>
	public class CompareGroupsEventArgs : EventArgs
	{
		/// <summary>
		/// Group1 and Group2 have internal setters, so only the control fills them; handlers read
		/// them and write Result.
		/// </summary>
		private Group _group1;
		private Group _group2;
		/// <summary>
		/// Result starts at 0, so a handler that never sets it reports the two groups as equal.
		/// </summary>
		private int _result;

		/// <summary>
		/// Initializes a new instance of the <see cref="CompareGroupsEventArgs"/> class.
		/// </summary>
		public CompareGroupsEventArgs()
		{
		}

		/// <summary>
		/// Gets the first group being compared.
		/// </summary>
		public Group Group1
		{
			get { return _group1; }
			internal set { _group1 = value; }
		}

		/// <summary>
		/// Gets the second group being compared.
		/// </summary>
		public Group Group2
		{
			get { return _group2; }
			internal set { _group2 = value; }
		}

		/// <summary>
		/// Gets or sets the result of the comparison: -1, 0, or +1 for less-than,
		/// equal, and greater-than, respectively.
		/// </summary>
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TileControl.CompareTiles"/> event.
	/// </summary>
	public class CompareTilesEventArgs : EventArgs
	{
		/// <summary>
		/// Tile1 and Tile2 have internal setters, so only the control fills them; handlers read
		/// them and write Result.
		/// </summary>
		private Tile _tile1;
		private Tile _tile2;
		/// <summary>
		/// Result starts at 0, so a handler that never sets it reports the two tiles as equal.
		/// </summary>
		private int _result;

		/// <summary>
		/// Initializes a new instance of the <see cref="CompareTilesEventArgs"/> class.
		/// </summary>
		public CompareTilesEventArgs()
		{
		}

		/// <summary>
		/// Gets the first tile being compared.
		/// </summary>
		public Tile Tile1
		{
			get { return _tile1; }
			internal set { _tile1 = value; }
		}

		/// <summary>
		/// Gets the second tile being compared.
		/// </summary>
		public Tile Tile2
		{
			get { return _tile2; }
			internal set { _tile2 = value; }
		}

		/// <summary>
		/// Gets or sets the result of the comparison: -1, 0, or +1 for less-than,
		/// equal, and greater-than, respectively.
		/// </summary>
		public int Result
		{
			get { return _result; }
			set { _result = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TileControl.FilterItem"/> event.
	/// </summary>
	public class FilterItemEventArgs : EventArgs
	{
		private object _item;
		/// <summary>
		/// Skip starts false, so an item is kept unless a handler sets it to true.
		/// </summary>
		private bool _skip;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterItemEventArgs"/> class.
		/// </summary>
		public FilterItemEventArgs()
		{
		}

		/// <summary>
		/// Gets the binding item being filtered.
		/// </summary>
		public object Item
		{
			get { return _item; }
			internal set { _item = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item should not be added to the list.
		/// </summary>
		public bool Skip
		{
			get { return _skip; }
			set { _skip = value; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TileControl.FormatValue"/> event.
	/// </summary>
	public class FormatValueEventArgs : EventArgs
	{
		/// <summary>
		/// The mapping is fixed at construction. TileProperty and DestinationType both read through
		/// it, so a null mapping makes them throw NullReferenceException.
		/// </summary>
		private readonly PropertyMapping _mapping;
		private object _item;
		/// <summary>
		/// Value starts null until a handler assigns a replacement.
		/// </summary>
		private object _value;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormatValueEventArgs"/> class.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		public FormatValueEventArgs(PropertyMapping mapping)
		{
			_mapping = mapping;
		}

		/// <summary>
		/// Gets the <see cref="PropertyMapping"/>.
		/// </summary>
		public PropertyMapping Mapping
		{
			get { return _mapping; }
		}

		/// <summary>
		/// Gets a value indicating which property this mapping affects.
		/// </summary>
		public TileProperty TileProperty
		{
			get { return _mapping.TileProperty; }
		}

		/// <summary>
		/// Gets a <see cref="System.Type">Type</see> that represents the target value.
		/// </summary>
		public Type DestinationType
		{
			get {
				// This maps each tile property to the type a handler's Value should have. For
				// example, Text1 through Text9 give string, and LeftCell gives int.
				switch (_mapping.TileProperty) {
					case TileProperty.Group:
						return typeof(string);
					case TileProperty.Template:
						return typeof(Template);
					case TileProperty.Tag:
						return typeof(object);
					case TileProperty.ShowSlides:
					case TileProperty.Visible:
						return typeof(bool);
					case TileProperty.HorizontalSize:
					case TileProperty.VerticalSize:
					case TileProperty.LeftCell:
					case TileProperty.TopCell:
						return typeof(int);
					case TileProperty.Text:
					case TileProperty.ToolTipText:
						return typeof(string);
					case TileProperty.BackColor:
					case TileProperty.ForeColor:
						return typeof(System.Drawing.Color);
					case TileProperty.Image:
						return typeof(System.Drawing.Image);
					case TileProperty.ImageKey:
						return typeof(string);
					case TileProperty.ImageIndex:
						return typeof(int);
					case TileProperty.Symbol:
						return typeof(TileSymbol);
					case TileProperty.IntValue:
						return typeof(int);
					case TileProperty.BackColor1:
					case TileProperty.BackColor2:
					case TileProperty.BackColor3:
					case TileProperty.BackColor4:
					case TileProperty.BackColor5:
					case TileProperty.ForeColor1:
					case TileProperty.ForeColor2:
					case TileProperty.ForeColor3:
					case TileProperty.ForeColor4:
					case TileProperty.ForeColor5:
						return typeof(System.Drawing.Color);
					case TileProperty.Image1:
					case TileProperty.Image2:
					case TileProperty.Image3:
					case TileProperty.Image4:
					case TileProperty.Image5:
						return typeof(System.Drawing.Image);
					case TileProperty.IntValue1:
					case TileProperty.IntValue2:
					case TileProperty.IntValue3:
					case TileProperty.IntValue4:
					case TileProperty.IntValue5:
						return typeof(int);
					case TileProperty.Text1:
					case TileProperty.Text2:
					case TileProperty.Text3:
					case TileProperty.Text4:
					case TileProperty.Text5:
					case TileProperty.Text6:
					case TileProperty.Text7:
					case TileProperty.Text8:
					case TileProperty.Text9:
						return typeof(string);
					// Any TileProperty member not listed above falls back to object, so a new
					// member added to the enum gets no specific type unless it is added here.
					default:
						return typeof(object);
				}
			}
		}

		/// <summary>
		/// Gets the binding item whose value is being mapped.
		/// </summary>
		public object Item
		{
			get { return _item; }
			internal set { _item = value; }
		}

		/// <summary>
		/// Gets or sets the value to use instead of the actual value.
		/// </summary>
		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}
	}

	/// <summary>
	/// Provides information for the <see cref="C1TileControl.TemplatePaint"/> event.
	/// </summary>
	public class TemplatePaintEventArgs : PaintEventArgs
	{
		/// <summary>
		/// Both fields are readonly and set only by the constructors.
		/// </summary>
		private readonly Tile _tile;
		private readonly Slide _slide;

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplatePaintEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics object to paint on.</param>
		/// <param name="clipRect">Rectangle to clip the drawing to.</param>
		/// <param name="tile">The tile with the template buing painted.</param>
		public TemplatePaintEventArgs(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, Tile tile) : base(graphics, clipRect)
		{
			// Slide stays null when this overload is used.
			_tile = tile;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplatePaintEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">Graphics object to paint on.</param>
		/// <param name="clipRect">Rectangle to clip the drawing to.</param>
		/// <param name="tile">The tile with the template buing painted.</param>
		/// <param name="slide">The slide from where the template was taken.</param>
		public TemplatePaintEventArgs(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, Tile tile, Slide slide) : base(graphics, clipRect)
		{
			_tile = tile;
			_slide = slide;
		}

		/// <summary>
		/// Gets the tile being painted.
		/// </summary>
		public Tile Tile
		{
			get { return _tile; }
		}

		/// <summary>
		/// Gets the slide being painted.
		/// </summary>
		public Slide Slide
		{
			get { return _slide; }
		}
	}

	/// <summary>
	/// Provides data for tile events.
	/// </summary>
	public class TileEventArgs : EventArgs
	{
		/// <summary>
		/// The tile is fixed at construction; handlers cannot replace it.
		/// </summary>
		private readonly Tile _tile;

		/// <summary>
		/// Initializes a new instance of the <see cref="TileEventArgs"/> class.
		/// </summary>
		/// <param name="tile">The tile being acted upon.</param>
		public TileEventArgs(Tile tile)
		{
			_tile = tile;
		}

		/// <summary>
		/// Gets the tile.
		/// </summary>
		public Tile Tile
		{
			get { return _tile; }
		}
	}
}
