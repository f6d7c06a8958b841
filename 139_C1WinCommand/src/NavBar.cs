using C1.Win;
using C1.Win.Command;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// A converter that hides type names when properties that are classes are displayed in a properties window.
	/// </summary>
	internal class C1GenericExpandableConverter : ExpandableObjectConverter
    {
		/// <summary>
		/// This method overrides <see cref="ExpandableObjectConverter.CanConvertFrom"/>.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="Type"/> that represents the type you want to convert from.</param>
		/// <returns>False for strings; otherwise the result of the base converter.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are refused so the property grid shows the value as read-only text and does
			// not let the user type a value to parse.
			if (sourceType == typeof(string))
			{
				return false;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// This method overrides <see cref="ExpandableObjectConverter.ConvertTo"/>.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">A <see cref="CultureInfo"/>.</param>
		/// <param name="value">A <see cref="System.Object"/> containing the value to convert.</param>
		/// <param name="destinationType">The <see cref="Type"/> to convert the <paramref name="value"/> parameter to.</param>
		/// <returns>If the conversion is successful, the return value is value. Otherwise, the return value is String.Empty.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A non-null value is shown as its bare type name in parentheses, e.g.
			// "C1.Win.Command.NavBarGripStyle" becomes "(NavBarGripStyle)".
			if (destinationType == typeof(string) && value != null)
			{
				string s = value.GetType().ToString();
				int i = s.LastIndexOf('.');
				// A type name with no dot is used whole.
				if (i != -1) s = s.Substring(i + 1);
				return '(' + s + ')';
			}
			else
			{
				// A null value or a non-string target goes to the base converter.
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}

	/// <summary>
	/// Represents the style properties for buttons within <see cref="C1NavBar"/> control.
	/// </summary>
	public class NavBarButtonStyle : NavBarBaseStyle
	{
		/// <summary>
		/// Selects which button state the renderer supplies fallback colours for, so one class
		/// serves several kinds of button.
		/// </summary>
		NavBarBaseStyle.ButtonState _state;

		/// <summary>
		/// Color.Empty means "not set": the getters then return the renderer's colour for the
		/// current theme and state.
		/// </summary>
		Color _background = Color.Empty;
        Color _foreColor = Color.Empty;
		Color _backgroundGradientEnd = Color.Empty;
		Color _innerBorder = Color.Empty;
		Color _outerBorder = Color.Empty;

		internal NavBarButtonStyle(C1NavBar owner, NavBarBaseStyle.ButtonState state) : base(owner)
		{
			_state = state;
		}

		#region public properties

		/// <summary>
		/// Represents foreground color of button.
		/// </summary>
		[C1Category("Appearance"), C1Description("NavBarButtonStyle.ForeColor", "Represents foreground color of button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color ForeColor
        {
            get
            {
                // A colour set explicitly wins; otherwise the theme colour is returned, so the
                // getter may return a colour that was never stored.
                if (ShouldSerializeForeColor())
                    return _foreColor;
                else
                    return Renderer.GetButtonForeColor(Owner, _state);
            }
            set
            {
                _foreColor = value;
                RaiseStyleChanged();
            }
        }
		internal bool ShouldSerializeForeColor()
		{
			return ShouldSerialize(_foreColor);
		}
		internal void ResetForeColor()
		{
			// Storing Color.Empty turns the theme fallback back on rather than painting with an
			// empty colour.
			ForeColor = Color.Empty;
		}

		/// <summary>
		/// Represents background color or 1st background gradient color of button.
		/// </summary>
		[C1Category("Appearance"), C1Description("NavBarButtonStyle.Background", "Represents background color or 1st background gradient color of button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color Background
		{
			get
			{
				if (ShouldSerializeBackground())
					return _background;
				else
					return Renderer.GetButtonBackgroundColor(Owner, _state);
			}
			set
			{
				_background = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeBackground()
		{
			return ShouldSerialize(_background);
		}
		internal void ResetBackground()
		{
			Background = Color.Empty;
		}

		/// <summary>
		/// Represents 2nd background gradient color of button.
		/// </summary>
		[C1Category("Appearance"), C1Description("NavBarButtonStyle.BackgroundGradientEnd", "Represents 2nd background gradient color of button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color BackgroundGradientEnd
		{
			get
			{
				if (ShouldSerializeBackgroundGradientEnd())
					return _backgroundGradientEnd;
				else
					return Renderer.GetButtonBackgroundGradientEnd(Owner, _state);
			}
			set
			{
				_backgroundGradientEnd = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeBackgroundGradientEnd()
		{
			return ShouldSerialize(_backgroundGradientEnd);
		}
		internal void ResetBackgroundGradientEnd()
		{
			BackgroundGradientEnd = Color.Empty;
		}

		/// <summary>
		/// Represents the inner border's color of button.
		/// </summary>
		[C1Category("Appearance"), C1Description("NavBarButtonStyle.InnerBorder", "Represents the inner border's color of button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color InnerBorder
		{
			get
			{
				if (ShouldSerializeInnerBorder())
					return _innerBorder;
				else
					return Renderer.GetButtonInnerBorderColor(Owner, _state);
			}
			set
			{
				_innerBorder = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeInnerBorder()
		{
			return ShouldSerialize(_innerBorder);
		}
		internal void ResetInnerBorder()
		{
			InnerBorder = Color.Empty;
		}

		/// <summary>
		/// Represents the outer border's color of button.
		/// </summary>
		[C1Category("Appearance"), C1Description("NavBarButtonStyle.OuterBorder", "Represents the outer border's color of button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Color OuterBorder
		{
			get
			{
				if (ShouldSerializeOuterBorder())
					return _outerBorder;
				else
					return Renderer.GetButtonOuterBorderColor(Owner, _state);
			}
			set
			{
				_outerBorder = value;
				RaiseStyleChanged();
			}
		}
		internal bool ShouldSerializeOuterBorder()
		{
			return ShouldSerialize(_outerBorder);
		}
		internal void ResetOuterBorder()
		{
			OuterBorder = Color.Empty;
		}
		#endregion

		#region serializing & misc

		/// <summary>
		/// True if any colour was set explicitly; the designer uses this to decide whether the
		/// whole style object is written out.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return ShouldSerializeBackground() || ShouldSerializeBackgroundGradientEnd() || ShouldSerializeInnerBorder() ||
                   ShouldSerializeOuterBorder() || ShouldSerializeForeColor();
		}

		internal override void ResetStyle()
		{
			// Does nothing when nothing was set, so no change event is raised.
			if (ShouldSerialize())
			{
				// Events are muted while each property is reset, so only the single
				// RaiseStyleChanged below is raised instead of one per property. The previous flag
				// is restored rather than set to true so that a derived ResetStyle that already
				// muted events keeps them muted through this base call.
				bool curFireEvents = FireEvents;
				FireEvents = false;

                ResetForeColor();
				ResetBackground();
				ResetBackgroundGradientEnd();
				ResetInnerBorder();
				ResetOuterBorder();

				FireEvents = curFireEvents;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Hides from the property grid each colour the current theme leaves empty for this state,
		/// since the renderer does not use it there.
		/// </summary>
		internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
		{
            if (Renderer.GetButtonForeColor(Owner, _state).IsEmpty) pdc.Remove(pdc["ForeColor"]);
			if (Renderer.GetButtonBackgroundColor(Owner, _state).IsEmpty) pdc.Remove(pdc["Background"]);
			if (Renderer.GetButtonBackgroundGradientEnd(Owner, _state).IsEmpty) pdc.Remove(pdc["BackgroundGradientEnd"]);
			if (Renderer.GetButtonInnerBorderColor(Owner, _state).IsEmpty) pdc.Remove(pdc["InnerBorder"]);
			if (Renderer.GetButtonOuterBorderColor(Owner, _state).IsEmpty) pdc.Remove(pdc["OuterBorder"]);
			return pdc;
		}
		#endregion
	}

    /// <summary>
    /// Represents the style properties for grip within <see cref="C1NavBar"/> control.
    /// </summary>
    public class NavBarGripStyle : NavBarButtonStyle
    {
        /// <summary>
        /// Must match the DefaultValue attribute on Height, or the designer would serialize the
        /// default.
        /// </summary>
        const int c_defaultGripHeight = 9;

        Padding _gripMargin;
        int _gripHeight = c_defaultGripHeight;

        public NavBarGripStyle(C1NavBar owner)
            : base(owner, NavBarBaseStyle.ButtonState.Grip)
        {
            // Events stay muted during construction so setting defaults raises no change
            // notifications for a style not yet attached.
            FireEvents = false;
            ResetStyle();
            FireEvents = true;
        }

        #region public properties

        /// <summary>
        /// Gets or sets the height of grip.
        /// </summary>
        [DefaultValue(c_defaultGripHeight)]
        public int Height
        {
            get
            {
                return _gripHeight;
            }
            set
            {
                // Equal values are ignored, so redraw and events happen only on a real change.
                if (!_gripHeight.Equals(value))
                {
                    _gripHeight = value;

                    // redraw
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the space outside of grip.
        /// </summary>
        public Padding Margins
        {
            get
            {
                return _gripMargin;
            }
            set
            {
                if (!_gripMargin.Equals(value))
                {
                    _gripMargin = value;

                    // redraw
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }
        /// <summary>
        /// Zero padding on all sides is the default; any other margin is written by the designer.
        /// </summary>
        protected internal bool ShouldSerializeMargins()
        {
            return !_gripMargin.Equals(new Padding(0));
        }
        internal void ResetMargins()
        {
            Margins = new Padding(0);
        }
        #endregion

        #region serializing & misc

        internal override bool ShouldSerialize()
        {
            return _gripHeight != c_defaultGripHeight || ShouldSerializeMargins() || base.ShouldSerialize();
        }

        internal override void ResetStyle()
        {
            if (ShouldSerialize())
            {
                bool curFireEvents = FireEvents;
                FireEvents = false;

                // Height is reset before the base colours; all are under the single event raised
                // at the end.
                Height = c_defaultGripHeight;
                ResetMargins();
                base.ResetStyle();

                FireEvents = curFireEvents;
                RaiseStyleChanged();
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents the style properties for section headers and content group headers within <see cref="C1NavBar"/> control.
    /// </summary>
    public abstract class NavBarHeaderStyle : NavBarButtonStyle
    {

        /// <summary>
        /// The section header Height setter validates against the owner's size and lays out its
        /// panels, which cannot be done while the style is still being constructed, so the default
        /// height is written straight to the field then.
        /// </summary>
        bool _initializing; // to set the default height directly while the style is being constructed

        #region Constructor & Fields

        /// <summary>
        /// Initializes a new instance of the NavBarHeaderStyle class. 
        /// </summary>
        /// <param name="owner">Owner for the style.</param>
        /// <param name="state">State of the buttons related to this stylle.</param>
        /// <param name="defaultFont">Default font for the header.</param>
        /// <param name="defaultFont2010">Default font for the header when using Office2010 style.</param>
        /// <param name="defaultHeight">Default height of the header.</param>
        internal NavBarHeaderStyle(C1NavBar owner, NavBarBaseStyle.ButtonState state, Font defaultFont, Font defaultFont2010, int defaultHeight)
            : base(owner, state)
        {
            // Order matters: _initializing and the muted events must be in place before
            // ResetStyle, and the defaults must be stored before it, because ResetStyle reads
            // them.
            _initializing = true;
            FireEvents = false;

            _defaultFont = defaultFont;
            _defaultFont2010 = defaultFont2010;
            _defaultHeight = defaultHeight;

            ResetStyle();
            FireEvents = true;
            _initializing = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the font used to render text on a stack button.
        /// </summary>
		[C1Category("Appearance"), C1Description("NavBarHeaderStyle.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Fonts are compared by reference, so an equal but separate Font instance still
				// counts as a change.
				if (_font != value)
				{
					_font = value;
					Owner.RedrawControl(false);
					RaiseStyleChanged();
				}
			}
		}
		internal bool ShouldSerializeFont()
		{
            // Under an Office2010 visual style the Office2010 default is the one compared against,
            // so the same font may be serialized under one style and not another.
            if (Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
                return _font != _defaultFont2010;

			return (_font != _defaultFont);
		}
		internal void ResetFont()
		{
            // Picks the default matching the current visual style, the same choice
            // ShouldSerializeFont makes.
            if (Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
                Font = _defaultFont2010;
            else
                Font = _defaultFont;
		}

		/// <summary>
		/// Gets or sets the height of a stack button.
		/// </summary>
		[C1Category("Appearance"), C1Description("NavBarHeaderStyle.ButtonHeight", "Gets or sets the height of a stack button.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public virtual int Height
		{
			get
			{
				return _height;
			}
			set
			{
				// The base setter only stores the value; redraw and events come from overrides.
				_height = value;
			}
		}
		internal bool ShouldSerializeHeight()
		{
			return (_height != _defaultHeight);
		}
		internal void ResetHeight()
		{
            // During construction the virtual setter is bypassed; see _initializing.
            if (_initializing) _height = _defaultHeight;
            else Height = _defaultHeight;
		}
        #endregion

        #region Protected functions
        internal override bool ShouldSerialize()
		{
			// Includes the base colour checks, so a set colour alone is enough to serialize the
			// style.
			return ShouldSerializeFont() || ShouldSerializeHeight() || base.ShouldSerialize();
		}

		internal override void ResetStyle()
		{
			if (ShouldSerialize())
			{
				bool curFireEvents = FireEvents;
				FireEvents = false;

				// Font and height are reset before the base colours; the base call keeps events
				// muted because it restores the flag muted here.
				ResetFont();
				ResetHeight();
				base.ResetStyle();

				FireEvents = curFireEvents;
				RaiseStyleChanged();
			}
		}
		#endregion

        #region Private Fields

        private Font _defaultFont;
        private Font _defaultFont2010; // note: to override the default font when using Office2010 style.

        private int _defaultHeight;
        private Font _font;
        private int _height;

        #endregion
    }

    /// <summary>
    /// Represents the style properties for section headers within <see cref="C1NavBar"/> control.
    /// </summary>
    public class NavBarSectionHeaderStyle : NavBarHeaderStyle
    {
        /// <summary>
        /// Also the lower bound for Height: a section header must be taller than this.
        /// </summary>
        const int c_defaultIndent = 5;
        int _sectionHeaderIndent = c_defaultIndent;

        internal NavBarSectionHeaderStyle(C1NavBar owner)
            : base(owner, NavBarBaseStyle.ButtonState.SectionHeader, s_defaultSectionHeaderFont, s_defaultSectionHeaderFont, 17)
        {
        }

        #region public properties

        /// <summary>
        /// Header height for the section header.
        /// </summary>
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Values outside the range are silently ignored: height must be more than 5 and
                // less than half the owner control's height, e.g. with an owner 300 high only 6 to
                // 149 is accepted.
                if (base.Height != value&&value>c_defaultIndent&&value<((Control)Owner).Height/2)
                {
                    base.Height = value;

                    // recalculate grip sizes
                    foreach (NavBarPanel panel in Owner.Panels)
                        panel.PerformLayout();

                    // redraw
                    Owner.RedrawControl(false);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the space before text caption in a section header.
        /// </summary>
        [C1Category("Appearance"), C1Description("NavBarHeaderStyle.SectionHeaderIndent", "Gets or sets the space before text caption in a section header.")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [DefaultValue(c_defaultIndent)]
        public int Indent
        {
            get
            {
                return _sectionHeaderIndent;
            }
            set
            {
                // Values outside the range are silently ignored: the indent must be positive and
                // less than the owner control's width.
                if (_sectionHeaderIndent != value&&value>0&&value<((Control)Owner).Width)
                {
                    _sectionHeaderIndent = value;

                    // redraw
                    Owner.RedrawControl(false);
                    RaiseStyleChanged();
                }
            }
        }

        #endregion

        #region serializing & misc
        internal override bool ShouldSerialize()
        {
            // Indent is checked here as well as by DefaultValue, so a changed indent alone keeps
            // the style serialized.
            return _sectionHeaderIndent != c_defaultIndent || base.ShouldSerialize();
        }

        internal override void ResetStyle()
        {
            if (ShouldSerialize())
            {
                bool curFireEvents = FireEvents;
                FireEvents = false;

                // Called from the base constructor too; the indent field initializer has already
                // run by then, so the value is already the default.
                Indent = c_defaultIndent;
                base.ResetStyle();

                FireEvents = curFireEvents;
                RaiseStyleChanged();
            }
        }

        #endregion

        #region static fields
        /// <summary>
        /// Shared by all section header styles and used as their default font.
        /// </summary>
        static Font s_defaultSectionHeaderFont = new Font("Tahoma", 8.0f);
        #endregion
    }
}
