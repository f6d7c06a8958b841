#region Using directives

using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.MisaVia.Localization;
using C1.Win.MisaVia.UI;
using C1.Framework;
using C1.Win.C1SuperTooltip;


#endregion


namespace C1.Win.MisaVia.UI
{
    /// <summary>
    /// The base class for the themes.
    /// </summary>
    [ToolboxItem(false)]
    public class BaseTheme : Theme, System.ComponentModel.IComponent
    {
        #region *** Fields ***

        [CLSCompliant(false)]
        protected Image _nextImage;
        [CLSCompliant(false)]
        protected Image _prevImage;
        [CLSCompliant(false)]
        protected bool _toolTipRoundedCorners;
        [CLSCompliant(false)]
        protected VisualStyle _themeStyle;
        [CLSCompliant(false)]
        protected bool _locked;

        [CLSCompliant(false)]
        protected char _nextChar = '4';
        [CLSCompliant(false)]
        protected char _prevChar = '3';
        internal BackgroundGradient _toolTipBackgroundGradient = BackgroundGradient.Blue;

        #endregion

        #region *** Events ***

        internal event System.ComponentModel.PropertyChangedEventHandler ThemeChanged;

        #endregion

        #region *** Constructors ***

        /// <summary>
        /// Static field initializers run before this body, so the null initializer on
        /// DefaultThemeNames does not wipe the table filled here.
        /// </summary>
        static BaseTheme()
        {
            DefaultThemeNames = new Dictionary<VisualStyle, string>();
            DefaultThemeNames.Add(VisualStyle.System, "System");
            DefaultThemeNames.Add(VisualStyle.Office2007Blue, "Office 2007 Blue");
            DefaultThemeNames.Add(VisualStyle.Office2007Silver, "Office 2007 Silver");
            DefaultThemeNames.Add(VisualStyle.Office2007Black, "Office 2007 Black");
            DefaultThemeNames.Add(VisualStyle.Office2010Blue, "Office 2010 Blue");
            DefaultThemeNames.Add(VisualStyle.Office2010Silver, "Office 2010 Silver");
            DefaultThemeNames.Add(VisualStyle.Office2010Black, "Office 2010 Black");
            // Custom has no default name.
            DefaultThemeNames.Add(VisualStyle.Custom, string.Empty);
        }

        internal static readonly Dictionary<VisualStyle, string> DefaultThemeNames = null;

        public BaseTheme()
        {
            _themeStyle = VisualStyle.Office2007Blue;
            // The indexer throws KeyNotFoundException for a visual style missing from
            // DefaultThemeNames.
            Name = DefaultThemeNames[_themeStyle];
            // BaseFont reads the Common style. The Button style is kept out of base font changes.
            Add(new Style("Common"));
            Add(new Style("Button"));
        }

        #endregion

        #region *** VisualStyle and Appearance ***

        internal void SetVisualStyle(VisualStyle style)
        {
            _themeStyle = style;
            // Throws KeyNotFoundException when the style has no entry in DefaultThemeNames.
            Name = DefaultThemeNames[style];
        }

        /// <summary>
        /// Gets the name of the theme.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Gets the visual style of the theme. Theme's name could depend on visual style.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Theme.VisualStyle", "The visual style of the theme")]
        public VisualStyle VisualStyle
        {
            get { return _themeStyle; }
            // Unlike SetVisualStyle, this leaves Name unchanged.
            internal set { _themeStyle = value; }
        }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        internal String ComponentName
        {
            get { return ComponentType; }
        }

        /// <summary>
        /// Prevents changes being made to the styles in a theme.
        /// </summary>
        internal bool Locked
        {
            get { return _locked; }
            set
            {
                if (_locked != value)
                {
                    _locked = value;
                }
            }
        }

        /// <summary>
        /// Controls the font used in the "Common" <see cref="Style"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual Font BaseFont
		{
			get
			{
				Style style = this["Common"];
				if (style != null && style.Font != null)
				{
					return style.Font;
				}
				// With no Common style or no font on it, the system default font is returned.
				return SystemFonts.DefaultFont;
			}
			set
			{
				if (value != null)
				{
					foreach (Style style in Items)
					{
						// The Button style keeps its own font.
						if (style.Name != "Button")
						{
							try
							{
								// Family and size come from the new font, while each style keeps
								// its own bold and italic flags. If the family lacks that style,
								// the Font constructor throws and the new font is used as is.
								style.Font = (style.Font == null) ? value : new Font(value.Name, value.Size, style.Font.Style);
							}
							catch
							{
								style.Font = value;
							}
							if (style.Hot != null)
							{
								try
								{
									style.Hot.Font = (style.Hot.Font == null) ? value : new Font(value.Name, value.Size, style.Hot.Font.Style);
								}
								catch
								{
									style.Hot.Font = value;
								}
							}
						}
					}
				}
				else
				{
                    // Null clears every font except Button's, so the getter falls back to the
                    // system font.
                    foreach (Style style in Items)
					{
						if (style.Name != "Button")
						{
							style.Font = null;
							if (style.Hot != null)
							{
								style.Hot.Font = null;
							}
						}
					}
				}
			}
		}

        internal void ScaleBaseFont(float oldSize, float newSize)
        {
            // oldSize must be nonzero. Unlike BaseFont, this also scales the Button style. For
            // example, going from 8.25 to 9.75 gives a factor of about 1.1818, so a 9 pt font
            // becomes 10.636.
            float factor = newSize / oldSize;
            foreach (Style style in this.Items)
            {
                style.Font = ChangeFontSize(style.Font, factor);
                if (style.Hot != null)
                {
                    style.Hot.Font = ChangeFontSize(style.Hot.Font, factor);
                }
            }
        }

