using System;
using System.Drawing;

namespace C1.Win.C1Tile {
	/// <summary>
	/// Provides data for the <see cref="TileControl.FormatTile"/> event.
	/// </summary>
	public class FormatValueEventArgs : EventArgs {
		
		/// <summary>
		/// The mapping is fixed at construction and has no setter. Mapping, TileProperty and
		/// DestinationType all read it.
		/// </summary>
		private PropertyMapping _mapping = null;
		private object _item = null;
		private object _value = null;

		/// <summary>
		/// Creates a new instance of the <see cref="FormatValueEventArgs"/> class. 
		/// </summary>
		/// <param name="mapping">A <see cref="PropertyMapping"/> object associated with the current formatting operation. </param>
		public FormatValueEventArgs ( PropertyMapping mapping ) {
			// A null mapping is accepted here, but TileProperty and DestinationType then throw
			// NullReferenceException on first access.
			_mapping = mapping;
		}

		/// <summary>
		/// Gets the PropertyMapping instance that triggered current Formatting operation.
		/// </summary>
		public PropertyMapping Mapping {
			get { return _mapping; }
		}

		/// <summary>
		/// Gets the <see cref="TileProperty"/> being currently formatted.
		/// </summary>
		public TileProperty TileProperty {
			// Shortcut to the mapping's property. It throws if the mapping is null.
			get { return _mapping.TileProperty; }
		}

		/// <summary>
		/// Gets the type that should be used as a destination type.
		/// </summary>
		/// <remarks>
		/// Use <see cref="TileProperty"/> to know exactly which property is currently being formatted. This could be more informative than simply <c>DestinationType</c> value.
		/// </remarks>
		public Type DestinationType {
			get {
				// Each TileProperty maps to the CLR type the tile property expects. For example,
				// IntValue3 gives int and Text7 gives string.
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
						return typeof(Color);
					case TileProperty.Image:
						return typeof(Image);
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
						return typeof(Color);
					case TileProperty.Image1:
					case TileProperty.Image2:
					case TileProperty.Image3:
					case TileProperty.Image4:
					case TileProperty.Image5:
						return typeof(Image);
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
				}
				// Any TileProperty value not listed above, including one added to the enum later,
				// falls back to object. A new property needs its own case to report a narrower
				// type.
				return typeof(object);
			}
		}

		/// <summary>
		/// Gets the current data item being formatted.
		/// </summary>
		/// <remarks>
		/// Use <see cref="DestinationType"/> to determine appropriate type before you can cast.
		/// </remarks>
		public object Item {
			get { return _item; }
			internal set { _item = value; }
		}

		/// <summary>
		/// Gets or sets the original data value to be formatted.
		/// </summary>
		/// <remarks>
		/// It is advisable to check against zero length string when implementing custom conversion.
		/// </remarks>
		public object Value {
			// The handler may replace this with a converted value. It starts as null until
			// assigned.
			get { return _value; }
			set { _value = value; }
		}
	}
}
