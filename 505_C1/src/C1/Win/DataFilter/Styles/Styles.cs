using System.Drawing;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using System.ComponentModel;

namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Extends the base <see cref="BaseC1FrameworkStyle"/> providing for child item styles.
	/// </summary>
	public abstract class BaseSubItemStyle : BaseC1FrameworkStyle
	{
        /// <summary>
        /// Base for the per-state styles (hot, pressed, expanded). The colors set here must match
        /// the values the Reset methods restore. Otherwise a freshly built style and a reset one
        /// would differ in what counts as default.
        /// </summary>
        internal BaseSubItemStyle()
        {
            this.ForeColor = Color.Black;
            this.BackColor = Color.Empty;
            this.BorderColor = Color.Black;
        }

        /// <summary>
        /// Copies into the existing BackBrushProvider instead of replacing it. This relies on the
        /// provider already existing when the method is called.
        /// </summary>
        internal void CopyBackBrushProvider(BackgroundBrushProvider copyprovider)
        {
            BackBrushProvider.Copy(copyprovider);
        }

		#region Styling

		#region ForeColor

		[C1Description("Style.ForeColor", "Gets or sets the Color used to draw the text.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get
			{
				return (Color)GetProperty("ForeColor");
			}
			set
			{
				SetProperty(value, "ForeColor");
			}
		}

		/// <summary>
		/// The Windows Forms designer finds ShouldSerializeX and ResetX by name, so these methods
		/// must keep the exact property name. A property is written to designer code only when it
		/// differs from its default.
		/// </summary>
		protected bool ShouldSerializeForeColor()
		{
			return !IsDefaultProperty("ForeColor");
		}

		protected void ResetForeColor()
		{
            // Black matches the constructor default, so a reset leaves the property reporting as
            // default again.
            ResetProperty("ForeColor", Color.Black);
		}

		#endregion

		#region BackColor

		[C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackColor
		{
			get
			{
				// A brush provider, when present, overrides the stored BackColor, so the getter
				// reports the provider's color and not the property value.
				if (BackBrushProvider != null) 
					return BackBrushProvider.BackColor;

				return (Color)GetProperty("BackColor");
			}

			set
			{
                // The provider is cleared before the value is stored. Otherwise the getter would
                // keep returning the provider's color, and the assigned color would never show.
                BackBrushProvider = null;
                    
				SetProperty(value, "BackColor");
			}
		}

		protected bool ShouldSerializeBackColor()
		{
			return !IsDefaultProperty("BackColor");
		}

		protected void ResetBackColor()
		{
            // Color.Empty matches the constructor default. An empty BackColor is a distinct value
            // from any real color.
            ResetProperty("BackColor", Color.Empty);
		}

		#endregion

		#region BorderColor

		[C1Description("Style.BorderColor", "Gets or sets the Color used to draw the border around the element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get
			{
				return (Color)GetProperty("BorderColor");
			}
			set
			{
				SetProperty(value, "BorderColor");
			}
		}

		protected bool ShouldSerializeBorderColor()
		{
			return !IsDefaultProperty("BorderColor");
		}

		protected void ResetBorderColorr()
		{
            ResetProperty("BorderColor", Color.Black);
		}

		#endregion

		#endregion
	}

    /// <summary>
    /// Extends the base <see cref="BasePropStyle"/> providing for styles with foreground.
    /// </summary>
    public abstract class BaseTextElementStyle : BasePropStyle
    {
        /// <summary>
        /// Only ForeColor is given a value here. Font stays at its unset value, which ResetFont
        /// restores as null.
        /// </summary>
        internal BaseTextElementStyle()
        {
            this.ForeColor = Color.Black;
        }

        #region Styling

        #region Font

        [C1Description("Style.Font", "Gets or sets text font of element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get
            {
                return (Font)GetProperty("Font");
            }
            set
            {
                SetProperty(value, "Font");
            }
        }

        protected bool ShouldSerializeFont()
        {
            return !IsDefaultProperty("Font");
        }

        protected void ResetFont()
        {
            // Null is the default Font, so the getter can return null when no font has been
            // assigned.
            ResetProperty("Font", null);
        }

        #endregion

        #region ForeColor

        [C1Description("Style.ForeColor", "Gets or sets the Color used to draw the text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
        {
            get
            {
                return (Color)GetProperty("ForeColor");
            }
            set
            {
                SetProperty(value, "ForeColor");
            }
        }

        protected bool ShouldSerializeForeColor()
        {
            return !IsDefaultProperty("ForeColor");
        }

        protected void ResetForeColor()
        {
            ResetProperty("ForeColor", Color.Black);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Extends the base <see cref="BaseC1FrameworkStyle"/> providing for styles suitable for scroll bars.
    /// </summary>
    public abstract class BaseScrollStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The property infos are passed through to the base. The null first argument is forwarded
        /// as shown, and its meaning is decided by the base class.
        /// </summary>
        internal BaseScrollStyle(params StyledPropertyInfo[] a)
            : base(null, a)
        {
            BackColor = Color.Empty;
            BorderColor = Color.Black;
        }

        /// <summary>
        /// Copies into the existing BackBrushProvider instead of replacing it. This relies on the
        /// provider already existing when the method is called.
        /// </summary>
        internal void CopyBackBrushProvider(BackgroundBrushProvider copyprovider)
        {
            BackBrushProvider.Copy(copyprovider);
        }

        #region Styling

        #region BackColor

        [C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A brush provider, when present, overrides the stored BackColor, so the getter
                // reports the provider's color and not the property value.
                if (BackBrushProvider != null)
                    return BackBrushProvider.BackColor;

                return (Color)GetProperty("BackColor");
            }

            set
            {
                // The provider is cleared first so that the stored value becomes the one the
                // getter returns. Assigning BackColor therefore always discards any copied brush.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }

        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }

        protected void ResetBackColor()
        {
            ResetProperty("BackColor", Color.Empty);
        }

        #endregion

        #region BorderColor

        [C1Description("Style.BorderColor", "Gets or sets the Color used to draw the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BorderColor
        {
            get
            {
                return (Color)GetProperty("BorderColor");
            }
            set
            {
                SetProperty(value, "BorderColor");
            }
        }

        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }

        protected void ResetBorderColorr()
        {
            ResetProperty("BorderColor", Color.Black);
        }

        #endregion

        #endregion
    }

	#region DataFilterRangeSliderStyle

	public class DataFilterRangeSliderStyle : BaseC1FrameworkStyle
	{
        /// <summary>
        /// Thumb is created here because its getter casts the stored value and ShouldSerializeThumb
        /// dereferences it. Without this, both would fail on a style built without it.
        /// </summary>
        internal DataFilterRangeSliderStyle()
        {
            Thumb = new DataFilterButtonStyle();
            BarColor = Color.Black;
        }


        #region Options
        [C1Description("DataFilterRangeSliderStyle.BarColor", "The color of the bar.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BarColor
        {
            get { return (Color)GetProperty("BarColor"); }
            set { SetProperty(value, "BarColor"); }
        }

        protected bool ShouldSerializeBarColor()
        {
            return !IsDefaultProperty("BarColor");
        }

        protected void ResetBarColor()
        {
            ResetProperty("BarColor", Color.Black);
        }

        /// <summary>
        /// Content visibility makes the designer serialize the thumb's own properties rather than
        /// replace the object. The internal setter keeps the instance owned by this style.
        /// </summary>
        [C1Description("DataFilterRangeSliderStyle.Thumb", "The style that contains display attributes that define the appearance of the range slider thumb.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonStyle Thumb
        {
            get
            {
                return (DataFilterButtonStyle)GetProperty("Thumb");
            }

            internal set
            {
                SetProperty(value, "Thumb");
            }
        }

        protected bool ShouldSerializeThumb()
        {
            // A nested style is serialized when any of its own properties differs from its
            // default, not when the reference changes.
            return !Thumb.IsDefault;
        }

        protected void ResetThumb()
        {
            // Resets the existing thumb in place. Designer-held references to the same instance
            // stay valid.
            Thumb.Reset();
        }
        #endregion
	}
	#endregion

    #region DataFilterButtonStyle

    public class DataFilterButtonStyle : BaseTextElementStyle
    {
        /// <summary>
        /// Hot and Pressed are separate instances, so changing one state never changes the other.
        /// </summary>
        internal DataFilterButtonStyle()
        {
            Hot = new DataFilterButtonHotStyle();
            Pressed = new DataFilterButtonPressedStyle();
        }

        /// <summary>
        /// Defines a display attributes for hot button state.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonHotStyle Hot
        {
            get { return (DataFilterButtonHotStyle)GetProperty("Hot"); }
            internal set { SetProperty(value, "Hot"); }
        }

        /// <summary>
        /// A nested state style is written only when its contents differ from their defaults.
        /// </summary>
        protected bool ShouldSerializeHot() { return !Hot.IsDefault; }
        protected void ResetHot() { Hot.Reset(); }

        /// <summary>
        /// Defines a display attributes for button in pressed state.
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterButtonPressedStyle Pressed
        {
            get { return (DataFilterButtonPressedStyle)GetProperty("Pressed"); }
            internal set { SetProperty(value, "Pressed"); }
        }

        protected bool ShouldSerializePressed() { return !Pressed.IsDefault; }
        protected void ResetPressed() { Pressed.Reset(); }
    }

    /// <summary>
    /// Contains display attributes that define hot button appearance.
    /// </summary>
    public class DataFilterButtonHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define pressed button appearance.
    /// </summary>
    public class DataFilterButtonPressedStyle : BaseSubItemStyle
    {
    }
    #endregion

    #region DataFilterCaptionStyle

    /// <summary>
	/// Contains display attributes that define caption appearance.
	/// </summary>
	public class DataFilterCaptionStyle : BaseTextElementStyle
	{
        /// <summary>
        /// Hot, Pressed and Expanded share a type but must be distinct objects. If one instance
        /// were shared, editing one state would silently change all three.
        /// </summary>
        internal DataFilterCaptionStyle()
		{
            // These values must agree with the matching Reset methods, which restore false, Left
            // and Center.
            WordWrap = false;
            HorizontalAlignment = Alignment.Near;
            VerticalAlignment = Alignment.Center;
            Glyph = new DataFilterCaptionGlyphStyle();
            FilterClearGlyph = new DataFilterClearGlyphStyle();
            Hot = new DataFilterCaptionStateStyle();
            Pressed = new DataFilterCaptionStateStyle();
            Expanded = new DataFilterCaptionStateStyle();
        }

        #region DataFilterCaptionStyle Properties
        /// <summary>
        /// Defines display attributes for the element that represents the caption when hot (cursor over the caption).
        /// </summary>
        [C1Description("Style.Hot", "The style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCaptionStateStyle Hot
        {
            get { return (DataFilterCaptionStateStyle)GetProperty("Hot"); }
            internal set { SetProperty(value, "Hot"); }
        }

        /// <summary>
        /// Reset on these child styles clears the child's properties in place instead of assigning
        /// a new object. The setters are internal, so the owner keeps the instance it created.
        /// </summary>
        protected bool ShouldSerializeHot() { return !Hot.IsDefault; }
        protected void ResetHot() { Hot.Reset(); }

        /// <summary>
        /// Defines display attributes for the element that represents the caption when pressed.
        /// </summary>
        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of pressed element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCaptionStateStyle Pressed
        {
            get { return (DataFilterCaptionStateStyle)GetProperty("Pressed"); }
            internal set { SetProperty(value, "Pressed"); }

        }

        protected bool ShouldSerializePressed() { return !Pressed.IsDefault; }
        protected void ResetPressed() { Pressed.Reset(); }

        /// <summary>
        /// Defines display attributes for the element that represents the caption when expanded (filter is visible).
        /// </summary>
        [C1Description("Style.Pressed", "The style containing display attributes that determine the general appearance of expanded filter.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCaptionStateStyle Expanded
        {
            // Expanded is a caption state style here. It is a different type from the glyph's
            // Expanded style further down.
            get { return (DataFilterCaptionStateStyle)GetProperty("Expanded"); }
            internal set { SetProperty(value, "Expanded"); }

        }

        protected bool ShouldSerializeExpanded() { return !Expanded.IsDefault; }
        protected void ResetExpanded() { Expanded.Reset(); }

        /// <summary>
        /// Defines display attributes for the glyph that is located near the caption.
        /// </summary>
        [C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCaptionGlyphStyle Glyph
        {
            get { return (DataFilterCaptionGlyphStyle)GetProperty("Glyph"); }
            internal set { SetProperty(value, "Glyph"); }
        }

        /// <summary>
        /// Glyph and FilterClearGlyph are created in the constructor. These calls assume they are
        /// never null.
        /// </summary>
        protected bool ShouldSerializeGlyph() { return !Glyph.IsDefault; }
        protected void ResetGlyph() { Glyph.Reset(); }

        /// <summary>
        /// Defines display attributes for the glyph of clear filter button.
        /// </summary>
        [C1Description("Style.FilterClearGlyph", "Gets style containing display attributes that determine the general appearance of the clear filter button glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterClearGlyphStyle FilterClearGlyph
        {
            get { return (DataFilterClearGlyphStyle)GetProperty("FilterClearGlyph"); }
            internal set { SetProperty(value, "FilterClearGlyph"); }
        }

        protected bool ShouldSerializeFilterClearGlyph() { return !FilterClearGlyph.IsDefault; }
        protected void ResetFilterClearGlyph() { FilterClearGlyph.Reset(); }

        /// <summary>
        /// Gets or sets horizontal text alignment within caption.
        /// </summary>
        [C1Description("Style.HorizontalAlignment", "The horizontal text alignment.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Alignment HorizontalAlignment
        {
            get
            {
                return (Alignment)GetProperty("HorizontalAlignment");
            }
            set
            {
                SetProperty(value, "HorizontalAlignment");
            }
        }

        protected bool ShouldSerializeHorizontalAlignment()
        {
            return !IsDefaultProperty("HorizontalAlignment");
        }

        protected void ResetHorizontalAlignment()
        {
            // Left is the constructor default, so a reset caption reports this property as
            // default.
            ResetProperty("HorizontalAlignment", Alignment.Near);
        }

        /// <summary>
        /// Gets or sets vertical text alignment within caption.
        /// </summary>
        [C1Description("Style.VerticalAlignment", "The vertical text alignment.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Alignment VerticalAlignment
        {
            get
            {
                return (Alignment)GetProperty("VerticalAlignment");
            }
            set
            {
                SetProperty(value, "VerticalAlignment");
            }
        }

        protected bool ShouldSerializeVerticalAlignment()
        {
            return !IsDefaultProperty("VerticalAlignment");
        }

        protected void ResetVerticalAlignment()
        {
            // Center is the constructor default for vertical alignment, while horizontal alignment
            // defaults to Left.
            ResetProperty("VerticalAlignment", Alignment.Center);
        }

        /// <summary>
        /// Gets or sets the value that determines if the text wraps at the end of the text box
        /// or continues in a single line that scrolls as text is entered.
        /// </summary>
        [C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool WordWrap
        {
            get
            {
                return (bool)GetProperty("WordWrap");
            }
            set
            {
                SetProperty(value, "WordWrap");
            }
        }

        protected bool ShouldSerializeWordWrap()
        {
            return !IsDefaultProperty("WordWrap");
        }

        protected void ResetWordWrap()
        {
            // False matches the constructor, so captions stay on one line unless wrapping is
            // turned on.
            ResetProperty("WordWrap", false);
        }
        #endregion
    }

    /// <summary>
    /// Contains display attributes that define caption appearance for specified state.
    /// </summary>
    public class DataFilterCaptionStateStyle : BaseSubItemStyle
    {
    }
    #endregion
    #region DataFilterCaptionGlyphStyle
    /// <summary>
    /// Provides display attributes that define caption glyph appearance.
    /// </summary>
    public class DataFilterCaptionGlyphStyle : BaseC1FrameworkStyle
	{
        /// <summary>
        /// Thickness.Empty and GlyphSize.Small are the defaults that the matching Reset methods
        /// restore. Changing one without the other makes a new style look non-default to the
        /// designer.
        /// </summary>
        internal DataFilterCaptionGlyphStyle()
		{
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            GlyphSize = GlyphSize.Small;
            // CaptionGlyphType.Default is the glyph type restored by ResetGlyphType.
            GlyphType = CaptionGlyphType.Default;
            // Expanded and Collapsed get their own child styles, each of which creates its own hot
            // and pressed states.
            Expanded = new DataFilterExpandedGlyphStyle();
            Collapsed = new DataFilterCollapsedGlyphStyle();
        }

        #region DataFilterCaptionGlyphStyle Properties
        /// <summary>
        /// Gets or sets the type of the glyph that is displayed inside caption.
        /// </summary>
        [C1Description("Style.CaptionGlyphType", "The type of the caption glyph.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CaptionGlyphType GlyphType
        {
            get
            {
                return (CaptionGlyphType)GetProperty("GlyphType");
            }
            set
            {
                SetProperty(value, "GlyphType");
            }
        }

        protected bool ShouldSerializeGlyphType()
        {
            return !IsDefaultProperty("GlyphType");
        }

        protected void ResetGlyphType()
        {
            ResetProperty("GlyphType", CaptionGlyphType.Default);
        }

        /// <summary>
        /// Gets or sets a glyph size.
        /// </summary>
        [C1Description("Style.GlyphSize", "The size of the glyph.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public GlyphSize GlyphSize
        {
            get { return (GlyphSize)GetProperty("GlyphSize"); }
            set { SetProperty(value, "GlyphSize"); }
        }

        protected bool ShouldSerializeGlyphSize()
        {
            return !IsDefaultProperty("GlyphSize");
        }

        protected void ResetGlyphSize()
        {
            ResetProperty("GlyphSize", GlyphSize.Small);
        }

        /// <summary>
        /// Gets or sets the Padding of the element (between edges of the content area and the element).
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get
            {
                return (Thickness)GetProperty("Padding");
            }
            set
            {
                SetProperty(value, "Padding");
            }
        }

        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        protected void ResetPadding()
        {
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the Margins that define the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get
            {
                return (Thickness)GetProperty("Margins");
            }
            set
            {
                SetProperty(value, "Margins");
            }
        }

        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        protected void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>
        /// Defines display attributes of expanded glyph.
        /// </summary>
        [C1Description("Style.Expanded", "Gets style containing display attributes that determine the general appearance of the glyph on the screen in expanded state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterExpandedGlyphStyle Expanded
        {
            get { return (DataFilterExpandedGlyphStyle)GetProperty("Expanded"); }
            internal set { SetProperty(value, "Expanded"); }
        }

        /// <summary>
        /// Serialized only when the expanded glyph style, including its hot and pressed states,
        /// differs from its defaults.
        /// </summary>
        protected bool ShouldSerializeExpanded() { return !Expanded.IsDefault; }
        protected void ResetExpanded() { Expanded.Reset(); }

        /// <summary>
        /// Defines display attributes of collapsed glyph.
        /// </summary>
        [C1Description("Style.Expanded", "Gets style containing display attributes that determine the general appearance of the glyph on the screen in collapsed state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCollapsedGlyphStyle Collapsed
        {
            get { return (DataFilterCollapsedGlyphStyle)GetProperty("Collapsed"); }
            internal set { SetProperty(value, "Collapsed"); }
        }

        protected bool ShouldSerializeCollapsed() { return !Collapsed.IsDefault; }
        protected void ResetCollapsed() { Collapsed.Reset(); }
        #endregion
    }

    /// <summary>
    /// Provides display attributes that define expanded glyph appearance.
    /// </summary>
    public class DataFilterExpandedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Fills in the inherited Hot and Pressed with this glyph's own state types. Each instance
        /// owns separate state objects.
        /// </summary>
        internal DataFilterExpandedGlyphStyle()
        {
            Hot = new DataFilterExpandedGlyphHotStyle();
            Pressed = new DataFilterExpandedGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Contains display attributes that define expanded glyph appearance
    /// for hot state.
    /// </summary>
    public class DataFilterExpandedGlyphHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define expanded glyph appearance
    /// for pressed state.
    /// </summary>
    public class DataFilterExpandedGlyphPressedStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Provides display attributes that define collapsed glyph appearance.
    /// </summary>
    public class DataFilterCollapsedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Fills in the inherited Hot and Pressed with the collapsed glyph's own state types.
        /// </summary>
        internal DataFilterCollapsedGlyphStyle()
        {
            Hot = new DataFilterCollapsedGlyphHotStyle();
            Pressed = new DataFilterCollapsedGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Contains display attributes that define collapsed glyph appearance
    /// for hot state.
    /// </summary>
    public class DataFilterCollapsedGlyphHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define collapsed glyph appearance
    /// for pressed state.
    /// </summary>
    public class DataFilterCollapsedGlyphPressedStyle : BaseSubItemStyle
    {
    }
    #endregion

    #region DataFilterClearGlyphStyle
    /// <summary>
    /// Provides display attributes that define clear glyph appearance.
    /// </summary>
    public class DataFilterClearGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Fills in the inherited Hot and Pressed with the clear glyph's own state types.
        /// </summary>
        internal DataFilterClearGlyphStyle()
        {
            Hot = new DataFilterClearGlyphHotStyle();
            Pressed = new DataFilterClearGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Contains display attributes that define clear glyph appearance
    /// for hot state.
    /// </summary>
    public class DataFilterClearGlyphHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define clear glyph appearance
    /// for pressed state.
    /// </summary>
    public class DataFilterClearGlyphPressedStyle : BaseSubItemStyle
    {
    }
    #endregion

    #region DataFilterCheckBoxStyle

    /// <summary>
    /// Provides display attributes that define check box items appearance.
    /// </summary>
    public class DataFilterCheckBoxStyle : BaseTextElementStyle
    {
        /// <summary>
        /// Glyph is created here because ShouldSerializeGlyph and ResetGlyph dereference it without
        /// a null check.
        /// </summary>
        internal DataFilterCheckBoxStyle()
        {
            Glyph = new DataFilterCheckBoxGlyphStyle();
        }

        #region DataFilterCheckBoxItem Properties

        /// <summary>
        /// Defines display attributes of the item glyph.
        /// </summary>
        [C1Description("Style.Glyph", "Gets style containing display attributes that determine the general appearance of the glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCheckBoxGlyphStyle Glyph
        {
            get { return (DataFilterCheckBoxGlyphStyle)GetProperty("Glyph"); }
            internal set { SetProperty(value, "Glyph"); }
        }

        protected bool ShouldSerializeGlyph() { return !Glyph.IsDefault; }
        protected void ResetGlyph() { Glyph.Reset(); }
        #endregion
    }

    /// <summary>
    /// Provides display attributes that define check item glyph.
    /// </summary>
    public class DataFilterCheckBoxGlyphStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// The defaults here must match ResetPadding, ResetMargins and ResetGlyphSize. Checked,
        /// Unchecked and Indeterminate each get their own style object.
        /// </summary>
        internal DataFilterCheckBoxGlyphStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            GlyphSize = GlyphSize.Small;
            Checked = new DataFilterCheckedGlyphStyle();
            Unchecked = new DataFilterUncheckedGlyphStyle();
            Indeterminate = new DataFilterIndeterminateGlyphStyle();
        }

        #region DataFilterCheckBoxGlyphStyle Properties
        /// <summary>
        /// Gets or sets a glyph size.
        /// </summary>
        [C1Description("Style.GlyphSize", "The size of the glyph.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public GlyphSize GlyphSize
        {
            get { return (GlyphSize)GetProperty("GlyphSize"); }
            set { SetProperty(value, "GlyphSize"); }
        }

        protected bool ShouldSerializeGlyphSize()
        {
            return !IsDefaultProperty("GlyphSize");
        }

        protected void ResetGlyphSize()
        {
            ResetProperty("GlyphSize", GlyphSize.Small);
        }

        /// <summary>
        /// Gets or sets the Padding of the element (between edges of the content area and the element).
        /// </summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get
            {
                return (Thickness)GetProperty("Padding");
            }
            // Padding can be set only from inside the assembly, yet it remains visible to designer
            // serialization and can be reset to Thickness.Empty.
            internal set
            {
                SetProperty(value, "Padding");
            }
        }

        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        protected void ResetPadding()
        {
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the Margins that define the margins around the element.
        /// </summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get
            {
                return (Thickness)GetProperty("Margins");
            }
            // Margins can be set only from inside the assembly, yet it remains visible to designer
            // serialization and can be reset to Thickness.Empty.
            internal set
            {
                SetProperty(value, "Margins");
            }
        }

        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        protected void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>
        /// Defines display attributes of checked glyph.
        /// </summary>
        [C1Description("DataFilterCheckBoxGlyphStyle.Checked", "Gets style containing display attributes that determine the general appearance of check box on the screen in checked state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterCheckedGlyphStyle Checked
        {
            get { return (DataFilterCheckedGlyphStyle)GetProperty("Checked"); }
            internal set { SetProperty(value, "Checked"); }
        }

        /// <summary>
        /// Each check state is judged separately, so only the states that were changed are written
        /// out.
        /// </summary>
        protected bool ShouldSerializeChecked() { return !Checked.IsDefault; }
        protected void ResetChecked() { Checked.Reset(); }


        /// <summary>
        /// Defines display attributes of unchecked glyph.
        /// </summary>
        [C1Description("DataFilterCheckBoxGlyphStyle.Unchecked", "Gets style containing display attributes that determine the general appearance of check box on the screen in unchecked state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterUncheckedGlyphStyle Unchecked
        {
            get { return (DataFilterUncheckedGlyphStyle)GetProperty("Unchecked"); }
            internal set { SetProperty(value, "Unchecked"); }
        }

        protected bool ShouldSerializeUnchecked() { return !Unchecked.IsDefault; }
        protected void ResetUnchecked() { Unchecked.Reset(); }


        /// <summary>
        /// Defines display attributes of indeterminate glyph.
        /// </summary>
        [C1Description("DataFilterCheckBoxGlyphStyle.Indeterminate", "Gets style containing display attributes that determine the general appearance of check box on the screen in Indeterminate state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterIndeterminateGlyphStyle Indeterminate
        {
            get { return (DataFilterIndeterminateGlyphStyle)GetProperty("Indeterminate"); }
            internal set { SetProperty(value, "Indeterminate"); }
        }

        protected bool ShouldSerializeIndeterminate() { return !Indeterminate.IsDefault; }
        protected void ResetIndeterminate() { Indeterminate.Reset(); }
        #endregion
    }

    /// <summary>
    /// Provides display attributes that define checked check box glyph appearance.
    /// </summary>
    public class DataFilterCheckedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Fills in the inherited Hot and Pressed with the checked glyph's own state types.
        /// </summary>
        internal DataFilterCheckedGlyphStyle()
        {
            Hot = new DataFilterCheckedGlyphHotStyle();
            Pressed = new DataFilterCheckedGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Contains display attributes that define checked glyph appearance
    /// for hot state.
    /// </summary>
    public class DataFilterCheckedGlyphHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define checked glyph appearance
    /// for pressed state.
    /// </summary>
    public class DataFilterCheckedGlyphPressedStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Provides display attributes that define unchecked check box glyph appearance.
    /// </summary>
    public class DataFilterUncheckedGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Fills in the inherited Hot and Pressed with the unchecked glyph's own state types.
        /// </summary>
        internal DataFilterUncheckedGlyphStyle()
        {
            Hot = new DataFilterUncheckedGlyphHotStyle();
            Pressed = new DataFilterUncheckedGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Contains display attributes that define unchecked glyph appearance
    /// for hot state.
    /// </summary>
    public class DataFilterUncheckedGlyphHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define unchecked glyph appearance
    /// for pressed state.
    /// </summary>
    public class DataFilterUncheckedGlyphPressedStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Provides display attributes that define indeterminate check box glyph appearance.
    /// </summary>
    public class DataFilterIndeterminateGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Fills in the inherited Hot and Pressed with the indeterminate glyph's own state types.
        /// </summary>
        internal DataFilterIndeterminateGlyphStyle()
        {
            Hot = new DataFilterIndeterminateGlyphHotStyle();
            Pressed = new DataFilterIndeterminateGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Contains display attributes that define indeterminate glyph appearance
    /// for hot state.
    /// </summary>
    public class DataFilterIndeterminateGlyphHotStyle : BaseSubItemStyle
    {
    }

    /// <summary>
    /// Contains display attributes that define indeterminate glyph appearance
    /// for pressed state.
    /// </summary>
    public class DataFilterIndeterminateGlyphPressedStyle : BaseSubItemStyle
    {
    }
    #endregion

    #region DataFilterCommonStyle

    /// <summary>
    /// Describes default styles and options appearance for <see cref="DataFilter"/> control.
    /// </summary>
    public class DataFilterCommonStyle : BasePropStyle
    {
        /// <summary>
        /// This is the only constructor here that is public. Every other style is built internally
        /// by its owning style.
        /// </summary>
        public DataFilterCommonStyle()
        {}
    }
    #endregion
}