        private static Font ChangeFontSize(Font font, float factor)
        {
            // A style with no font keeps none.
            if (font == null)
                return font;
            float newSize = font.Size * factor;
            newSize = (float)Math.Round(newSize, 3);
            // Unit, charset and the vertical flag are carried over, so only the size changes.
            return new Font(font.FontFamily, newSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }

        /// <summary>
        /// Controls the <see cref="Image"/> of the previous button for a <see cref="C1NavigationButton"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ImagePrevious
		{
			get
			{
				return _prevImage;
			}
			set
			{
				// ThemeChanged fires only on an actual change. The other notifying setters follow
				// the same rule.
				if (_prevImage != value)
				{
					_prevImage = value;
					OnThemeChanged();
				}
			}
		}

        /// <summary>
        /// Controls the <see cref="Image"/> of the next button for a <see cref="C1NavigationButton"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ImageNext
		{
			get
			{
				return _nextImage;
			}
			set
			{
				if (_nextImage != value)
				{
					_nextImage = value;
					OnThemeChanged();
				}
			}
		}

        /// <summary>
        /// Controls the character that is shown as the previous button on a <see cref="C1NavigationButton"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public char SymbolPrevious
		{
			get
			{
				return _prevChar;
			}
			set
			{
				if (_prevChar != value)
				{
					_prevChar = value;
					OnThemeChanged();
				}
			}
		}

        /// <summary>
        /// Controls the character that is shown as the next button on a <see cref="C1NavigationButton"/>.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public char SymbolNext
		{
			get
			{
				return _nextChar;
			}
			set
			{
				if (_nextChar != value)
				{
					_nextChar = value;
					OnThemeChanged();
				}
			}
		}

        /// <summary>
        /// Controls the <see cref="Style"/> of the button.
        /// </summary>
        internal Style Button
		{
			get
			{
				// The style is recreated empty if it was removed.
				if (!Contains("Button"))
				{
					Add(new Style("Button"));
				}
				return this["Button"];
			}
			set
			{
				SetStyle(value, "Button");
			}
		}

        /// <summary>
        /// Controls the <see cref="Style"/> of the controls in the calendar control.
        /// </summary>
        internal Style Common
		{
			get
			{
				return this["Common"];
			}
			set
			{
				SetStyle(value, "Common");
			}
		}

        #endregion

        #region *** Tooltip appearance ***

        /// <summary>
        /// The appearance of the tooltip.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal BackgroundGradient ToolTipBackgroundGradient
        {
            get
            {
                return _toolTipBackgroundGradient;
            }
            set
            {
                if (_toolTipBackgroundGradient != value)
                {
                    _toolTipBackgroundGradient = value;
                    OnThemeChanged();
                }
            }
        }

        /// <summary>
        /// Use rounded corners for the tooltip or not.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ToolTipRoundedCorners
		{
			get
			{
				return _toolTipRoundedCorners;
			}
			set
			{
				if (_toolTipRoundedCorners != value)
				{
					_toolTipRoundedCorners = value;
					OnThemeChanged();
				}
			}
		}

#endregion

		#region ICollection Members
		/// <summary>
		/// Number of styles in the theme.
		/// </summary>
		[Browsable (false)]
		public int Count
		{
			get { return base.Count; }
		}
		/// <summary>
		/// Returns comparer for the stylesCollection.
		/// </summary>
		[Browsable(false)]
		public IEqualityComparer<string> Comparer 
		{
			get { return base.Comparer; }
		}


		#endregion

        #region IComponent Members

		/// <summary>
		/// Event that occurs when the object is disposed
		/// </summary>
		public event EventHandler Disposed;

        ISite _iSite = null;

        /// <summary>
        /// Site associated with the using component.
        /// </summary>
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual ISite Site
        {
            get
            {
                return _iSite;
            }
            set
            {
                _iSite = value;
            }
        }

        #endregion

        /// <summary>Releases the theme's styles (written from the themes' RemoveTheme).</summary>
        internal void DisposeStyles()
        {
            foreach (C1.Framework.Style style in this)
                style.Dispose();
        }

        #region IDisposable Members

		/// <summary>
		/// Performs tasks associated with freeing, releasing, or resetting resources.
		/// </summary>
		public virtual void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Frees the theme's resources; derived themes free theirs and call the base.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && null != Disposed) 
				Disposed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Return a string representation of the theme.
		/// </summary>
		/// <returns>String with the theme's name.</returns>
		override public string ToString()
		{
			return Name;
		}

		#endregion

        #region * Service routines

        /// <summary>
        /// Sets the name of the theme.
        /// </summary>
        /// <param name="newName">The new name of the theme.</param>
        internal virtual void SetName(string newName)
        {
            this.Name = newName;
        }

        /// <summary>
        /// Notify that theme changed.
        /// </summary>
        protected virtual void OnThemeChanged()
		{
			if (this.ThemeChanged != null)
			{
				// Handlers receive null event args and must not read them.
				ThemeChanged(this, null);
			}
		}

        /// <summary>
        /// Used to specify the <see cref="Style"/>s in this theme.
        /// </summary>
        /// <param name="value"><see cref="Style"/> to set.</param>
        /// <param name="name">Name of the <see cref="Style"/>.</param>
		protected void SetStyle(Style value, string name)
        {
			// The style takes the slot name, replacing its own, and a null value throws here. A
			// replaced style keeps its index.
			value.Name = name;
			if (Contains(name))
			{
				SetItem(IndexOf(this[name]), value);
			}
			else
			{
				Add(value);
			}
		}
		#endregion
	}
}
