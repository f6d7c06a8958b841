using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{	
	/// <summary>
	/// The TopicBarStyle specifies appearance for the links of C1TopicBar.
	/// </summary>
	[TypeConverter(typeof(TopicBarStyleConverter))]
	public class TopicBarStyle
	{		
		private TopicLinkStatesStyle _normalPage;
		private TopicLinkStatesStyle _specialPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopicBarStyle"/> class.
		/// </summary>
		public TopicBarStyle(Font normalFont, Color normalForeColor, Font mouseOverFont, Color mouseOverForeColor, Font disabledFont, Color disabledForeColor, Font pressedFont, Color pressedForeColor)
		{
			_normalPage = new TopicLinkStatesStyle(normalFont, normalForeColor, mouseOverFont, mouseOverForeColor, disabledFont, disabledForeColor, pressedFont, pressedForeColor);
			// The special page starts from the same fonts and colours as the normal page, so both
			// report nothing to serialize until one of them is changed.
			_specialPage = new TopicLinkStatesStyle(normalFont, normalForeColor, mouseOverFont, mouseOverForeColor, disabledFont, disabledForeColor, pressedFont, pressedForeColor);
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
		/// Gets the style of the links on page with special style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicBarStyle.SpecialPage", "Gets the style of the links on page with special style.")]
		public TopicLinkStatesStyle SpecialPage
		{
			get { return _specialPage; }
		}
		
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize any of the link styles.</returns>
		internal bool ShouldSerializeNormalPage()
		{
			// The designer finds this through its ShouldSerialize name. It returns true when any
			// one of the four link states differs from the default it was built with.
			return NormalPage.ShouldSerializeDisabledLink() || NormalPage.ShouldSerializeMouseOverLink() || NormalPage.ShouldSerializeNormalLink() 
				|| NormalPage.ShouldSerializePressedLink();
		}
		
		/// <summary>
		/// Resets the link styles of the normal page.
		/// </summary>
		private void ResetNormalPage()
		{
			_normalPage.ResetDisabledLink();
			_normalPage.ResetMouseOverLink();
			_normalPage.ResetNormalLink();
			_normalPage.ResetPressedLink();
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize any of the link styles.</returns>
		internal bool ShouldSerializeSpecialPage()
		{
			return SpecialPage.ShouldSerializeDisabledLink() || SpecialPage.ShouldSerializeMouseOverLink() || SpecialPage.ShouldSerializeNormalLink() 
				|| SpecialPage.ShouldSerializePressedLink();
		}
		
		/// <summary>
		/// Resets the link styles of the special page.
		/// </summary>
		private void ResetSpecialPage()
		{
			_specialPage.ResetDisabledLink();
			_specialPage.ResetMouseOverLink();
			_specialPage.ResetNormalLink();
			_specialPage.ResetPressedLink();
		}

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare to the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if(!(obj is TopicBarStyle))
				return false;
			TopicBarStyle style = (TopicBarStyle)obj;
			return NormalPage.Equals(style.NormalPage) && SpecialPage.Equals(style.SpecialPage);
		}

	    /// <summary>
        /// Serves as a hash function for a particular type
        /// </summary>
        /// <returns>Returns hash code.</returns>
		public override int GetHashCode()
		{
			// Equals compares values but the hash is the reference hash. Two equal styles can
			// therefore hash differently, so they should not be used as keys in a hashed
			// collection.
			return base.GetHashCode ();
		}

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return base.ToString ();
		}
			
		/// <summary>
		/// Sets owner on nested objects.
		/// </summary>
		/// <param name="bar">Topic bar.</param>
		internal void SetBar(C1TopicBar bar)
		{
			_normalPage.SetBar(bar);
			_specialPage.SetBar(bar);
		}

		/// <summary>
		/// Updates the style from another style.
		/// </summary>
		/// <param name="style">New style.</param>
		internal void UpdateStyle(TopicBarStyle style)
		{
			// Only the values that differ from the source's own defaults are copied. A page left
			// at its defaults keeps whatever this style already holds.
			if (style.ShouldSerializeNormalPage())
				NormalPage.UpdateStyle(style.NormalPage);
			if (style.ShouldSerializeSpecialPage())
				SpecialPage.UpdateStyle(style.SpecialPage);
		}
	}

	public class TopicBarStyleConverter : ExpandableObjectConverter 
	{
		/// <summary> 
		/// Determines whether the converter can convert to the specified type. 
		/// </summary> 
		/// <param name="context">The design-time service container.</param> 
		/// <param name="destinationType">Destination type.</param> 
		/// <returns>true if the destinationType is TopicBarStyle; otherwise 
		/// the result of the default check.</returns> 
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// When the target type is TopicBarStyle, this claims the conversion is possible. The
			// actual conversion is left to the base converter.
			if (destinationType == typeof(TopicBarStyle))
				return true;
			return base.CanConvertTo (context, destinationType);
		}

		/// <summary> 
		/// Gets the string representation of a TopicBarStyle if destination type is a string. 
		/// Otherwise uses the default conversion. 
		/// </summary> 
		/// <param name="context">The design-time service container.</param> 
		/// <param name="culture">Specifies the property value culture information.</param> 
		/// <param name="value">The object to convert.</param> 
		/// <param name="destinationType">The type to convert value to.</param> 
		/// <returns>The string representation of the style if destination 
		/// type is a string; the result of conversion otherwise.</returns> 
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is TopicBarStyle)
				return ((TopicBarStyle)value).ToString();
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}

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
		public TopicLinkStatesStyle(Font normalFont, Color normalForeColor, Font mouseOverFont, Color mouseOverForeColor, Font disabledFont, Color disabledForeColor, 
			Font pressedFont, Color pressedForeColor)
		{
			_normalLink = new TopicLinkStyle(normalFont, normalForeColor);
			_mouseOverLink = new TopicLinkStyle(mouseOverFont, mouseOverForeColor);
			_disabledLink = new TopicLinkStyle(disabledFont, disabledForeColor);
			_pressedLink = new TopicLinkStyle(pressedFont, pressedForeColor);
		}

		/// <summary>
		/// Gets the style of the link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicLinkStatesStyle.NormalLink", "Gets the style of the link.")]
		public TopicLinkStyle NormalLink
		{
			get { return _normalLink; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or foreground color.</returns>
		internal bool ShouldSerializeNormalLink()
		{
			return NormalLink.ShouldSerializeFont() || NormalLink.ShouldSerializeForeColor();
		}
		
		/// <summary>
		/// Resets normal link style.
		/// </summary>
		internal void ResetNormalLink()
		{
			NormalLink.ResetFont();
			NormalLink.ResetForeColor();
		}

		/// <summary>
		/// Gets the style of the link when mouse cursor is over link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicLinkStatesStyle.MouseOverLink", "Gets the style of the link when mouse cursor is over link.")]
		public TopicLinkStyle MouseOverLink
		{
			get { return _mouseOverLink; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or foreground color.</returns>
		internal bool ShouldSerializeMouseOverLink()
		{
			return MouseOverLink.ShouldSerializeFont() || MouseOverLink.ShouldSerializeForeColor();
		}
		
		/// <summary>
		/// Resets mouse over link style.
		/// </summary>
		internal void ResetMouseOverLink()
		{
			MouseOverLink.ResetFont();
			MouseOverLink.ResetForeColor();
		}

		/// <summary>
		/// Gets the style of the disabled link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicLinkStatesStyle.DisabledLink", "Gets the style of the disabled link.")]
		public TopicLinkStyle DisabledLink
		{
			get { return _disabledLink; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or foreground color.</returns>
		internal bool ShouldSerializeDisabledLink()
		{
			return DisabledLink.ShouldSerializeFont() || DisabledLink.ShouldSerializeForeColor();
		}
		
		/// <summary>
		/// Resets disabled link style.
		/// </summary>
		internal void ResetDisabledLink()
		{
			DisabledLink.ResetFont();
			DisabledLink.ResetForeColor();
		}

		/// <summary>
		/// Gets the style of the pressed link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicLinkStatesStyle.PressedLink", "Gets the style of the pressed link.")]
		public TopicLinkStyle PressedLink
		{
			get { return _pressedLink; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or foreground color.</returns>
		internal bool ShouldSerializePressedLink()
		{
			return PressedLink.ShouldSerializeFont() || PressedLink.ShouldSerializeForeColor();
		}
		
		/// <summary>
		/// Resets pressed link style.
		/// </summary>
		internal void ResetPressedLink()
		{
			PressedLink.ResetFont();
			PressedLink.ResetForeColor();
		}
				
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare to the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if(!(obj is TopicLinkStatesStyle))
				return false;
			TopicLinkStatesStyle style = (TopicLinkStatesStyle)obj;
			return DisabledLink.Equals(style.DisabledLink) && MouseOverLink.Equals(style.MouseOverLink) && NormalLink.Equals(style.NormalLink) 
				&& PressedLink.Equals(style.PressedLink);
		}

		/// <summary>
		/// Serves as a hash function for a particular type
		/// </summary>
		/// <returns>Returns hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return string.Format("Normal: {0}; MouseOver: {1}; Disabled: {2}; Pressed: {3}", NormalLink, MouseOverLink, DisabledLink, PressedLink);
		}

		/// <summary>
		/// Sets owner on nested objects.
		/// </summary>
		/// <param name="bar">Topic bar.</param>
		internal void SetBar(C1TopicBar bar)
		{
			_disabledLink.SetBar(bar);
			_mouseOverLink.SetBar(bar);
			_normalLink.SetBar(bar);
			_pressedLink.SetBar(bar);
		}

		/// <summary>
		/// Updates the style from another style.
		/// </summary>
		/// <param name="style">New style.</param>
		internal void UpdateStyle(TopicLinkStatesStyle style)
		{
			if (style.ShouldSerializeDisabledLink())
				DisabledLink.UpdateStyle(style.DisabledLink);
			if (style.ShouldSerializeMouseOverLink())
				MouseOverLink.UpdateStyle(style.MouseOverLink);
			if (style.ShouldSerializeNormalLink())
				NormalLink.UpdateStyle(style.NormalLink);
			if (style.ShouldSerializePressedLink())
				PressedLink.UpdateStyle(style.PressedLink);
		}
	}

	/// <summary>
	/// The TopicLinkStyle specifies appearance for a link.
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
		public TopicLinkStyle(Font font, Color foreColor)
		{
			// The values passed in become both the current value and the default. Reset and
			// ShouldSerialize both measure against this default.
			_font = _defaultFont = font;
			_foreColor = _defaultForeColor = foreColor;
		}
		
		/// <summary>
		/// Gets or sets the foreground color of the link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicLinkStyle.ForeColor", "Gets or sets the foreground color of the link.")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				// A change is reported only when the value really differs. Assigning the same
				// colour raises no event on the bar.
				if (_foreColor != value)
				{
					_foreColor = value;
					// Before SetBar is called there is no owner, so changes are stored but not
					// reported.
					if (_bar != null)
						_bar.OnLinkStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize foreground color.</returns>
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}
		
		/// <summary>
		/// Resets foreground color.
		/// </summary>
		internal void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}

		/// <summary>
		/// Gets or sets the font of the link.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicLinkStyle.Font", "Gets or sets the font of the link.")]
		public Font Font
		{
			get { return _font; }
			set
			{
				// This compares references, not values. A new Font equal in value to the current
				// one still counts as a change and notifies the bar.
				if (_font != value)
				{
					_font = value;
					if (_bar != null)
						_bar.OnLinkStyleChanged (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font.</returns>
		internal bool ShouldSerializeFont()
		{
			// Font.Equals compares by value, so an equal font built separately is not serialized.
			// Font is never null-checked, and a null font here throws.
			return !Font.Equals(_defaultFont);
		}
		
		/// <summary>
		/// Resets font.
		/// </summary>
		internal void ResetFont()
		{
			Font = _defaultFont;
		}
	
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare to the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is TopicLinkStyle))
				return false;
			TopicLinkStyle style = (TopicLinkStyle)obj;
			if (Font.Equals(style.Font))
				return ForeColor.Equals(style.ForeColor);
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type
		/// </summary>
		/// <returns>Returns hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// This reads Font.FontFamily, so it throws if Font is null. An example result is
			// "Arial, 8.25pt; ForeColor: Blue".
			return string.Format("{0}, {1}pt; ForeColor: {2}", Font.FontFamily.Name, Font.Size.ToString(), ForeColor.Name);
		}

		/// <summary>
		/// Sets owner of the style.
		/// </summary>
		/// <param name="bar">Topic bar.</param>
		internal void SetBar(C1TopicBar bar)
		{
			_bar = bar;
		}


		internal void UpdateStyle(TopicLinkStyle style)
		{
			// The source's own defaults decide what is copied, not this instance's. A value the
			// source left at its default is not applied here.
			if (style.ShouldSerializeFont())
				Font = style.Font;
			if (style.ShouldSerializeForeColor())
				ForeColor = style.ForeColor;
		}
	}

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
		public TopicPageCaptionStyle(Color foreColor, Font font, Color backgroundColor, Color arrowColor)
		{
			_foreColor = _defaultForeColor = foreColor;
			_arrowColor = _defaultArrowColor = arrowColor;
			_font = _defaultFont = font;
			_backgroundColor = _defaultBackgroundColor = backgroundColor;
		}
		
		/// <summary>
		/// Gets or sets the foreground color of the page caption.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicPageCaptionStyle.ForeColor", "Gets or sets the foreground color of the page caption.")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (_foreColor != value)
				{
					_foreColor = value;
					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize foreground color.</returns>
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}
		
		/// <summary>
		/// Resets foreground color.
		/// </summary>
		internal void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}

		/// <summary>
		/// Gets or sets the font of the page caption.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicPageCaptionStyle.Font", "Gets or sets the font of the page caption.")]
		public Font Font
		{
			get { return _font; }
			set
			{
				if (_font != value)
				{
					_font = value;
					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font.</returns>
		internal bool ShouldSerializeFont()
		{
			return !Font.Equals(_defaultFont);
		}
		
		/// <summary>
		/// Resets font.
		/// </summary>
		internal void ResetFont()
		{
			Font = _defaultFont;
		}

		/// <summary>
		/// Gets or sets the background color of the page caption.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicPageCaptionStyle.BackgroundColor", "Gets or sets the background color of the page caption.")]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize background color.</returns>
		internal bool ShouldSerializeBackgroundColor()
		{
			return !BackgroundColor.Equals(_defaultBackgroundColor);
		}
		
		/// <summary>
		/// Resets background color.
		/// </summary>
		internal void ResetBackgroundColor()
		{
			BackgroundColor = _defaultBackgroundColor;
		}

		/// <summary>
		/// Gets or sets the color of the arrow.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicPageCaptionStyle.ArrowColor", "Gets or sets the color of the arrow.")]
		public Color ArrowColor
		{
			get { return _arrowColor; }
			set
			{
				if (_arrowColor != value)
				{
					_arrowColor = value;
					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize arrow color.</returns>
		internal bool ShouldSerializeArrowColor()
		{
			return !ArrowColor.Equals(_defaultArrowColor);
		}
		
		/// <summary>
		/// Resets arrow color.
		/// </summary>
		internal void ResetArrowColor()
		{
			ArrowColor = _defaultArrowColor;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare to the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if(!(obj is TopicPageCaptionStyle))
				return false;

			TopicPageCaptionStyle style = (TopicPageCaptionStyle)obj;
			if (BackgroundColor.Equals(style.BackgroundColor) && ForeColor.Equals(style.ForeColor) && ArrowColor.Equals(style.ArrowColor))
				return Font.Equals(style.Font);
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type
		/// </summary>
		/// <returns>Returns hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return string.Format("BackgroundColor: {0}; ForeColor: {1}; ArrowColor: {2}; Font: {3}", this.BackgroundColor, this.ForeColor, this.ArrowColor, this.Font);
		}


		/// <summary>
		/// Sets owner of the style.
		/// </summary>
		/// <param name="bar">Topic bar.</param>
		internal void SetBar(C1TopicBar bar)
		{
			_bar = bar;
		}

		/// <summary>
		/// Updates the style from another style.
		/// </summary>
		/// <param name="style">New style.</param>
		internal void UpdateStyle(TopicPageCaptionStyle style)
		{
			if (style.ShouldSerializeBackgroundColor())
				BackgroundColor = style.BackgroundColor;
			if (style.ShouldSerializeForeColor())
				ForeColor = style.ForeColor;
			if (style.ShouldSerializeArrowColor())
				ArrowColor = style.ArrowColor;
			if (style.ShouldSerializeFont())
				Font = style.Font;
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if the values of the properties should be serialized.</returns>
		internal bool ShouldSerialize()
		{
			// This is true if any one of the four caption values differs from its default.
			// TopicPageStyle uses it for each caption state.
			return ShouldSerializeBackgroundColor() || ShouldSerializeForeColor() || ShouldSerializeArrowColor() || ShouldSerializeFont();
		}
		
		/// <summary>
		/// Resets properties of TopicPageCaptionStyle.
		/// </summary>
		internal void Reset()
		{
			// Each reset goes through the property setter. The bar is therefore notified once for
			// each value that actually changes, which is up to four times.
			ResetBackgroundColor();
			ResetForeColor();
			ResetArrowColor();
			ResetFont();
		}
	}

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
		public TopicPageStyle(TopicPageCaptionStyle normalTitle, TopicPageCaptionStyle mouseOverTitle, TopicPageCaptionStyle pressedTitle, Color backgroundColor, Color borderColor)
		{
			// The caption styles are stored as given, not copied. A caption object passed to more
			// than one page style is shared by all of them.
			_normalCaption = normalTitle;
			_mouseOverCaption = mouseOverTitle;
			_pressedCaption = pressedTitle;
			_backgroundColor = _defaultBackgroundColor = backgroundColor;
			_borderColor = _defaultBorderColor = borderColor;
		}

		/// <summary>
		/// Gets the style of caption page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicPageStyle.NormalCaption", "Gets the style of caption page.")]
		public TopicPageCaptionStyle NormalCaption
		{
			get { return _normalCaption; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or colors.</returns>
		internal bool ShouldSerializeNormalCaption()
		{
			return NormalCaption.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets normal caption style.
		/// </summary>
		internal void ResetNormalCaption()
		{
			NormalCaption.Reset();
		}

		/// <summary>
		/// Gets the style of caption page when mouse cursor is over caption of page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicPageStyle.MouseOverCaption", "Gets the style of caption page when mouse cursor is over caption of page.")]
		public TopicPageCaptionStyle MouseOverCaption
		{
			get { return _mouseOverCaption; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or colors.</returns>
		internal bool ShouldSerializeMouseOverCaption()
		{
			return MouseOverCaption.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets mouse over caption style.
		/// </summary>
		internal void ResetMouseOverCaption()
		{
			MouseOverCaption.Reset();
		}

		/// <summary>
		/// Gets the pressed style of caption page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("TopicPageStyle.PressedCaption", "Gets the pressed style of caption page.")]
		public TopicPageCaptionStyle PressedCaption
		{
			get { return _pressedCaption; }
		}	
	
		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize font or colors.</returns>
		internal bool ShouldSerializePressedCaption()
		{
			return PressedCaption.ShouldSerialize();
		}
		
		/// <summary>
		/// Resets pressed caption style.
		/// </summary>
		internal void ResetPressedCaption()
		{
			PressedCaption.Reset();
		}

		/// <summary>
		/// Gets the background color of page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicPageStyle.BackgroundColor", "Gets the background color of page.")]
		public Color BackgroundColor
		{
			get { return _backgroundColor; }
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize background color.</returns>
		internal bool ShouldSerializeBackgroundColor()
		{
			return !BackgroundColor.Equals(_defaultBackgroundColor);
		}
		
		/// <summary>
		/// Resets background color.
		/// </summary>
		internal void ResetBackgroundColor()
		{
			BackgroundColor = _defaultBackgroundColor;
		}

		/// <summary>
		/// Gets the border color of page.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("TopicPageStyle.BorderColor", "Gets the border color of page.")]
		public Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;
					if (_bar != null)
						_bar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Checks if must be serialized or not.
		/// </summary>
		/// <returns>Returns true if must serialize border color.</returns>
		internal bool ShouldSerializeBorderColor()
		{
			return !BorderColor.Equals(_defaultBorderColor);
		}
		
		/// <summary>
		/// Resets border color.
		/// </summary>
		internal void ResetBorderColor()
		{
			BorderColor = _defaultBorderColor;
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare to the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is TopicPageStyle))
				return false;

			TopicPageStyle style = (TopicPageStyle)obj;
			if (MouseOverCaption.Equals(style.MouseOverCaption) && NormalCaption.Equals(style.NormalCaption) && PressedCaption.Equals(style.PressedCaption))
			{
				if (BorderColor.Equals(style.BorderColor))
					return BackgroundColor.Equals(style.BackgroundColor);
			}

			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type
		/// </summary>
		/// <returns>Returns hash code.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return string.Format("Normal: {0}; MouseOver: {1}; Pressed: {2}", NormalCaption, MouseOverCaption, PressedCaption);
		}

		/// <summary>
		/// Sets owner on nested objects.
		/// </summary>
		/// <param name="bar">Topic bar.</param>
		internal void SetBar(C1TopicBar bar)
		{
			// The owner is set on this page before its captions. After this call, changes to
			// either the page colours or the captions reach the bar.
			_bar = bar;
			_mouseOverCaption.SetBar(bar);
			_normalCaption.SetBar(bar);
			_pressedCaption.SetBar(bar);
		}

		/// <summary>
		/// Updates the style from another style.
		/// </summary>
		/// <param name="style">New style.</param>
		internal void UpdateStyle(TopicPageStyle style)
		{
			// As in the link styles, only the captions and colours that the source has changed
			// from its defaults are copied.
			if (style.ShouldSerializeMouseOverCaption())
				MouseOverCaption.UpdateStyle(style.MouseOverCaption);
			if (style.ShouldSerializeNormalCaption())
				NormalCaption.UpdateStyle(style.NormalCaption);
			if (style.ShouldSerializePressedCaption())
				PressedCaption.UpdateStyle(style.PressedCaption);
			if (style.ShouldSerializeBackgroundColor())
				BackgroundColor = style.BackgroundColor;
			if (style.ShouldSerializeBorderColor())
				BorderColor = style.BorderColor;
		}
	}

	#region C1Stack
	
	/// <summary>
	/// Stack is a very useful data structure. This class provides stack facilities to store items
	/// by pushing an item onto the top of the stack and popping the topmost item off.
	/// </summary>
	public class C1Stack : ArrayList
	{	
		/// <summary>
		/// pushes the given object onto the top of the internal C1Stack.
		/// </summary>
		/// <param name="o">The object that will be pushed onto the C1Stack.</param>
		public void Push(object o)
		{
			this.Add(o);
		}

		/// <summary>
		/// removes and returns the top object in the stack. If the stack is
		/// empty, the ArrayList throws an exception.
		/// </summary>
		/// <returns>Object popped from top of the stack.</returns>
		public object Pop()
		{
			// When the stack is empty the index is -1, and the indexer throws
			// ArgumentOutOfRangeException.
			int index = Count - 1;
			object obj = this[index];
			// The top of the stack is the last element of the list, so removing it shifts no other
			// items.
			this.RemoveAt(index);
			return obj;
		}

		/// <summary>
		/// returns the top object on the stack without removing it. If
		/// the stack is empty, it returns null.
		/// </summary>
		/// <returns>The top object, or null if the stack is empty.</returns>
		public object Peek()
		{
			// Unlike Pop, this returns null when the stack is empty. A null that was pushed looks
			// the same as an empty stack.
			int index = Count - 1;
			return (index < 0) ? null : this[index];
		}

		/// <summary>
		/// read-only property that is equivalent to Peek.
		/// </summary>
		public object Top
		{
			get 
			{ 
				return Peek();
			}
		}

		/// <summary>
		/// read_only property that returns the number of items currently in the stack. If the
		/// list is empty, it will return 0.
		/// </summary>
		public int Length
		{
			get
			{
				return this.Count;
			}
		}

		/// <summary>
		/// read-only property that returns true if the stack is empty.
		/// (Same as Count == 0)
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return  this.Count == 0;
			}
		}

		/// <summary>
		/// Indicates whether an index (0, 1, 2, etc...) is within the range
		/// of the stack contents.
		/// </summary>
		/// <param name="idx">Index of the item in the stack to be checked.</param>
		/// <returns>true if the index is within bounds; otherwise, false.</returns>
		public bool IsIndexInBounds(int idx)
		{
			// Indexes count from the bottom of the stack. 0 is the first item pushed and Count - 1
			// is the top.
			return (idx>=0 && idx<this.Count);
		}
	}
	
	#endregion
}
