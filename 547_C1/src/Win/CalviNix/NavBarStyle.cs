using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.CalviNix.Localization;
using C1.Util.Win;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix
{
	#region C1GenericExpandableConverter

	/// <summary>
	/// Shows a nested style as "(TypeName)" in the property grid and refuses text input, so only
	/// its sub-properties can be edited. For example, "C1.Win.CalviNix.NavBarButtonStyle" shows as
	/// "(NavBarButtonStyle)".
	/// </summary>
	internal class C1GenericExpandableConverter : ExpandableObjectConverter
	{
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value != null)
                {
                    string name = value.GetType().ToString();
                    // Only the part after the last dot is kept. For a nested type this still
                    // contains the "Outer+Inner" part.
                    int i = name.LastIndexOf('.');
                    if (i != -1)
                    {
                        name = name.Substring(i + 1);
                    }
                    return "(" + name + ")";
                }
            }
            return base.ConvertTo (context, culture, value, destinationType);
        }
    }

    #endregion

	#region NavBarBaseStyle Class
	/// <summary>
	/// Implements one of the visual styles that compose a theme.
	/// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class NavBarBaseStyle : System.ComponentModel.ICustomTypeDescriptor
	{
		private C1NavBar _owner;
        private bool _fireEvents = true;

		internal enum ButtonState
		{
			Normal,
			Checked,
			Highlighted,
			Pressed,
			SectionHeader,
			PanelHeader,
            Grip
		}

		internal NavBarBaseStyle(C1NavBar owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// True when any value of this style differs from its default and should be written by the
		/// designer.
		/// </summary>
		internal abstract bool ShouldSerialize();

		/// <summary>
		/// Restores every value to its default. Implementations raise at most one StyleChanged.
		/// </summary>
		internal abstract void ResetStyle();

		protected C1NavBar Owner
		{
			get
			{
				return _owner;
			}
		}

		internal NavBarRenderer Renderer
		{
			get
			{
				return _owner.Renderer;
			}
		}

		internal bool FireEvents
		{
			get
			{
                return _fireEvents;
			}
			set
			{
                _fireEvents = value;
			}
		}

		/// <summary>
		/// A color is persisted only when it was set explicitly and the owner is not using a theme.
		/// The owner must implement IC1ThemeControlEx, or the cast throws.
		/// </summary>
		protected bool ShouldSerialize(Color field)
		{
			return (!field.Equals(Color.Empty) && !((C1.Win.C1Themes.Shared.IC1ThemeControlEx)Owner).UseTheme);
		}

		/// <summary>
		/// Nothing is raised without an owner or while FireEvents is false. Callers turn the flag
		/// off to batch several changes.
		/// </summary>
		protected void RaiseStyleChanged()
		{
			if (_owner != null && FireEvents)
			{
				_owner.RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Maps a button state to a toolbar drawing state. SectionHeader, PanelHeader, Grip and any
		/// other value map to TS_DISABLED.
		/// </summary>
		internal static TOOLBAR GetToolBarState(ButtonState state)
		{
			switch (state)
			{
					// Checked
				case ButtonState.Checked:
					return TOOLBAR.TS_CHECKED;
					// Highlighted
				case ButtonState.Highlighted:
					return TOOLBAR.TS_HOT;
					// Normal
				case ButtonState.Normal:
					return TOOLBAR.TS_NORMAL;
					// Pressed
				case ButtonState.Pressed:
					return TOOLBAR.TS_PRESSED;
					// Disabled
				default:
					return TOOLBAR.TS_DISABLED;
			}
		}


		/// <summary>
		/// Matches the "(TypeName)" text that C1GenericExpandableConverter produces.
		/// </summary>
		public override string ToString()
		{
			return "(" + GetType().Name + ")";
		}

        /// <summary>
        /// Subclasses may remove entries from pdc. It is an editable copy when called from
        /// FilteredProps.
        /// </summary>
        internal virtual PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
        {
            return pdc;
        }

        #region ICustomTypeDescriptor
        AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            return FilteredProps(TypeDescriptor.GetProperties(this, attributes, true));
        }

        PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
        {
            return FilteredProps(TypeDescriptor.GetProperties(this, true));
        }

        object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }


        /// <summary>
        /// Walks the base type chain, so any subclass of NavBarBaseStyle counts as a style.
        /// </summary>
        bool IsStyleType(Type type)
        {
            while (type != null)
            {
                if (type == typeof(NavBarBaseStyle))
                {
                    return true;
                }
                type = type.BaseType;
            }

            return false;
        }

        /// <summary>
        /// While the owner is initializing, all properties are returned unfiltered and
        /// GetFilteredProps is not called. Afterwards, every property getter is read, because each
        /// value is passed to GetChildProperties.
        /// </summary>
        PropertyDescriptorCollection FilteredProps(PropertyDescriptorCollection pdc)
        {
            if (Owner.Initializing)
            {
                return pdc;
            }

            List<PropertyDescriptor> list = new List<PropertyDescriptor>();

            foreach (PropertyDescriptor pd in pdc)
            {
                // Keep every property that is not a style. Keep a nested style only if it still
                // shows at least one child after its own filtering. A state style whose colors are
                // all hidden therefore disappears from the grid.
                if (!IsStyleType(pd.PropertyType) || pd.GetChildProperties(pd.GetValue(this)).Count > 0)
                {
                    list.Add(pd);
                }
            }
            
            // The list is copied into a new collection built from an array, so the Remove calls in
            // GetFilteredProps act on this copy.
            return GetFilteredProps(new PropertyDescriptorCollection(list.ToArray()));
        }
        #endregion
    }
	#endregion

	#region NavBarButtonStyle Class

	/// <summary>
	/// Represents normal, highlighted, checked and pressed state of a button.
	/// </summary>
	public class NavBarButtonStyle : NavBarBaseStyle
	{
		#region Private Variables

		private ButtonState _state;
		private Color _background = Color.Empty;
		private Color _foreColor = Color.Empty;
		private Color _backgroundGradientEnd = Color.Empty;
		private Color _innerBorder = Color.Empty;
		private Color _outerBorder = Color.Empty;
        

		#endregion

		internal NavBarButtonStyle(C1NavBar owner, ButtonState state)
			: base(owner)
		{
			_state = state;
		}

		#region Button Properties

		/// <summary>
		/// Gets or sets the foreground color of a button.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarButtonStyle.ForeColor", "Represents foreground color of button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ForeColor
		{
			get
			{
                // When nothing is persisted, the renderer's color for this state is returned.
                // While the owner uses a theme, this also replaces any color that was set
                // explicitly.
                if (!ShouldSerializeForeColor())
					return Renderer.GetButtonForeColor(Owner, _state);
				return _foreColor;
			}
			set
			{
				// There is no equality check, so every assignment raises StyleChanged. Assigning
				// Color.Empty means "use the renderer's value".
				_foreColor = value;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the foreground color of a button
		/// should be persisted.
		/// </summary>
		/// <returns>bool</returns>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
		internal bool ShouldSerializeForeColor()
		{
			return ShouldSerialize(_foreColor);
		}

		/// <summary>
		/// Resets the foreground color of button to empty color.
		/// </summary>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the background color of a button.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarButtonStyle.Background", "Represents background color or 1st background gradient color of button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color Background
		{
			get
			{
				if (!ShouldSerializeBackground())
					return Renderer.GetButtonBackgroundColor(Owner, _state);
				return _background;
			}
			set
			{
				_background = value;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the background color of a button
		/// should be persisted.
		/// </summary>
		/// <returns>bool</returns>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeBackground()
		{
			return ShouldSerialize(_background);
		}

		/// <summary>
		/// Resets the background color of button to empty color.
		/// </summary>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetBackground()
		{
			Background = Color.Empty;
		}


		/// <summary>
		/// Gets or sets the background end color of a button.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarButtonStyle.BackgroundGradientEnd", "Represents 2nd background gradient color of button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackgroundGradientEnd
		{
			get
			{
				if (!ShouldSerializeBackgroundGradientEnd())
					return Renderer.GetButtonBackgroundGradientEnd(Owner, _state);
				return _backgroundGradientEnd;
			}
			set
			{
				_backgroundGradientEnd = value;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the background end color of a button
		/// should be persisted.
		/// </summary>
		/// <returns>bool</returns>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeBackgroundGradientEnd()
		{
			return ShouldSerialize(_backgroundGradientEnd);
		}

		/// <summary>
		/// Resets the background end color of button to empty color.
		/// </summary>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetBackgroundGradientEnd()
		{
			BackgroundGradientEnd = Color.Empty;
		}


		/// <summary>
		/// Gets or sets the inner border color of a button.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarButtonStyle.InnerBorder", "Represents the inner border's color of button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color InnerBorder
		{
			get
			{
				if (!ShouldSerializeInnerBorder())
					return Renderer.GetButtonInnerBorderColor(Owner, _state);
				return _innerBorder;
			}
			set
			{
				_innerBorder = value;
                RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the inner border color of a button
		/// should be persisted.
		/// </summary>
		/// <returns>bool</returns>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeInnerBorder()
		{
			return ShouldSerialize(_innerBorder);
		}

		/// <summary>
		/// Resets the inner border color of button to empty color.
		/// </summary>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetInnerBorder()
		{
			InnerBorder = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the outer border color of a button.
		/// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarButtonStyle.OuterBorder", "Represents the outer border's color of button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color OuterBorder
		{
			get
			{
				if (!ShouldSerializeOuterBorder())
					return Renderer.GetButtonOuterBorderColor(Owner, _state);
				return _outerBorder;
			}
			set
			{
				_outerBorder = value;
				RaiseStyleChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the outer border color of a button
		/// should be persisted.
		/// </summary>
		/// <returns>bool</returns>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeOuterBorder()
		{
			return ShouldSerialize(_outerBorder);
		}

		/// <summary>
		/// Resets the outer border color of button to empty color.
		/// </summary>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetOuterBorder()
		{
			OuterBorder = Color.Empty;
		}
		#endregion

		/// <summary>
		/// True as soon as any one of the five colors has been set explicitly while no theme is in
		/// use.
		/// </summary>
		internal override bool ShouldSerialize()
		{
			return ShouldSerializeBackground()
				|| ShouldSerializeBackgroundGradientEnd()
				|| ShouldSerializeInnerBorder()
				|| ShouldSerializeOuterBorder()
                || ShouldSerializeForeColor();
		}

		/// <summary>
		/// Each single reset is done with events off, so one StyleChanged follows instead of five.
		/// The previous flag is restored rather than forced to true, so a caller that suppressed
		/// events keeps them suppressed, including the final notification.
		/// </summary>
		internal override void ResetStyle()
		{
			if (ShouldSerialize())
			{
				bool fe = FireEvents;
				FireEvents = false;
                ResetForeColor();
				ResetBackground();
				ResetBackgroundGradientEnd();
				ResetInnerBorder();
				ResetOuterBorder();
				FireEvents = fe;
				RaiseStyleChanged();
			}
		}

        /// <summary>
        /// Hide each color for which the renderer has no value in this state, so the grid offers
        /// only colors the current look can draw.
        /// </summary>
        internal override PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc)
        {
            if (Renderer.GetButtonForeColor(Owner, _state).IsEmpty)
            {
                pdc.Remove(pdc["ForeColor"]);
            }
            if (Renderer.GetButtonBackgroundColor(Owner, _state).IsEmpty)
            {
                pdc.Remove(pdc["Background"]);
            }
            if (Renderer.GetButtonBackgroundGradientEnd(Owner, _state).IsEmpty)
            {
                pdc.Remove(pdc["BackgroundGradientEnd"]);
            }
            if (Renderer.GetButtonInnerBorderColor(Owner, _state).IsEmpty)
            {
                pdc.Remove(pdc["InnerBorder"]);
            }
            if (Renderer.GetButtonOuterBorderColor(Owner, _state).IsEmpty)
            {
                pdc.Remove(pdc["OuterBorder"]);
            }
            return pdc;
        }
    }

	#endregion

    #region NavBarCommonButtonStyle Class

    /// <summary>
    /// Represents base attributes of stack button.
    /// </summary>
    public class NavBarCommonButtonStyle : NavBarBaseStyle, IDisposable
    {
        #region Private Members

        private const int c_defaultButtonHeight = 32;
        /// <summary>
        /// A single Font is shared by every instance and compared by value in ShouldSerializeFont.
        /// No instance may dispose it.
        /// </summary>
        private static readonly Font s_defaultButtonFont = new Font("Tahoma", 8, FontStyle.Bold);

        private Image _moreButtonImage;
        private Font _buttonFont;
        private int _buttonHeight = c_defaultButtonHeight;
        private Padding _buttonMargin;

        private NavBarButtonStyle _normalButton;
        private NavBarButtonStyle _highlightedButton;
        private NavBarButtonStyle _checkedButton;
        private NavBarButtonStyle _pressedButton;
        private Dictionary<TOOLBAR, NavBarButtonStyle> _buttons;
        #endregion

        internal NavBarCommonButtonStyle(C1NavBar owner)
            : base(owner)
        {
            _buttonFont = s_defaultButtonFont;
            _normalButton = new NavBarButtonStyle(owner, ButtonState.Normal);
            _highlightedButton = new NavBarButtonStyle(owner, ButtonState.Highlighted);
            _checkedButton = new NavBarButtonStyle(owner, ButtonState.Checked);
            _pressedButton = new NavBarButtonStyle(owner, ButtonState.Pressed);

            // Lookup by toolbar state. Disabled buttons use the Normal style and hot-checked
            // buttons use the Highlighted style. Any state not added here throws
            // KeyNotFoundException from the indexer.
            _buttons = new Dictionary<TOOLBAR, NavBarButtonStyle>();
            _buttons[TOOLBAR.TS_NORMAL] = _normalButton;
            _buttons[TOOLBAR.TS_DISABLED] = _normalButton;
            _buttons[TOOLBAR.TS_CHECKED] = _checkedButton;
            _buttons[TOOLBAR.TS_HOT] = _highlightedButton;
			_buttons[TOOLBAR.TS_HOTCHECKED] = _highlightedButton;
			_buttons[TOOLBAR.TS_PRESSED] = _pressedButton;
        }

        #region IDispose
        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and optionally managed resources. 
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

        #region Button Properties
        /// <summary>
        /// Gets or sets the button more image.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarCommonButtonStyle.MoreButtonImage", "Gets or sets the more button image.")]
        public Image MoreButtonImage
        {
            get
            {
                return _moreButtonImage;
            }
            set
            {
                // The comparison is by reference. Assigning the same image again neither redraws
                // nor raises an event.
                if (!((object)_moreButtonImage == (object)value))
                {
                    _moreButtonImage = value;
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the more button image should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeMoreButtonImage()
        {
            return (_moreButtonImage != null);
        }

        /// <summary>
        /// Resets the more button image to default.
        /// </summary>			
        protected internal void ResetMoreButtonImage()
        {
            MoreButtonImage = null;
        }

        /// <summary>
        /// Gets or sets the button font.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarCommonButtonStyle.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
        public Font Font
        {
            get
            {
                return _buttonFont;
            }
            set
            {
                if (!((object)_buttonFont == (object)value))
                {
                    _buttonFont = value;
                    Owner.RedrawControl(false);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the button font should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeFont()
        {
            // Value equality is used here, so a separately created Tahoma 8 bold font counts as
            // the default and is not persisted.
            return !_buttonFont.Equals(s_defaultButtonFont);
        }

        /// <summary>
        /// Resets the  button font to default.
        /// </summary>			
        protected internal void ResetFont()
        {
            Font = s_defaultButtonFont;
        }

        /// <summary>
        /// Gets or sets the button height.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarCommonButtonStyle.ButtonHeight", "Gets or sets the height of a stack button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Height
        {
            get
            {
                return _buttonHeight;
            }
            set
            {
                // Values of zero or less, values not below Owner.Height, and unchanged values are
                // ignored without an error. With an owner 200 high, 199 is accepted and 200 is
                // not. If the owner is 32 or less high, ResetHeight leaves the height as it is.
                if (_buttonHeight != value && value > 0 && value < Owner.Height)
                {
                    _buttonHeight = value;
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the button height should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeHeight()
        {
            return !(_buttonHeight == c_defaultButtonHeight);
        }

        /// <summary>
        /// Resets the button height to default.
        /// </summary>			
        protected internal void ResetHeight()
        {
            Height = c_defaultButtonHeight;
        }

        /// <summary>
        /// Gets or sets the margins of the button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Padding Margins
        {
            get
            {
                return _buttonMargin;
            }
            set
            {
                if (!_buttonMargin.Equals(value))
                {
                    _buttonMargin = value;
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the button margins should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeMargins()
        {
            // The default margin is zero on all sides.
            return !_buttonMargin.Equals(new Padding(0));
        }

        /// <summary>
        /// Resets the button margin to default.
        /// </summary>			
        protected internal void ResetMargins()
        {
            Margins = new Padding(0);
        }

        /// <summary>
        /// Represents style of normal button.
        /// </summary>
        [C1Description("NavBarCommonButtonStyle.Normal", "Represents style of normal button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarButtonStyle Normal
        {
            get
            {
                return _normalButton;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any normal attributes should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeNormal()
        {
            return Normal.ShouldSerialize();
        }

        internal void ResetNormal()
        {
            Normal.ResetStyle();
        }

        /// <summary>
        /// Represents style of highlighted button.
        /// </summary>
        [C1Description("NavBarCommonButtonStyle.Highlighted", "Represents style of highlighted button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarButtonStyle Highlighted
        {
            get
            {
                return _highlightedButton;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any highlighted attributes should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeHighlighted()
        {
            return Highlighted.ShouldSerialize();
        }

        internal void ResetHighlighted()
        {
            Highlighted.ResetStyle();
        }

        /// <summary>
        /// Represents style of checked button.
        /// </summary>
        [C1Description("NavBarCommonButtonStyle.Checked", "Represents style of checked button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarButtonStyle Checked
        {
            get
            {
                return _checkedButton;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any checked attributes should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeChecked()
        {
            return Checked.ShouldSerialize();
        }

        internal void ResetChecked()
        {
            Checked.ResetStyle();
        }

        /// <summary>
        /// Represents style of pressed button.
        /// </summary>
        [C1Description("NavBarCommonButtonStyle.Pressed", "Represents style of pressed button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NavBarButtonStyle Pressed
        {
            get
            {
                return _pressedButton;
            }
        }

        /// <summary>
        /// Gets a value indicating whether any pressed attributes should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializePressed()
        {
            return Pressed.ShouldSerialize();
        }

        internal void ResetPressed()
        {
            Pressed.ResetStyle();
        }
        #endregion

        #region Helper Methods
        internal override bool ShouldSerialize()
        {
            return ShouldSerializeFont() ||
                ShouldSerializeHeight() ||
                ShouldSerializeMargins() ||
                ShouldSerializeNormal() ||
                ShouldSerializeChecked() ||
                ShouldSerializeHighlighted() ||
                ShouldSerializePressed() || 
                ShouldSerializeMoreButtonImage();
        }

        /// <summary>
        /// This hides the base property and is not an override. Setting it through a
        /// NavBarBaseStyle reference changes only this object's flag, not the four state styles.
        /// </summary>
        internal new bool FireEvents
        {
            get
            {
                return base.FireEvents;
            }
            set
            {
                // Forward the flag so a reset of this style also silences the Normal, Highlighted,
                // Checked and Pressed styles.
                base.FireEvents = value;
                Normal.FireEvents = value;
                Highlighted.FireEvents = value;
                Checked.FireEvents = value;
                Pressed.FireEvents = value;
            }
        }

        /// <summary>
        /// The state styles are reset while their flags are off, so their own closing
        /// RaiseStyleChanged does nothing. Only this object's notification is sent, after
        /// FireEvents is restored.
        /// </summary>
        internal override void ResetStyle()
        {
            if (ShouldSerialize())
            {
                bool fe = FireEvents;
                FireEvents = false;
                ResetFont();
                ResetHeight();
                ResetMargins();
                ResetNormal();
                ResetHighlighted();
                ResetChecked();
                ResetPressed();
                ResetMoreButtonImage();
                FireEvents = fe;
                RaiseStyleChanged();
            }
        }

        internal Dictionary<TOOLBAR, NavBarButtonStyle> Buttons
        {
            get
            {
                return _buttons;
            }
        }
        #endregion
    }

    #endregion

    #region NavBarGripStyle Class

    /// <summary>
    /// Represents base button attributes of a grip.
    /// </summary>
    public class NavBarGripStyle : NavBarButtonStyle
    {
        #region Private Members

        private const int c_defaultGripHeight = 9;

        private int _gripHeight = c_defaultGripHeight;
        private Padding _gripMargin;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NavBarGripStyle"/> class.
        /// </summary>
		public NavBarGripStyle(C1NavBar owner) : base(owner, ButtonState.Grip)
        {
            // Fields already hold their defaults here, so this normalizes the state with events
            // off. FireEvents always ends as true.
            FireEvents = false;
            ResetStyle();
            FireEvents = true;
        }
        #endregion

        #region Grip Properties

        /// <summary>
        /// Gets or sets the grip's height.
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
                if (!_gripHeight.Equals(value))
                {
                    _gripHeight = value;
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the grip's margins.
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
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the grip margins should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        protected internal bool ShouldSerializeMargins()
        {
            return !_gripMargin.Equals(new Padding(0));
        }

        internal void ResetMargins()
        {
            Margins = new Padding(0);
        }
        #endregion

        /// <summary>
        /// True when the height differs from 9, the margins are not zero, or any inherited color is
        /// persisted.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return _gripHeight != c_defaultGripHeight
                || ShouldSerializeMargins() 
                || base.ShouldSerialize();
        }

        internal override void ResetStyle()
        {
            if (ShouldSerialize())
            {
                bool fe = FireEvents;
                FireEvents = false;
                // This goes through the Height setter, which accepts any value that differs, with
                // no range check.
                Height = c_defaultGripHeight;
                ResetMargins();
                base.ResetStyle();
                FireEvents = fe;
                RaiseStyleChanged();
            }
        }
    }

    #endregion

    #region NavBarHeaderStyle Class

    /// <summary>
    /// Represents base attributes of stack header, which can be either section header or panel header.
    /// </summary>
    public abstract class NavBarHeaderStyle : NavBarButtonStyle
    {
        #region Private Members

        private bool _initializing = false;
        private Font _defaultFont;
        private Font _defaultFont2010;
        private int _defaultHeight;

        private Font _font;
        private int _height;

        #endregion

        #region Constructor
        /// <summary>
        /// The constructor raises _initializing so ResetHeight writes the field directly instead of
        /// going through the virtual Height setter. The panel header overrides that setter to check
        /// Owner.Height and redraw, which must not run while the style is still being built.
        /// ResetStyle is virtual too, so here it already reaches the most derived override.
        /// </summary>
        internal NavBarHeaderStyle(C1NavBar owner, 
            ButtonState state,
            Font defaultFont,
            Font defaultFont2010,
            int defaultHeight)
            : base(owner, state)
        {
            _initializing = true;
            FireEvents = false;
            _defaultFont = defaultFont;
            _defaultFont2010 = defaultFont2010;
            _defaultHeight = defaultHeight;
            // _font starts null, so ShouldSerializeFont is true and this call assigns the default
            // font. The Font setter calls Owner.RedrawControl, so the owner must already be usable
            // when a header style is built.
            ResetStyle();
            FireEvents = true;
            _initializing = false;
        }
        #endregion

        #region Header Style Properties

        /// <summary>
        /// Gets or sets the button font.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarHeaderStyle.ButtonFont", "Gets or sets the font used to render text on a stack button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                if (!((object)_font == (object)value))
                {
                    _font = value;
                    Owner.RedrawControl(false);
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the button font should be persisted.
        /// </summary>
        [ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeFont()
        {
            // The default font depends on the owner's visual style name, and the comparison is by
            // reference. A Font equal to the default but a distinct instance is still persisted.
            // After the visual style changes, the other default applies, so a font that was the
            // default may count as changed.
            if (Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
            {
                return !((object)_font == (object)_defaultFont2010);
            }
            return !((object)_font == (object)_defaultFont);
        }

        /// <summary>
        /// Resets the  button font to default.
        /// </summary>			
        [ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetFont()
        {
            if (Owner.VisualStyleBase.ToString().StartsWith("Office2010"))
            {
                Font = _defaultFont2010;
            }
            else
            {
                Font = _defaultFont;
            }
        }

        /// <summary>
        /// Gets or sets the button height.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NavBarHeaderStyle.ButtonHeight", "Gets or sets the height of a stack button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual int Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Gets the value indicating whether the button height should be persisted.
        /// </summary>
        /// <returns>bool</returns>
        [ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeHeight()
        {
            return !(_height == _defaultHeight);
        }

        /// <summary>
        /// Resets the button height to default.
        /// </summary>			
        [ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetHeight()
        {
            // Outside construction, the public setter is used, so an override's range check and
            // redraw apply.
            if (_initializing)
            {
                _height = _defaultHeight;
            }
            else
            {
                Height = _defaultHeight;
            }
        }

        #endregion

        #region Helper Methods

        internal override bool ShouldSerialize()
        {
            return ShouldSerializeFont()
                || ShouldSerializeHeight()
                || base.ShouldSerialize();
        }

        /// <summary>
        /// The order is font, height, then the inherited colors, all with events off. One
        /// StyleChanged follows if the restored flag allows it.
        /// </summary>
        internal override void ResetStyle()
        {
            if (ShouldSerialize())
            {
                bool fr = FireEvents;
                FireEvents = false;
                ResetFont();
                ResetHeight();
                base.ResetStyle();
                FireEvents = fr;
                RaiseStyleChanged();
            }
        }
        #endregion
    }

    #endregion

    #region NavBarPanelHeaderStyle Class

    /// <summary>
    /// Represents base attributes of panel header.
    /// </summary>
    public class NavBarPanelHeaderStyle : NavBarHeaderStyle, IDisposable
    {
        #region Private Members

        private static readonly Font s_defaultPanelHeaderFont = new Font("Arial", 12, FontStyle.Bold);
        private static readonly Font s_defaultPanelHeaderFont2010 = new Font("Tahoma", 8, FontStyle.Regular);
         
        private Image _panelHeaderImage;
        private Color _panelHeaserImageTransparentColor;
        #endregion

        #region Constructor

        internal NavBarPanelHeaderStyle(C1NavBar owner) : 
            base(owner, ButtonState.PanelHeader, 
            s_defaultPanelHeaderFont, 
            s_defaultPanelHeaderFont2010, 24)
        {
            // This runs after the base constructor has done the same. Events are again always
            // enabled at the end.
            FireEvents = false;
            ResetStyle();
            FireEvents = true;
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Releases resources.
        /// </summary>
		public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and optionally managed resources. 
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The image currently held is disposed with the style, so an assigned image should not
            // be shared with other owners. Replacing or clearing it through Image does not dispose
            // the previous one.
            if (disposing)
            {
                if (_panelHeaderImage != null)
                {
                    _panelHeaderImage.Dispose();
                }
            }
        }
        #endregion

        #region Panel Items Properties

        /// <summary>
        /// Gets or sets the button height.
        /// </summary>
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // This uses the same range rule as the stack button height. The base header setter
                // has no check and no redraw.
                if (base.Height != value && value > 0 && value < Owner.Height)
                {
                    base.Height = value;
                    Owner.RedrawControl(true);
                    RaiseStyleChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the image associated with the panel header.
        /// </summary>
        [C1Description("NavBarPanelHeaderStyle.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel.")]
        [C1Category("Appearance")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image Image
        {
            get
            {
                return _panelHeaderImage;
            }
            set
            {
                if (!((object)_panelHeaderImage == (object)value))
                {
                    // MakeTransparent changes the caller's bitmap in place. It runs only when a
                    // transparent color is already set, and icon-format bitmaps are skipped.
                    Bitmap hi = value as Bitmap;
                    if (hi != null && _panelHeaserImageTransparentColor != Color.Empty)
                    {
                        if (hi.RawFormat.Guid != ImageFormat.Icon.Guid)
                        {
                            hi.MakeTransparent(_panelHeaserImageTransparentColor);
                        }
                        value = hi;
                    }

                    _panelHeaderImage = value;
                    Owner.RedrawPanelHeader();
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color treated as transparent in the panel header image.
        /// </summary>
        [C1Description("NavBarPanelHeaderStyle.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ImageTransparentColor
        {
            get
            {
                return _panelHeaserImageTransparentColor;
            }
            set
            {
                if (_panelHeaserImageTransparentColor != value)
                {
                    _panelHeaserImageTransparentColor = value;
                    // A new color is applied to the current image. Setting Color.Empty afterwards
                    // does not restore the pixels that were already made transparent.
                    if (value != Color.Empty)
                    {
                        Bitmap hi = _panelHeaderImage as Bitmap;
                        if (hi != null)
                        {
                            if (hi.RawFormat.Guid != ImageFormat.Icon.Guid)
                            {
                                hi.MakeTransparent(_panelHeaserImageTransparentColor);
                            }
                        }
                    }

                    Owner.RedrawPanelHeader();
                    RaiseStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the image transparent color should be persisted.
        /// </summary>
        [ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal bool ShouldSerializeImageTransparentColor()
        {
            // Color.Empty is the default and means no transparency is applied.
            return _panelHeaserImageTransparentColor != Color.Empty;
        }

		/// <summary>
		/// Resets the image transparent color to empty color.
		/// </summary>
		[ObfuscationAttribute(Exclude = true), DoNotObfuscate]
        internal void ResetImageTransparentColor()
        {
			ImageTransparentColor = Color.Empty;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// An assigned image is always persisted, whether or not a transparent color is set.
        /// </summary>
        internal override bool ShouldSerialize()
        {
            return _panelHeaderImage != null
                || ShouldSerializeImageTransparentColor()
                || base.ShouldSerialize();
        }

        internal override void ResetStyle()
        {
            if (ShouldSerialize())
            {
                bool fr = FireEvents;
                FireEvents = false;
                // This clears the reference without disposing the image.
                Image = null;
				ResetImageTransparentColor();
                base.ResetStyle();
                FireEvents = fr;
                RaiseStyleChanged();
            }
        }
        #endregion
    }

    #endregion
}
