/*
 * Describes a tooltip's border width, horizontal and vertical padding, background, text and border
 * colours, and font, each kept in the BaseStyle property bag under its property name. Unlike the
 * radial menu item styles, the starting values are assigned through the setters in the constructor
 * rather than supplied by an OnGetUninitializedProperty override. Font gets no starting value
 * here. Most properties have designer ShouldSerialize and Reset methods that test the value with
 * IsDefaultProperty.
 */
namespace C1.Win.CalviNix.Styles.RadialMenu
{
    using System.ComponentModel;
    using System.Drawing;
    using C1.Win.CalviNix.Localization;
    using C1.Win.C1Themes;

    /// <summary>
    /// An object that contains the items used to customize the appearance of the tooltip element.
    /// </summary>
    public class TooltipStyle : BaseStyle
    {
#pragma warning disable 1591
        public TooltipStyle() : this(null)
        {
        }

        /// <summary>
        /// Sets a one-unit border, a padding of 4 on each axis and the system Info colours.
        /// BorderColor takes InfoText like ForeColor, so the border and the text start in the same
        /// colour.
        /// </summary>
        internal TooltipStyle(BaseThemeProvider provider) : base(provider)
        {
            this.BorderWidth = 1;
            this.PaddingVertical = 4;
            this.PaddingHorizontal = 4;

            this.BackColor = SystemColors.Info;
            this.ForeColor = SystemColors.InfoText;
            this.BorderColor = SystemColors.InfoText;
        }

        #region properties

        [C1Description("Style.BorderWidth", "The width of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int BorderWidth
        {
            get { return (int)GetProperty("BorderWidth"); }
            set { SetProperty(value, "BorderWidth"); }
        }
        /// <summary>
        /// Returns true only when IsDefaultProperty reports a non-default width; ResetBorderWidth
        /// clears the key through ResetProperty.
        /// </summary>
        protected bool ShouldSerializeBorderWidth()
        {
            return !this.IsDefaultProperty("BorderWidth");
        }
        protected void ResetBorderWidth()
        {
            this.ResetProperty("BorderWidth");
        }

        /// <summary>
        /// Kept separate from PaddingVertical so the two axes can differ; both start at 4 from the
        /// constructor.
        /// </summary>
        [C1Description("Style.PaddingHorizontal", "The thickness of the horizontal padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int PaddingHorizontal
        {
            get { return (int)GetProperty("PaddingHorizontal"); }
            set { SetProperty(value, "PaddingHorizontal"); }
        }
        protected bool ShouldSerializePaddingHorizontal()
        {
            return !this.IsDefaultProperty("PaddingHorizontal");
        }
        protected void ResetPaddingHorizontal()
        {
            this.ResetProperty("PaddingHorizontal");
        }

        [C1Description("Style.PaddingVertical", "The thickness of the vertical padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int PaddingVertical
        {
            get { return (int)GetProperty("PaddingVertical"); }
            set { SetProperty(value, "PaddingVertical"); }
        }
        protected bool ShouldSerializePaddingVertical()
        {
            return !this.IsDefaultProperty("PaddingVertical");
        }
        protected void ResetPaddingVertical()
        {
            this.ResetProperty("PaddingVertical");
        }
        /// <summary>
        /// Starts as SystemColors.Info. ShouldSerializeBackColor and ResetBackColor use the same
        /// key string, which must match the one in the accessor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.BackColor", "The System.Drawing.Color used to paint the background.")]
        public Color BackColor
        {
            get { return (Color)GetProperty("BackColor"); }
            set { SetProperty(value, "BackColor"); }
        }
        protected bool ShouldSerializeBackColor()
        {
            return !this.IsDefaultProperty("BackColor");
        }
        protected void ResetBackColor()
        {
            this.ResetProperty("BackColor");
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Style.ForeColor", "The System.Drawing.Color used to write the text.")]
        public Color ForeColor
        {
            get { return (Color)GetProperty("ForeColor"); }
            set { SetProperty(value, "ForeColor"); }
        }
        protected bool ShouldSerializeForeColor()
        {
            return !this.IsDefaultProperty("ForeColor");
        }
        protected void ResetForeColor()
        {
            this.ResetProperty("ForeColor");
        }
        /// <summary>
        /// Starts as InfoText from the constructor, the same colour as ForeColor.
        /// </summary>
        [C1Description("Style.BorderColor", "The System.Drawing.Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// No starting font is assigned in the constructor, so a read made before any set gets
        /// whatever BaseStyle returns for "Font".
        /// </summary>
        [C1Description("Style.Font", "The text font of the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get { return (Font)GetProperty("Font"); }
            set { SetProperty(value, "Font"); }
        }
        protected bool ShouldSerializeFont()
        {
            return !this.IsDefaultProperty("Font");
        }
        protected void ResetFont()
        {
            this.ResetProperty("Font");
        }
        #endregion
#pragma warning restore 1591
    }
}
