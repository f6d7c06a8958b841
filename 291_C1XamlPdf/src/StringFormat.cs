using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;

namespace C1.Xaml.Pdf
{
	/// <summary>
	/// Holds text string format information, including text alignment 
	/// and formatting information such as vertical text, text flow direction, 
	/// trim text, etc.
	/// </summary>
	/// <remarks>
	/// StringFormat.Alignment controls the horizontal alignment of the string 
	/// formatted text and StringFormat.LineAlignment controls the vertical 
	/// alignment of the formatted text.
	/// <para>
	/// LineSpacing controls the spacing between lines.
	/// FormatFlags controls text orientation, horizontal, horizontal
	/// RTL, vertical, vertical RTL.
	/// </para>
	/// <para>
	/// Trimming sets the trim mode for the text.
	/// </para>
	/// </remarks>
	public class StringFormat
	{
		/// <summary>
		/// Initializes a new instance of StringFormat.
		/// </summary>
		public StringFormat()
        {
            // Only the parameterless constructor sets NoClip; the TextBlock constructor leaves
            // FormatFlags at zero.
            FormatFlags = StringFormatFlags.NoClip;
		}

        /// <summary>
        /// Initializes a new instance of StringFormat.
        /// </summary>
        public StringFormat(TextBlock tb)
        {
            this.Alignment = tb.HorizontalAlignment;
            this.LineAlignment = tb.VerticalAlignment;
            // LineHeight is 0 by default in XAML, which GetLineSpacing treats as "use the font
            // height".
            this.LineSpacing = tb.LineHeight;
        }

        /// <summary>
        /// Returns the default StringFormat object.
        /// </summary>
        /// <remarks>The returned object is a single shared instance.</remarks>
        public static StringFormat GenericDefault
        {
            // Shared by every caller, so changing its properties changes the default for all later
            // users.
            get { return _default; }
        }

        private static StringFormat _default = new StringFormat();
		/// <summary>
		/// Specifies string alignment horizontally.
		/// </summary>
		public HorizontalAlignment Alignment { get; set; }

		/// <summary>
		/// Specifies string alignment vertically.
		/// </summary>
		public VerticalAlignment LineAlignment { get; set; }

		/// <summary>
		/// Specifies the flags.
		/// </summary>
		/// <remarks>
		/// <para>
		/// StringFormatFlags.DirectionVertical controls the flow direction relative 
		/// to the on-page horizontal. Set to horizontal by default.
		/// If chosen, DirectionRightToLeft determines whether the text is 
		/// drawn from left-to-right or from right-to-left, relative to the 
		/// on-page horizontal. 
		/// These flags may be logically combined to determine the string flow direction.
		/// </para>
		/// </remarks>
		public StringFormatFlags FormatFlags { get; set; }

		/// <summary>
		/// Gets or sets the distance between lines of text.
		/// </summary>
		/// <remarks>
		/// If the value is positive, it defines the absolute line height.
		/// If the value is negative, it defines the fractional line height.
		/// </remarks>
		public double LineSpacing { get; set; }

        /// <summary>
        /// Gets or sets the angle of string rotation.
        /// </summary>
        /// <para>
        /// The specified angle of rotation greater than 360 degrees are accepted. 
        /// </para>
        public double Angle { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="StringTrimming"/> object for this StringFormat object.
        /// </summary>
        public StringTrimming Trimming { get; set; }
        #region internal

        /// <summary>
        /// Zero means the natural height, a negative value is a multiple of it, and a positive
        /// value is an absolute height; for example, -1.5 with a height of 10 gives 15.
        /// </summary>
        internal double GetLineSpacing(double height)
        {
            if (LineSpacing == 0) 
                return height;

            if (LineSpacing < 0) 
                return -height * LineSpacing;
            
            return LineSpacing;
        }

        /// <summary>
        /// An explicit non-zero Angle overrides the direction flags; otherwise vertical maps to 90,
        /// right-to-left to 180, and both together to -90.
        /// </summary>
        internal double GetAngle()
        {
            if (this.Angle != 0)
                return Angle;
        
            bool vert = (FormatFlags & StringFormatFlags.DirectionVertical) != 0;
		    bool rtol = (FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0;

		    if (!vert && !rtol) 
                return 0;
            if (!vert &  rtol) 
                return 180;
            if ( vert && !rtol) 
                return 90;
            return -90; //  vert) && RtoL
        }
        #endregion
    }
}
