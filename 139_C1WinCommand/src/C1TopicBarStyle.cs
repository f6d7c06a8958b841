using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
    /// Represents appearance of links depending on which state it is.
	/// </summary>
	[TypeConverter(typeof(TopicBarStyleConverter))]
	public class TopicBarStyle
	{
		private TopicLinkStatesStyle _normalPage;
		private TopicLinkStatesStyle _specialPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicBarStyle"/> class.
		/// </summary>
		/// <param name="normalFont">The style of normal link's font.</param>
		/// <param name="normalForeColor">The forecolor of normal link.</param>
		/// <param name="mouseOverFont">The style of link's font, when mouse cursor is over of link.</param>
		/// <param name="mouseOverForeColor">The forecolor of link, when mouse cursor is over of link.</param>
		/// <param name="disabledFont">The style of disabled link's font.</param>
		/// <param name="disabledForeColor">The forecolor of disabled link's font.</param>
		/// <param name="pressedFont">The style of pressed link's font.</param>
		/// <param name="pressedForeColor">The forecolor of pressed link's font.</param>
		public TopicBarStyle(Font normalFont, Color normalForeColor, Font mouseOverFont, Color mouseOverForeColor, Font disabledFont, Color disabledForeColor, Font pressedFont, Color pressedForeColor)
		{
			this._normalPage = new TopicLinkStatesStyle(normalFont, normalForeColor, mouseOverFont, mouseOverForeColor, disabledFont, disabledForeColor, pressedFont, pressedForeColor);
			// Both pages start from the same fonts and colours, but each gets its own state
			// objects, so they can later be edited independently.
			this._specialPage = new TopicLinkStatesStyle(normalFont, normalForeColor, mouseOverFont, mouseOverForeColor, disabledFont, disabledForeColor, pressedFont, pressedForeColor);
		}

		/// <summary>
        /// Gets the style of the links on page.
		/// </summary>
		[C1Description("TopicBarStyle.NormalPage", "Gets the style of the links on page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicLinkStatesStyle NormalPage
		{
			get { return _normalPage; }
		}

		/// <summary>
		/// The normal page is written out only when at least one of its four link states differs
		/// from the values it was built with.
		/// </summary>
		internal bool ShouldSerializeNormalPage()
		{
			return (NormalPage.ShouldSerializeDisabledLink() || NormalPage.ShouldSerializeMouseOverLink()
				|| NormalPage.ShouldSerializeNormalLink() || NormalPage.ShouldSerializePressedLink());
		}

		private void ResetNormalPage()
		{
			_normalPage.ResetDisabledLink();
			_normalPage.ResetMouseOverLink();
			_normalPage.ResetNormalLink();
			_normalPage.ResetPressedLink();
		}

		/// <summary>
        /// Gets the style of the links on page with special style.
		/// </summary>
		[C1Description("TopicBarStyle.SpecialPage", "Gets the style of the links on page with special style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicLinkStatesStyle SpecialPage
		{
			get { return _specialPage; }
		}

		internal bool ShouldSerializeSpecialPage()
		{
			return (SpecialPage.ShouldSerializeDisabledLink() || SpecialPage.ShouldSerializeMouseOverLink()
				|| SpecialPage.ShouldSerializeNormalLink() || SpecialPage.ShouldSerializePressedLink());
		}

		private void ResetSpecialPage()
		{
			_specialPage.ResetDisabledLink();
			_specialPage.ResetMouseOverLink();
			_specialPage.ResetNormalLink();
			_specialPage.ResetPressedLink();
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An <see cref="Object"/> to compare with this instance.</param>
		/// <returns>True if obj is equal to this instance, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj is TopicBarStyle)
			{
				TopicBarStyle o = (TopicBarStyle)obj;
				return (NormalPage.Equals(o.NormalPage) && SpecialPage.Equals(o.SpecialPage));
			}

			return false;
		}

		/// <summary>
		/// Get the hash code for this instance.
		/// </summary>
		/// <returns>Hash code for this instance.</returns>
		public override int GetHashCode()
		{
			// Equals compares contents but the hash code is per instance, so two equal styles can
			// still land in different hash buckets.
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		internal void SetBar(C1TopicBar bar)
		{
			this._normalPage.SetBar(bar);
			this._specialPage.SetBar(bar);
		}

		/// <summary>
		/// Only the parts of the source style that differ from their defaults are copied, so values
		/// left at their defaults here are kept.
		/// </summary>
		internal void UpdateStyle(TopicBarStyle style)
		{
			if (style.ShouldSerializeNormalPage())
				this.NormalPage.UpdateStyle(style.NormalPage);
			if (style.ShouldSerializeSpecialPage())
				this.SpecialPage.UpdateStyle(style.SpecialPage);
		}
	}

	/// <summary>
	/// Converts a <see cref="TopicBarStyle"/> to its string representation.
	/// </summary>
	public class TopicBarStyleConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Returns whether this converter can convert the object to the specified type.
		/// </summary>
		/// <param name="context">The format context.</param>
		/// <param name="destinationType">The type to convert to.</param>
		/// <returns>True if the conversion is possible, false otherwise.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(TopicBarStyle))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value object to the specified type.
		/// </summary>
		/// <param name="context">The format context.</param>
		/// <param name="culture">The culture to use.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">The type to convert to.</param>
		/// <returns>The converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Conversion to string uses the object's default ToString, so the property grid shows
			// the type name.
			if (destinationType == typeof(string) && value is TopicBarStyle)
				return ((TopicBarStyle)value).ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Represents appearance of links depending on which state it is (e.g. normal, press).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicLinkStatesStyle
	{
		private TopicLinkStyle _normalLink;
		private TopicLinkStyle _mouseOverLink;
		private TopicLinkStyle _disabledLink;
		private TopicLinkStyle _pressedLink;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicLinkStatesStyle"/> class.
		/// </summary>
		/// <param name="normalFont">The style of normal link's font.</param>
		/// <param name="normalForeColor">The forecolor of normal link.</param>
		/// <param name="mouseOverFont">The style of link's font, when mouse cursor is over of link.</param>
		/// <param name="mouseOverForeColor">The forecolor of link, when mouse cursor is over of link.</param>
		/// <param name="disabledFont">The style of disabled link's font.</param>
		/// <param name="disabledForeColor">The forecolor of disabled link's font.</param>
		/// <param name="pressedFont">The style of pressed link's font.</param>
		/// <param name="pressedForeColor">The forecolor of pressed link's font.</param>
		public TopicLinkStatesStyle(Font normalFont, Color normalForeColor, Font mouseOverFont, Color mouseOverForeColor, Font disabledFont, Color disabledForeColor, Font pressedFont, Color pressedForeColor)
		{
			this._normalLink = new TopicLinkStyle(normalFont, normalForeColor);
			this._mouseOverLink = new TopicLinkStyle(mouseOverFont, mouseOverForeColor);
			this._disabledLink = new TopicLinkStyle(disabledFont, disabledForeColor);
			this._pressedLink = new TopicLinkStyle(pressedFont, pressedForeColor);
		}

		/// <summary>
		/// Gets the normal style of link.
		/// </summary>
		[C1Description("TopicLinkStatesStyle.NormalLink", "Gets the style of the link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicLinkStyle NormalLink
		{
			get { return _normalLink; }
		}

		internal bool ShouldSerializeNormalLink()
		{
			return NormalLink.ShouldSerializeFont() || NormalLink.ShouldSerializeForeColor(); 
		}

		internal void ResetNormalLink()
		{
			NormalLink.ResetFont();
			NormalLink.ResetForeColor();
		}

		/// <summary>
		/// Gets the style of link, when mouse cursor is over link.
		/// </summary>
		[C1Description("TopicLinkStatesStyle.MouseOverLink", "Gets the style of the link when mouse cursor is over link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicLinkStyle MouseOverLink
		{
			get { return _mouseOverLink; }
		}

		internal bool ShouldSerializeMouseOverLink()
		{
			return MouseOverLink.ShouldSerializeFont() || MouseOverLink.ShouldSerializeForeColor();
		}

		internal void ResetMouseOverLink()
		{
			MouseOverLink.ResetFont();
			MouseOverLink.ResetForeColor();
		}

		/// <summary>
		/// Gets the style of disabled link.
		/// </summary>
		[C1Description("TopicLinkStatesStyle.DisabledLink", "Gets the style of the disabled link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicLinkStyle DisabledLink
		{
			get { return _disabledLink; }
		}

		internal bool ShouldSerializeDisabledLink()
		{
			return DisabledLink.ShouldSerializeFont() || DisabledLink.ShouldSerializeForeColor();
		}

		internal void ResetDisabledLink()
		{
			DisabledLink.ResetFont();
			DisabledLink.ResetForeColor();
		}

		/// <summary>
		/// Gets the style of pressed link.
		/// </summary>
		[C1Description("TopicLinkStatesStyle.PressedLink", "Gets the style of the pressed link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicLinkStyle PressedLink
		{
			get { return _pressedLink; }
		}

		internal bool ShouldSerializePressedLink()
		{
			return PressedLink.ShouldSerializeFont() || PressedLink.ShouldSerializeForeColor();
		}

		internal void ResetPressedLink()
		{
			PressedLink.ResetFont();
			PressedLink.ResetForeColor();
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An <see cref="Object"/> to compare with this instance.</param>
		/// <returns>True if obj is equal to this instance, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj is TopicLinkStatesStyle)
			{
				TopicLinkStatesStyle o = (TopicLinkStatesStyle) obj;
				return (DisabledLink.Equals(o.DisabledLink) && MouseOverLink.Equals(o.MouseOverLink)
					&& NormalLink.Equals(o.NormalLink) && PressedLink.Equals(o.PressedLink));
			}

			return false;
		}

		/// <summary>
		/// Get the hash code for this instance.
		/// </summary>
		/// <returns>Hash code for this instance.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
			return String.Format("Normal: {0}; MouseOver: {1}; Disabled: {2}; Pressed: {3}", NormalLink, MouseOverLink, DisabledLink, PressedLink);
		}

		internal void SetBar(C1TopicBar bar)
		{
			// The bar reference is handed to every state style so that each of them can raise
			// change notifications.
			this._disabledLink.SetBar(bar);
			this._mouseOverLink.SetBar(bar);
			this._normalLink.SetBar(bar);
			this._pressedLink.SetBar(bar);
		}

		/// <summary>
		/// Each link state is copied only when the source has changed it from its default.
		/// </summary>
		internal void UpdateStyle(TopicLinkStatesStyle style)
		{
			if (style.ShouldSerializeDisabledLink())
				this.DisabledLink.UpdateStyle(style.DisabledLink);
			if (style.ShouldSerializeMouseOverLink())
				this.MouseOverLink.UpdateStyle(style.MouseOverLink);
			if (style.ShouldSerializeNormalLink())
				this.NormalLink.UpdateStyle(style.NormalLink);
			if (style.ShouldSerializePressedLink())
				this.PressedLink.UpdateStyle(style.PressedLink);
		}
	}

	/// <summary>
	/// Represent link style (e.g. color, font) of the link.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicLinkStyle
	{
		private Color _foreColor;
		private Color _defaultForeColor;
		private Font _font;
		private Font _defaultFont;
		private C1TopicBar _bar;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicLinkStyle"/> class.
		/// </summary>
		/// <param name="font">The link font.</param>
		/// <param name="foreColor">The link forecolor.</param>
		public TopicLinkStyle(Font font, Color foreColor)
		{
			// The values passed to the constructor become the defaults that ShouldSerialize and
			// Reset compare against.
			this._font = this._defaultFont = font;
			this._foreColor = this._defaultForeColor = foreColor;
		}

		/// <summary>
		/// Gets or sets the foreground color of the link.
		/// </summary>
		[C1Description("TopicLinkStyle.ForeColor", "Gets or sets the foreground color of the link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				// The bar is notified only when the value actually changes and only after a bar
				// has been attached with SetBar.
				if (this._foreColor != value)
				{
					this._foreColor = value;
					if (_bar != null)
						this._bar.OnLinkStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}

		internal void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}

		/// <summary>
		/// Gets or sets the font of the link.
		/// </summary>
		[C1Description("TopicLinkStyle.Font", "Gets or sets the font of the link.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return _font; }
			set
			{
				// The font is compared by reference here, so assigning an equal but separate Font
				// object still counts as a change and raises the event.
				if (this._font != value)
				{
					this._font = value;
					if (_bar != null)
						this._bar.OnLinkStyleChanged(EventArgs.Empty);
				}
			}
		}
        
		internal bool ShouldSerializeFont()
		{
			// ShouldSerializeFont compares by value, so a separate Font with the same settings as
			// the default is not serialized.
			return !Font.Equals(_defaultFont);
		}

		internal void ResetFont()
		{
			Font = _defaultFont;
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An <see cref="Object"/> to compare with this instance.</param>
		/// <returns>True if obj is equal to this instance, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj is TopicLinkStyle)
			{
				TopicLinkStyle o = (TopicLinkStyle) obj;

				// Two link styles are equal only when both the font and the fore colour match.
				return Font.Equals(o.Font) ? ForeColor.Equals(o.ForeColor) : false;
			}

			return false;
		}

		/// <summary>
		/// Get the hash code for this instance.
		/// </summary>
		/// <returns>Hash code for this instance.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
			// This shows the font family, the point size and the colour name, for example "Tahoma,
			// 8.25pt; ForeColor: Blue".
			return String.Format("{0}, {1}pt; ForeColor: {2}", Font.FontFamily.Name, Font.Size.ToString() ,ForeColor.Name);
		}

		internal void SetBar(C1TopicBar bar)
		{
			this._bar = bar;
		}

		/// <summary>
		/// Only the source's font and colour that differ from its own defaults are copied across.
		/// </summary>
		internal void UpdateStyle(TopicLinkStyle style)
		{
			if (style.ShouldSerializeFont())
				this.Font = style.Font;
			if (style.ShouldSerializeForeColor())
				this.ForeColor = style.ForeColor;
		}
	}

	/// <summary>
	/// Represent caption style (e.g. color, font) of the page.
	///</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicPageCaptionStyle
	{
		private Color _backgroundColor;
		private Color _foreColor;
		private Color _arrowColor;
		private Font _font;
		private Color _defaultBackgroundColor;
		private Color _defaultForeColor;
		private Color _defaultArrowColor;
		private Font _defaultFont;
		private C1TopicBar _bar;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicPageCaptionStyle"/> class.
		/// </summary>
		/// <param name="foreColor">The foreground color of the caption.</param>
		/// <param name="font">The font of the caption.</param>
		/// <param name="backgroundColor">The background color of the caption.</param>
		/// <param name="arrowColor">The color of arrow indicator.</param>
		public TopicPageCaptionStyle(Color foreColor, Font font, Color backgroundColor, Color arrowColor)
		{
			// Each value given to the constructor is also stored as its default for reset and
			// serialization.
			this._foreColor = this._defaultForeColor = foreColor;
			this._arrowColor = this._defaultArrowColor = arrowColor;
			this._font = this._defaultFont = font;
			this._backgroundColor = this._defaultBackgroundColor = backgroundColor;
		}

		/// <summary>
		/// Gets or sets the foreground color of the page caption.
		/// </summary>
		[C1Description("TopicPageCaptionStyle.ForeColor", "Gets or sets the foreground color of the page caption.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (this._foreColor != value)
				{
					this._foreColor = value;
					if (_bar != null)
						this._bar.OnPageStyleChanged(EventArgs.Empty);
				}

			}
		}

		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}

		internal void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}

		/// <summary>
		/// Gets or sets the font of the page caption.
		/// </summary>
		[C1Description("TopicPageCaptionStyle.Font", "Gets or sets the font of the page caption.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return _font; }
			set
			{
				// This is a reference comparison, as with the link font, so an equal but distinct
				// Font still raises OnPageStyleChanged.
				if (this._font != value)
				{
					this._font = value;
					if (_bar != null)
						this._bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
        
		internal bool ShouldSerializeFont()
		{
			return !Font.Equals(_defaultFont);
		}

		internal void ReseеFont()
		{
			Font = _defaultFont;
		}

		/// <summary>
		/// Gets or sets the background color of the page caption.
		/// </summary>
		[C1Description("TopicPageCaptionStyle.BackgroundColor", "Gets or sets the background color of the page caption.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				if (this._backgroundColor != value)
				{
					this._backgroundColor = value;
					if (_bar != null)
						this._bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal bool ShouldSerializeBackgroundColor()
		{
			return !BackgroundColor.Equals(_defaultBackgroundColor);
		}

		internal void ResetBackgroundColor()
		{
			BackgroundColor = _defaultBackgroundColor;
		}

		/// <summary>
		/// Gets or sets the color of the arrow.
		/// </summary>
		[C1Description("TopicPageCaptionStyle.ArrowColor", "Gets or sets the color of the arrow.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ArrowColor
		{
			get { return _arrowColor; }
			set
			{
				if (this._arrowColor != value)
				{
					this._arrowColor = value;
					if (_bar != null)
						this._bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal bool ShouldSerializeArrowColor()
		{
			return !ArrowColor.Equals(_defaultArrowColor);
		}

		internal void ResetArrowColor()
		{
			this.ArrowColor = _defaultArrowColor;
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An <see cref="Object"/> to compare with this instance.</param>
		/// <returns>True if obj is equal to this instance, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj is TopicPageCaptionStyle)
			{
				TopicPageCaptionStyle o = (TopicPageCaptionStyle) obj;

				// The nested conditionals amount to a logical AND over the background, fore and
				// arrow colours and the font.
				return BackgroundColor.Equals(o.BackgroundColor) ? ForeColor.Equals(o.ForeColor) ? ArrowColor.Equals(o.ArrowColor) ? Font.Equals(o.Font) : false : false : false;
			}

			return false;
		}

		/// <summary>
		/// Get the hash code for this instance.
		/// </summary>
		/// <returns>Hash code for this instance.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
			return String.Format("BackgroundColor: {0}; ForeColor: {1}; ArrowColor: {2}; Font: {3}", BackgroundColor, ForeColor, ArrowColor, Font);
		}

		internal void SetBar(C1TopicBar bar)
		{
			this._bar = bar;
		}

		internal void UpdateStyle(TopicPageCaptionStyle style)
		{
			if (style.ShouldSerializeBackgroundColor())
				this.BackgroundColor = style.BackgroundColor;
			if (style.ShouldSerializeForeColor())
				this.ForeColor = style.ForeColor;
			if (style.ShouldSerializeArrowColor())
				this.ArrowColor = style.ArrowColor;
			if (style.ShouldSerializeFont())
				this.Font = style.Font;
		}

		/// <summary>
		/// The caption is serialized when any one of its four values differs from its default.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeBackgroundColor() || ShouldSerializeForeColor() || ShouldSerializeArrowColor() || ShouldSerializeFont();
		}

		/// <summary>
		/// Reset goes through the property setters, so the bar is notified for each value that
		/// changes back.
		/// </summary>
		internal void Reset()
		{
			ResetBackgroundColor();
			ResetForeColor();
			ResetArrowColor();
			ReseеFont();
		}
	}

	/// <summary>
	/// Represents appearance of pages depending on which state it is.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TopicPageStyle
	{
		private TopicPageCaptionStyle _normalCaption;
		private TopicPageCaptionStyle _mouseOverCaption;
		private TopicPageCaptionStyle _pressedCaption;
		private Color _backgroundColor;
		private Color _borderColor;
		private Color _defaultBackgroundColor;
		private Color _defaultBorderColor;
		private C1TopicBar _bar;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicPageStyle"/> class.
		/// </summary>
		/// <param name="normalTitle">The style of normal title.</param>
		/// <param name="mouseOverTitle">The style of title, when mouse cursor is over title.</param>
		/// <param name="pressedTitle">The pressed style of title.</param>
		/// <param name="backgroundColor">The background color of the page.</param>
		/// <param name="borderColor">The border color of the page.</param>
		public TopicPageStyle(TopicPageCaptionStyle normalTitle, TopicPageCaptionStyle mouseOverTitle, TopicPageCaptionStyle pressedTitle, Color backgroundColor, Color borderColor)
		{
			// The caption styles are kept by reference, so changes made to them through the
			// caller's objects also show up here.
			this._normalCaption = normalTitle;
			this._mouseOverCaption = mouseOverTitle;
			this._pressedCaption = pressedTitle;
			this._backgroundColor = this._defaultBackgroundColor = backgroundColor;
			this._borderColor = this._defaultBorderColor = borderColor;
		}

		/// <summary>
		/// Gets the style of caption page.
		/// </summary>
		[C1Description("TopicPageStyle.NormalCaption", "Gets the style of caption page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle NormalCaption
		{
			get { return _normalCaption; }
		}

		internal bool ShouldSerializeNormalCaption()
		{
			return NormalCaption.ShouldSerialize();
		}

		internal void ResetNormalCaption()
		{
			NormalCaption.Reset();
		}

		/// <summary>
		/// Gets the style of caption page when mouse cursor is over caption of page.
		/// </summary>
		[C1Description("TopicPageStyle.MouseOverCaption", "Gets the style of caption page when mouse cursor is over caption of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle MouseOverCaption
		{
			get { return _mouseOverCaption; }
		}

		internal bool ShouldSerializeMouseOverCaption()
		{
			return MouseOverCaption.ShouldSerialize();
		}

		internal void ResetMouseOverCaption()
		{
			MouseOverCaption.Reset();
		}

		/// <summary>
		/// Gets the pressed style of caption page.
		/// </summary>
		[C1Description("TopicPageStyle.PressedCaption", "Gets the pressed style of caption page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle PressedCaption
		{
			get { return _pressedCaption; }
		}

		internal bool ShouldSerializePressedCaption()
		{
			return PressedCaption.ShouldSerialize();
		}

		internal void ResetPressedCaption()
		{
			PressedCaption.Reset();
		}

		/// <summary>
		/// Gets the background color of page.
		/// </summary>
		[C1Description("TopicPageStyle.BackgroundColor", "Gets the background color of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				if (this._backgroundColor != value)
				{
					this._backgroundColor = value;
					if (_bar != null)
						this._bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal bool ShouldSerializeBackgroundColor()
		{
			return !BackgroundColor.Equals(_defaultBackgroundColor);
		}

		internal void ResetBackgroundColor()
		{
			BackgroundColor = _defaultBackgroundColor;
		}

		/// <summary>
		/// Gets the border color of page.
		/// </summary>
		[C1Description("TopicPageStyle.BorderColor", "Gets the border color of page.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				if (this._borderColor != value)
				{
					this._borderColor = value;
					if (_bar != null)
						this._bar.OnPageStyleChanged(EventArgs.Empty);
				}

			}
		}

		internal bool ShouldSerializeBorderColor()
		{
			return !BorderColor.Equals(_defaultBorderColor);
		}

		internal void ResetBorderColor()
		{
			BorderColor = _defaultBorderColor;
		}

		/// <summary>
		/// Returns a value indicating whether this instance is equal to a specified object.
		/// </summary>
		/// <param name="obj">An <see cref="Object"/> to compare with this instance.</param>
		/// <returns>True if obj is equal to this instance, false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (obj is TopicPageStyle)
			{
				TopicPageStyle o = (TopicPageStyle) obj;

				// The three captions, the border colour and the background colour must all match
				// for the page styles to be equal.
				return MouseOverCaption.Equals(o.MouseOverCaption) && NormalCaption.Equals(o.NormalCaption) && PressedCaption.Equals(o.PressedCaption) ? BorderColor.Equals(o.BorderColor) ? BackgroundColor.Equals(o.BackgroundColor) : false : false;
			}

			return false;
		}

		/// <summary>
		/// Get the hash code for this instance.
		/// </summary>
		/// <returns>Hash code for this instance.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="T:System.Object"/>.</returns>
		public override string ToString()
		{
			return String.Format("Normal: {0}; MouseOver: {1}; Pressed: {2}", NormalCaption, MouseOverCaption, PressedCaption);
		}

		internal void SetBar(C1TopicBar bar)
		{
			// The page's own bar is set first and then passed on to every caption, so their
			// setters can notify the same bar.
			this._bar = bar;
			this._mouseOverCaption.SetBar(bar);
			this._normalCaption.SetBar(bar);
			this._pressedCaption.SetBar(bar);
		}

		/// <summary>
		/// Each caption and colour is copied only where the source style has changed it from its
		/// default.
		/// </summary>
		internal void UpdateStyle(TopicPageStyle style)
		{
			if (style.ShouldSerializeMouseOverCaption())
				this.MouseOverCaption.UpdateStyle(style.MouseOverCaption);
			if (style.ShouldSerializeNormalCaption())	
				this.NormalCaption.UpdateStyle(style.NormalCaption);
			if (style.ShouldSerializePressedCaption())	
				this.PressedCaption.UpdateStyle(style.PressedCaption);
			if (style.ShouldSerializeBackgroundColor())
				this.BackgroundColor = style.BackgroundColor;
			if (style.ShouldSerializeBorderColor())
				this.BorderColor = style.BorderColor;
		}
	}
}
