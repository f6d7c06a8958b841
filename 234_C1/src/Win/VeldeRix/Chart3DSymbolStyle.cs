namespace C1.Win.VeldeRix
{
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Resources;
	using System.Drawing.Drawing2D;
	using System.ComponentModel.Design.Serialization;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using C1.Util.Localization;

	/// <summary>
	/// Styles in 3D charting.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DSymbolStyle : Notifier
    {
        /// <summary>
        /// Default symbol size is 5 pixels. Per the Color summary, Color.Empty plots no symbols, so
        /// a new style draws nothing until a color is set.
        /// </summary>
        private int mSize = 5;		// symbol size
        private Color mColor = Color.Empty; // symbol color
		private SymbolShapeEnum mShape;		// symbol shape
        internal bool shapeAssigned;

		// outline features
		private Color mOutlineColor = Color.Empty;
		private int  mOutlineWidth = 1;

		#region ** object model

		/// <summary>
		/// Leaves the defaults: size 5, empty color, outline width 1.
		/// </summary>
		internal Chart3DSymbolStyle()
		{
		}

        /// <summary>
        /// Sets only size, color and shape. This does not set shapeAssigned, so the shape counts as
        /// not explicitly assigned.
        /// </summary>
        internal Chart3DSymbolStyle(int Size, Color Color, SymbolShapeEnum Shape)
        {
            this.mSize = Size;
            this.mColor = Color;
            this.mShape = Shape;
        }

		#endregion

        #region ** properties

        /// <summary>
		/// Size of style symbols to be plotted in pixels.
		/// </summary>
		[
		LocalizedDescription("Gets or sets the size of a data point symbol"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		[XmlAttribute()]
		public int Size
		{
			get
			{
				return this.mSize;
			}
			set
			{
				this.mSize = value;
				this.NotifyChanges();
			}
		}
        /// <summary>
        /// Color of style symbols to be plotted in pixels. Use Color.Empty to plot no symbols.
        /// </summary>
        [
        LocalizedDescription("Gets or sets the color of a data point symbol"),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        [XmlAttribute()]
        public Color Color
        {
            get
            {
                return this.mColor;
            }
            set
            {
                this.mColor = value;
                this.NotifyChanges();
            }
        }
		/// <summary>
		/// Shape of the symbols to be plotted.
        /// </summary>
        [XmlAttribute()]
		[LocalizedDescription("Gets or sets the shape of a data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public SymbolShapeEnum Shape
		{
			get
			{
				return this.mShape;
			}
			set
			{
			    // This is set on every assignment, even when the value is unchanged, so it records
			    // an explicit assignment. Only a real change raises NotifyChanges.
			    this.shapeAssigned = true;
				if (mShape != value)
				{
					this.mShape = value;
					this.NotifyChanges();
				}
			}
		}

		public override string ToString()
		{
			// Produces text such as "Box, Color [Red], 5 pixel(s)", depending on the enum and
			// color names.
			return mShape.ToString() + ", " + mColor.ToString() + ", " + mSize.ToString() + " pixel(s)";
		}

		/// <summary>
		/// Color with which to outline the symbol.
		/// </summary>
		[XmlAttribute()]
		[LocalizedDescription("Gets or sets the outline color of the data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color OutlineColor
		{
			get
			{
				return mOutlineColor;
			}
			set
			{
				mOutlineColor = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Width of outline with which to draw the symbols.
		/// </summary>
		[XmlAttribute()]
		[LocalizedDescription("Gets or sets the outline width of the data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(1)]
		public int OutlineWidth
		{
			get
			{
				return mOutlineWidth;
			}
			set
			{
				// Negative widths are clamped to 0, so the stored width is never negative.
				if(value < 0)
					value = 0;
				mOutlineWidth = value;
				NotifyChanges();
			}
		}

        #endregion
	}
}
