/*
 * Describes how one plotted line is drawn: its thickness, color and dash pattern. Each setter
 * reports changes through NotifyChanges, which comes from Notifier. CreatePen turns these settings
 * into a GDI+ Pen. isDefault and ResetToDefault share one definition of the default state:
 * thickness 0, Color.Black and a solid pattern.
 */
namespace C1.Win.VeldeRix
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Globalization;
	using System.Xml.Serialization;
	using System.Drawing.Drawing2D;
	using C1.Util.Localization;

	/// <summary>
	/// Styles in 3D charting.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLineStyle : Notifier
    {
		private float  mThickness;		// line thickness
		private Color  mColor = Color.Black; // line color
		private LinePatternEnum  mPattern;	// line pattern of data line

		#region ** object model

		internal Chart3DLineStyle()
		{
		}

        internal Chart3DLineStyle(float Thickness, Color Color, LinePatternEnum Pattern)
        {
            this.mThickness = Thickness;
            this.mColor = Color;
            this.mPattern = Pattern;
        }

		#endregion
        #region ** properties
        /// <summary>
        /// Thickness in pixels of the line to be plotted.
        /// </summary>
        [
        LocalizedDescription("Gets or sets the thickness of a plotted line"),
        RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute()]
        public float Thickness
        {
            get
            {
                return this.mThickness;
            }
            set
            {
                // Values outside 0 to 1000 are ignored without an error, and setting the current
                // value raises no notification. For example, setting 1500 keeps the old thickness.
                if ((mThickness != value) && ((value >= 0) && (value <= 1000)))
                {
                    this.mThickness = value;
                    this.NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Color of the line to be plotted.
        /// </summary>
        [
        LocalizedDescription("Gets or sets the color of a plotted line"),
        RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute()]
        public Color Color
        {
            get
            {
                return this.mColor;
            }
            set
            {
                // Notifies even when the new color equals the old one; Pattern below behaves the
                // same way.
                this.mColor = value;
                this.NotifyChanges();
            }
        }
        /// <summary>
        /// Pattern of the line to be plotted.
        /// </summary>
        [XmlAttribute()]
        [LocalizedDescription("Gets or sets the pattern of a plotted line")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public LinePatternEnum Pattern
        {
            get
            {
                return this.mPattern;
            }
            set
            {
                this.mPattern = value;
                this.NotifyChanges();
            }
        }
        #endregion
		public override string ToString()
		{
			// The thickness is formatted with the current culture, so the decimal separator
			// follows the user's locale.
			return mColor.ToString() + ", " + mThickness.ToString(CultureInfo.CurrentCulture) + " pixel(s), " + mPattern.ToString();
		}

        /// <summary>
        /// Line Pen used in plotting style defined by this object.
        /// </summary>
        internal Pen CreatePen()
        {
            // The cast maps each LinePatternEnum value onto DashStyle by its number. Every call
            // creates a new Pen, which is IDisposable, so the caller should dispose it.
            return new Pen(mColor, mThickness) { DashStyle = (DashStyle)this.mPattern };
        }

        internal bool isDefault
        {
            get
            {
                // Color.Equals also compares whether a color is a named color, so
                // Color.FromArgb(255, 0, 0, 0) is not treated as equal to Color.Black here.
                if ((mThickness == 0) && (this.Color.Equals(Color.Black)))
                {
                    if (mPattern == LinePatternEnum.Solid)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Restores the same state that isDefault checks for, but it does not call NotifyChanges,
        /// so listeners are not told about the reset.
        /// </summary>
        internal void ResetToDefault()
        {
            mThickness = 0;
            mColor = Color.Black;
            mPattern = LinePatternEnum.Solid;
        }
    }
}
