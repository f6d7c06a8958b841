using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
    /// <summary>
    /// Represents the style for Today caption element of Title.
    /// </summary>
    public class TodayCaptionStyle : BaseStyle, IFontStyle
    {
        #region Properties

        /// <summary>
        /// Gets or sets text font of TodayCaption element.
        /// </summary>
        [C1Description("TodayCaptionStyle.Font", "Gets or sets text font of TodayCaption element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            // This font is read as stored; unlike DayStyle, no bold variant is derived.
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }

        /// <exclude />
        public bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        /// <exclude />
        public void ResetFont()
        {
            // Reset uses the system default font, which is also the value treated as default when
            // deciding whether to serialize.
            ResetProperty("Font", SystemFonts.DefaultFont);
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> used to paint the text of
        /// TodayCaption element.
        /// </summary>
        [C1Description("TodayCaptionStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of TodayCaption element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }

        internal bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        internal void ResetForeColor()
        {
            // Reset uses black, the same default fore color as the day and arrow styles.
            ResetProperty("ForeColor", Color.Black);
        }
        #endregion Properties
    }
}
