/*
 * Holds the fonts and colors a C1TopicBar uses for its links and page captions, plus a small
 * list-backed stack and a set of DPI scaling helpers. The style classes nest: TopicBarStyle owns
 * two TopicLinkStatesStyle objects, each of which owns four TopicLinkStyle objects, while
 * TopicPageStyle holds three TopicPageCaptionStyle objects and two colors of its own. Each leaf
 * value remembers the value it was constructed with, and the ShouldSerialize and Reset pairs
 * compare against that value or restore it. CopyFrom copies only the values the source has changed
 * from its own defaults. Setters notify the owning C1TopicBar only after SetOwner has been passed
 * down the tree. DpiScaling converts integers, points, sizes, rectangles and paddings using either
 * a control's own Factor or a process-wide cached monitor DPI measured against 96.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	#region TopicBarStyle
	/// <summary>
	/// Top of the link style tree, with one set of link state styles for ordinary pages and one for
	/// pages with special style; the converter makes it expandable in the property grid.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(TopicBarStyleConverter))]
	public class TopicBarStyle
	{
		#region ** fields
		/// <summary>
		/// Both fields are assigned only in the constructor and have no setters, so the same
		/// objects live as long as this style and callers change them in place.
		/// </summary>
		private TopicLinkStatesStyle _normalPage;
		private TopicLinkStatesStyle _specialPage;
		#endregion

		public TopicBarStyle(System.Drawing.Font normalFont, System.Drawing.Color normalForeColor, System.Drawing.Font mouseOverFont, System.Drawing.Color mouseOverForeColor, System.Drawing.Font disabledFont, System.Drawing.Color disabledForeColor, System.Drawing.Font pressedFont, System.Drawing.Color pressedForeColor)
		{
			// Both pages get identical arguments but separate TopicLinkStatesStyle instances, so
			// editing one page's styles leaves the other's untouched; the Font objects themselves
			// are shared by reference.
			_normalPage = new TopicLinkStatesStyle(normalFont, normalForeColor, mouseOverFont, mouseOverForeColor, disabledFont, disabledForeColor, pressedFont, pressedForeColor);
			_specialPage = new TopicLinkStatesStyle(normalFont, normalForeColor, mouseOverFont, mouseOverForeColor, disabledFont, disabledForeColor, pressedFont, pressedForeColor);
		}

		#region ** public properties

		/// <summary>
		/// Read-only; Content visibility makes the designer write the nested link style values
		/// instead of assigning a new object.
		/// </summary>
		[C1.Win.CalviNix.Localization.C1Description("TopicBarStyle.NormalPage", "Gets the style of the links on page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicLinkStatesStyle NormalPage
		{
			get 
			{
				return _normalPage;
			}
		}
		/// <summary>
		/// True when any of the four link states on the normal page has a font or color that
		/// differs from its construction value; CopyFrom relies on this to skip untouched pages.
		/// </summary>
		internal bool ShouldSerializeNormalPage()
		{
			return NormalPage.ShouldSerializeDisabledLink() || NormalPage.ShouldSerializeMouseOverLink() || NormalPage.ShouldSerializeNormalLink() || NormalPage.ShouldSerializePressedLink();
		}
		/// <summary>
		/// Restores all four states to their construction values; each reset goes through a
		/// property setter, so the owner is notified only for values that actually change.
		/// </summary>
		private void ResetNormalPage()
		{
			_normalPage.ResetDisabledLink();
			_normalPage.ResetMouseOverLink();
			_normalPage.ResetNormalLink();
			_normalPage.ResetPressedLink();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicBarStyle.SpecialPage", "Gets the style of the links on page with special style.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicLinkStatesStyle SpecialPage
		{
			get 
			{
				return _specialPage;
			}
		}
		/// <summary>
		/// Same aggregate test as ShouldSerializeNormalPage, applied to the special page.
		/// </summary>
		internal bool ShouldSerializeSpecialPage()
		{
			return SpecialPage.ShouldSerializeDisabledLink() || SpecialPage.ShouldSerializeMouseOverLink() || SpecialPage.ShouldSerializeNormalLink() || SpecialPage.ShouldSerializePressedLink();
		}
		private void ResetSpecialPage()
		{
			_specialPage.ResetDisabledLink();
			_specialPage.ResetMouseOverLink();
			_specialPage.ResetNormalLink();
			_specialPage.ResetPressedLink();
		}
		#endregion

		#region ** object overrides
		/// <summary>
		/// Equal when both pages match state by state, which ends in comparing each link's font and
		/// color; a null or differently typed argument fails the type test and returns false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is TopicBarStyle))
				return false;

			TopicBarStyle val = obj as TopicBarStyle;
			return NormalPage.Equals(val.NormalPage) && SpecialPage.Equals(val.SpecialPage);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		/// <summary>
		/// Uses object's ToString, so the text is the class's full name, which is what
		/// TopicBarStyleConverter shows as the property's text.
		/// </summary>
		public override string ToString()
		{
			return base.ToString ();
		}
		#endregion
		
		#region ** internal

		/// <summary>
		/// Passes the owner down to all eight TopicLinkStyle leaves (two pages times four states);
		/// until this runs, their setters change values without notifying anyone.
		/// </summary>
		internal void SetOwner(C1TopicBar topicBar)
		{
			_normalPage.SetOwner(topicBar);
			_specialPage.SetOwner(topicBar);
		}

		/// <summary>
		/// Merges src into this instance: a page is copied only if src changed something on it, and
		/// inside it only changed states and changed font or color values are copied, so values src
		/// left at default keep whatever this instance holds.
		/// </summary>
		internal void CopyFrom(TopicBarStyle src)
		{
			if (src.ShouldSerializeNormalPage())
			{
				NormalPage.CopyFrom(src.NormalPage);
			}
			if (src.ShouldSerializeSpecialPage())
			{
				SpecialPage.CopyFrom(src.SpecialPage);
			}
		}
		#endregion
	}

	/// <summary>
	/// Expandable converter that also reports it can convert to TopicBarStyle itself and renders a
	/// TopicBarStyle as text through its ToString.
	/// </summary>
	public class TopicBarStyleConverter : System.ComponentModel.ExpandableObjectConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(TopicBarStyle))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Any other value or destination type falls back to the base converter.
			if (destinationType == typeof(string) && value is TopicBarStyle)
				return ((TopicBarStyle)value).ToString();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Groups the four visual states of a link (normal, mouse over, disabled, pressed), each a
	/// separate TopicLinkStyle built from the matching font and color pair of the constructor.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TopicLinkStatesStyle
	{
		#region ** fields
		private TopicLinkStyle _normalTopicLinkStyle;
		private TopicLinkStyle _mouseOverTopicLinkStyle;
		private TopicLinkStyle _disabledTopicLinkStyle;
		private TopicLinkStyle _pressedTopicLinkStyle;
		#endregion

		public TopicLinkStatesStyle(System.Drawing.Font normalFont, System.Drawing.Color normalForeColor, System.Drawing.Font mouseOverFont, System.Drawing.Color mouseOverForeColor, System.Drawing.Font disabledFont, System.Drawing.Color disabledForeColor, System.Drawing.Font pressedFont, System.Drawing.Color pressedForeColor)
		{
			_normalTopicLinkStyle = new TopicLinkStyle(normalFont, normalForeColor);
			_mouseOverTopicLinkStyle = new TopicLinkStyle(mouseOverFont, mouseOverForeColor);
			_disabledTopicLinkStyle = new TopicLinkStyle(disabledFont, disabledForeColor);
			_pressedTopicLinkStyle = new TopicLinkStyle(pressedFont, pressedForeColor);
		}

		#region ** public properties

		[C1.Win.CalviNix.Localization.C1Description("TopicLinkStatesStyle.NormalLink", "Gets the style of the link.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicLinkStyle NormalLink
		{
			get 
			{
				return _normalTopicLinkStyle;
			}
		}
		/// <summary>
		/// True when this state's font or color differs from the value it was constructed with.
		/// </summary>
		internal bool ShouldSerializeNormalLink()
		{
			return NormalLink.ShouldSerializeFont() ||
				NormalLink.ShouldSerializeForeColor();
		}
		internal void ResetNormalLink()
		{
			NormalLink.ResetFont();
			NormalLink.ResetForeColor();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicLinkStatesStyle.MouseOverLink", "Gets the style of the link when mouse cursor is over link.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicLinkStyle MouseOverLink
		{
			get 
			{
				return _mouseOverTopicLinkStyle;
			}
		}
		internal bool ShouldSerializeMouseOverLink()
		{
			return MouseOverLink.ShouldSerializeFont() ||
				MouseOverLink.ShouldSerializeForeColor();
		}
		internal void ResetMouseOverLink()
		{
			MouseOverLink.ResetFont();
			MouseOverLink.ResetForeColor();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicLinkStatesStyle.DisabledLink", "Gets the style of the disabled link.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicLinkStyle DisabledLink
		{
			get 
			{
				return _disabledTopicLinkStyle;
			}
		}
		internal bool ShouldSerializeDisabledLink()
		{
			return DisabledLink.ShouldSerializeFont() ||
				DisabledLink.ShouldSerializeForeColor();
		}
		internal void ResetDisabledLink()
		{
			DisabledLink.ResetFont();
			DisabledLink.ResetForeColor();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicLinkStatesStyle.PressedLink", "Gets the style of the pressed link.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicLinkStyle PressedLink
		{
			get 
			{
				return _pressedTopicLinkStyle;
			}
		}
		internal bool ShouldSerializePressedLink()
		{
			return PressedLink.ShouldSerializeFont() ||
				PressedLink.ShouldSerializeForeColor();
		}
		internal void ResetPressedLink()
		{
			PressedLink.ResetFont();
			PressedLink.ResetForeColor();
		}
		#endregion

		#region ** object overrides
		/// <summary>
		/// All four states must match; each comparison is TopicLinkStyle.Equals, which compares
		/// font and color values.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is TopicLinkStatesStyle))
				return false;

			TopicLinkStatesStyle val = obj as TopicLinkStatesStyle;
			return DisabledLink.Equals(val.DisabledLink) && MouseOverLink.Equals(val.MouseOverLink) && NormalLink.Equals(val.NormalLink) && PressedLink.Equals(val.PressedLink);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Each placeholder calls TopicLinkStyle.ToString, which gives family, size and color
			// name for one state.
			return string.Format("Normal: {0}; MouseOver: {1}; Disabled: {2}; Pressed: {3}", NormalLink, MouseOverLink, DisabledLink, PressedLink);
		}
		#endregion

		#region ** internal

		/// <summary>
		/// Hands the owner to each of the four leaf styles; this class keeps no owner reference of
		/// its own.
		/// </summary>
		internal void SetOwner(C1TopicBar topicBar)
		{
			_disabledTopicLinkStyle.SetOwner(topicBar);
			_mouseOverTopicLinkStyle.SetOwner(topicBar);
			_normalTopicLinkStyle.SetOwner(topicBar);
			_pressedTopicLinkStyle.SetOwner(topicBar);
		}

		/// <summary>
		/// Copies a state only when src changed it, and TopicLinkStyle.CopyFrom then copies only
		/// the changed font or color, so unchanged source values never overwrite this instance.
		/// </summary>
		internal void CopyFrom(TopicLinkStatesStyle src)
		{
			if (src.ShouldSerializeDisabledLink())
			{
				this.DisabledLink.CopyFrom(src.DisabledLink);
			}
			if (src.ShouldSerializeMouseOverLink())
			{
				this.MouseOverLink.CopyFrom(src.MouseOverLink);
			}
			if (src.ShouldSerializeNormalLink())
			{
				this.NormalLink.CopyFrom(src.NormalLink);
			}
			if (src.ShouldSerializePressedLink())
			{
				this.PressedLink.CopyFrom(src.PressedLink);
			}
		}
		#endregion
	}

	/// <summary>
	/// Leaf style of one link state: a font and a foreground color, each paired with the value
	/// given to the constructor, which serves as the default for serialization and reset.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TopicLinkStyle
	{
		#region ** fields
		/// <summary>
		/// _font and _foreColor are the current values; the _default fields are written only in the
		/// constructor and never change afterwards.
		/// </summary>
		private System.Drawing.Font _font;
		private System.Drawing.Font _defaultFont;
		private System.Drawing.Color _foreColor;
		private System.Drawing.Color _defaultForeColor;
		/// <summary>
		/// Owner to notify on change; null until SetOwner runs, and while null the setters only
		/// store the new value.
		/// </summary>
		private C1TopicBar _topicBar;
		#endregion

		public TopicLinkStyle(System.Drawing.Font font, System.Drawing.Color foreColor)
		{
			// Current and default values start out identical, so a new style reports nothing to
			// serialize.
			_font = _defaultFont = font;
			_foreColor = _defaultForeColor = foreColor;
		}

		#region ** public properties

		[C1.Win.CalviNix.Localization.C1Description("TopicLinkStyle.ForeColor", "Gets or sets the foreground color of the link.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				// Assigning the color it already has is a no-op and raises no event.
				if (_foreColor != value)
				{
					_foreColor = value;
					if (_topicBar != null)
						_topicBar.OnLinkStyleChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Color equality also compares how a color was created, so Color.Red and
		/// Color.FromArgb(255, 0, 0) count as different and the latter would be serialized.
		/// </summary>
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(_defaultForeColor);
		}
		/// <summary>
		/// Goes through the setter, so the owner hears about it only if the color was not already
		/// the default.
		/// </summary>
		internal void ResetForeColor()
		{
			ForeColor = _defaultForeColor;
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicLinkStyle.Font", "Gets or sets the font of the link.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (_font != value)
				{
					_font = value;
					if (_topicBar != null)
						_topicBar.OnLinkStyleChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Font.Equals compares the font's properties, so a separate but identical Font counts as
		/// default.
		/// </summary>
		internal bool ShouldSerializeFont()
		{
			return !Font.Equals(_defaultFont);
		}
		internal void ResetFont()
		{
			Font = _defaultFont;
		}
		#endregion

		#region ** object overrides
		/// <summary>
		/// Compares only font and color; the owner and the stored defaults play no part in
		/// equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is TopicLinkStyle))
				return false;

			TopicLinkStyle val = obj as TopicLinkStyle;
			return Font.Equals(val.Font) && ForeColor.Equals(val.ForeColor);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Formats family name, size and color name, for example "Arial, 9pt; ForeColor: Blue"
			// for a 9 point Arial font in blue.
			return string.Format("{0}, {1}pt; ForeColor: {2}", Font.FontFamily.Name, Font.Size.ToString(), ForeColor.Name);
		}
		#endregion

		#region ** internal
		/// <summary>
		/// Stores only the reference; TopicLinkStatesStyle.SetOwner calls this for each of its
		/// states.
		/// </summary>
		internal void SetOwner(C1TopicBar topicBar)
		{
			_topicBar = topicBar;
		}
		/// <summary>
		/// Copies only values src changed from its own defaults; each assignment goes through a
		/// setter, so this style's owner gets one notification per value that actually changes
		/// here.
		/// </summary>
		internal void CopyFrom(TopicLinkStyle src)
		{
			if (src.ShouldSerializeFont())
			{
				this.Font = src.Font;
			}
			if (src.ShouldSerializeForeColor())
			{
				this.ForeColor = src.ForeColor;
			}
		}
		#endregion
	}

	/// <summary>
	/// Style of a page caption in one state: foreground, background and arrow colors plus a font,
	/// each with a construction-time default; changes raise the owner's page style event, not the
	/// link style event.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TopicPageCaptionStyle
	{
		#region ** fields
		private System.Drawing.Color _foreColor;
		private System.Drawing.Color _defaultForeColor;
		private System.Drawing.Color _arrowColor;
		private System.Drawing.Color _defaultArrowColor;
		private System.Drawing.Font _font;
		private System.Drawing.Font _defaultFont;
		private System.Drawing.Color _backgroundColor;
		private System.Drawing.Color _defaultBackgroundColor;
		private C1TopicBar _topicBar;
		#endregion

		#region ** ctor
		public TopicPageCaptionStyle(System.Drawing.Color foreColor, System.Drawing.Font font, System.Drawing.Color backgroundColor, System.Drawing.Color arrowColor)
		{
			// Defaults and current values start equal, so ShouldSerialize is false until a setter
			// changes something.
			_defaultForeColor = _foreColor = foreColor;
			_defaultArrowColor = _arrowColor = arrowColor;
			_defaultFont = _font = font;
			_defaultBackgroundColor = _backgroundColor = backgroundColor;
		}
		#endregion

		#region ** public properties
		[C1.Win.CalviNix.Localization.C1Description("TopicPageCaptionStyle.ForeColor", "Gets or sets the foreground color of the page caption.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				if (_foreColor != value)
				{
					_foreColor = value;
					if (_topicBar != null)
						_topicBar.OnPageStyleChanged(EventArgs.Empty);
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
		[C1.Win.CalviNix.Localization.C1Description("TopicPageCaptionStyle.Font", "Gets or sets the font of the page caption.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				if (_font != value)
				{
					_font = value;
					if (_topicBar != null)
						_topicBar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
		internal bool ShouldSerializeFont()
		{
			return !Font.Equals(_defaultFont);
		}
		/// <summary>
		/// Counterpart of ShouldSerializeFont; Reset below calls it together with the three color
		/// resets.
		/// </summary>
		internal void ReseеFont()
		{
			Font = _defaultFont;
		}

		[C1.Win.CalviNix.Localization.C1Description("TopicPageCaptionStyle.BackgroundColor", "Gets or sets the background color of the page caption.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					if (_topicBar != null)
						_topicBar.OnPageStyleChanged(EventArgs.Empty);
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
		[C1.Win.CalviNix.Localization.C1Description("TopicPageCaptionStyle.ArrowColor", "Gets or sets the color of the arrow.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color ArrowColor
		{
			get
			{
				return _arrowColor;
			}
			set
			{
				if (_arrowColor != value)
				{
					_arrowColor = value;
					if (_topicBar != null)
						_topicBar.OnPageStyleChanged(EventArgs.Empty);
				}
			}
		}
		internal bool ShouldSerializeArrowColor()
		{
			return !ArrowColor.Equals(_defaultArrowColor);
		}
		internal void ResetArrowColor()
		{
			ArrowColor = _defaultArrowColor;
		}
		#endregion

		#region ** object overrides
		public override bool Equals(object obj)
		{
			if (!(obj is TopicPageCaptionStyle))
				return false;

			TopicPageCaptionStyle val = obj as TopicPageCaptionStyle;
			// All three colors and the font must match; the owner and defaults are ignored.
			return BackgroundColor.Equals(val.BackgroundColor) && ForeColor.Equals(val.ForeColor) && ArrowColor.Equals(val.ArrowColor) && Font.Equals(val.Font);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// The font and colors are formatted with their own ToString methods, not the short
			// family-and-size form TopicLinkStyle uses.
			return string.Format("BackgroundColor: {0}; ForeColor: {1}; ArrowColor: {2}; Font: {3}", BackgroundColor, ForeColor, ArrowColor, Font);
		}
		#endregion

		#region ** internal
		internal void SetOwner(C1TopicBar topicBar)
		{
			_topicBar = topicBar;
		}

		/// <summary>
		/// Each value is copied only when src changed it, and each copy goes through its setter, so
		/// the owner may receive up to four page style notifications.
		/// </summary>
		internal void CopyFrom(TopicPageCaptionStyle src)
		{
			if (src.ShouldSerializeBackgroundColor())
			{
				this.BackgroundColor = src.BackgroundColor;
			}
			if (src.ShouldSerializeForeColor())
			{
				this.ForeColor = src.ForeColor;
			}
			if (src.ShouldSerializeArrowColor())
			{
				this.ArrowColor = src.ArrowColor;
			}
			if (src.ShouldSerializeFont())
			{
				this.Font = src.Font;
			}
		}
		/// <summary>
		/// Aggregate test used by TopicPageStyle's ShouldSerialize methods for its three caption
		/// properties; true if any of the four values changed.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeBackgroundColor() || ShouldSerializeForeColor() || 
				ShouldSerializeArrowColor() || ShouldSerializeFont();
		}
		/// <summary>
		/// Restores all four values; each setter notifies the owner only if its value actually
		/// changes.
		/// </summary>
		internal void Reset()
		{
			ResetBackgroundColor();
			ResetForeColor();
			ResetArrowColor();
			ReseеFont();
		}
		#endregion
	}

	/// <summary>
	/// Style of a whole page: three caption states plus the page's own background and border
	/// colors, all reporting changes to the owner's page style event.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class TopicPageStyle
	{
		#region ** fields
		private TopicPageCaptionStyle _normalTopicPageCaptionStyle;
		private TopicPageCaptionStyle _mouseOverTopicPageCaptionStyle;
		private TopicPageCaptionStyle _pressedTopicPageCaptionStyle;
		private System.Drawing.Color _backgroundColor;
		private System.Drawing.Color _defaultBackgroundColor;
		private System.Drawing.Color _borderColor;
		private System.Drawing.Color _defaultBorderColor;
		private C1TopicBar _topicBar;
		#endregion

		public TopicPageStyle(
			TopicPageCaptionStyle normalTitle,
			TopicPageCaptionStyle mouseOverTitle,
			TopicPageCaptionStyle pressedTitle,
			System.Drawing.Color backgroundColor,
			System.Drawing.Color borderColor)
		{
			// Caption styles are stored as passed, not created here; if the caller passes one
			// instance for several states, changing it changes all of them. Only the two colors
			// get defaults in this class.
			_normalTopicPageCaptionStyle = normalTitle;
			_mouseOverTopicPageCaptionStyle = mouseOverTitle;
			_pressedTopicPageCaptionStyle = pressedTitle;
			_defaultBackgroundColor = _backgroundColor = backgroundColor;
			_defaultBorderColor = _borderColor = borderColor;
		}

		#region ** public properties

		/// <summary>
		/// Read-only reference to the caption object given to the constructor; Content visibility
		/// makes the designer write its values.
		/// </summary>
		[C1.Win.CalviNix.Localization.C1Description("TopicPageStyle.NormalCaption", "Gets the style of caption page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle NormalCaption
		{
			get 
			{
				return _normalTopicPageCaptionStyle;
			}
		}
		/// <summary>
		/// Delegates to the caption's aggregate test, which is true if any of its four values
		/// changed.
		/// </summary>
		internal bool ShouldSerializeNormalCaption()
		{
			return NormalCaption.ShouldSerialize();
		}
		internal void ResetNormalCaption()
		{
			NormalCaption.Reset();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicPageStyle.MouseOverCaption", "Gets the style of caption page when mouse cursor is over caption of page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle MouseOverCaption
		{
			get 
			{
				return _mouseOverTopicPageCaptionStyle;
			}
		}
		internal bool ShouldSerializeMouseOverCaption()
		{
			return MouseOverCaption.ShouldSerialize();
		}
		internal void ResetMouseOverCaption()
		{
			MouseOverCaption.Reset();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicPageStyle.PressedCaption", "Gets the pressed style of caption page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public TopicPageCaptionStyle PressedCaption
		{
			get 
			{
				return _pressedTopicPageCaptionStyle;
			}
		}
		internal bool ShouldSerializePressedCaption()
		{
			return PressedCaption.ShouldSerialize();
		}
		internal void ResetPressedCaption()
		{
			PressedCaption.Reset();
		}
		[C1.Win.CalviNix.Localization.C1Description("TopicPageStyle.BackgroundColor", "Gets the background color of page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					if (_topicBar != null)
						_topicBar.OnPageStyleChanged(EventArgs.Empty);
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
		[C1.Win.CalviNix.Localization.C1Description("TopicPageStyle.BorderColor", "Gets the border color of page.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public System.Drawing.Color BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;
					if (_topicBar != null)
						_topicBar.OnPageStyleChanged(EventArgs.Empty);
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
		#endregion

		#region ** object overrides
		public override bool Equals(object obj)
		{
			if(!(obj is TopicPageStyle))
				return false;

			TopicPageStyle val = obj as TopicPageStyle;
			// All three captions and both page colors must match.
			return MouseOverCaption.Equals(val.MouseOverCaption) && NormalCaption.Equals(val.NormalCaption) && PressedCaption.Equals(val.PressedCaption) && BorderColor.Equals(val.BorderColor) && BackgroundColor.Equals(val.BackgroundColor);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Only the captions appear in the text; background and border colors are left out.
			return string.Format("Normal: {0}; MouseOver: {1}; Pressed: {2}", NormalCaption, MouseOverCaption, PressedCaption);
		}
		#endregion
		
		#region ** internal
		/// <summary>
		/// Keeps the owner itself, which the two page color setters need, and also hands it to the
		/// three captions.
		/// </summary>
		internal void SetOwner(C1TopicBar topicBar)
		{
			_topicBar = topicBar;
			_mouseOverTopicPageCaptionStyle.SetOwner(topicBar);
			_normalTopicPageCaptionStyle.SetOwner(topicBar);
			_pressedTopicPageCaptionStyle.SetOwner(topicBar);
		}


		/// <summary>
		/// Copies the captions src changed (each then copies only its changed values) and the two
		/// page colors when they differ from src's defaults.
		/// </summary>
		internal void CopyFrom(TopicPageStyle src)
		{
			if (src.ShouldSerializeMouseOverCaption())
			{
				this.MouseOverCaption.CopyFrom(src.MouseOverCaption);
			}
			if (src.ShouldSerializeNormalCaption())
			{
				this.NormalCaption.CopyFrom(src.NormalCaption);
			}
			if (src.ShouldSerializePressedCaption())
			{
				this.PressedCaption.CopyFrom(src.PressedCaption);
			}
			if (src.ShouldSerializeBackgroundColor())
			{
				this.BackgroundColor = src.BackgroundColor;
			}
			if (src.ShouldSerializeBorderColor())
			{
				this.BorderColor = src.BorderColor;
			}
		}
		#endregion
	}

	
	
	/// <summary>
	/// LIFO stack built on ArrayList: Push appends and Pop and Peek use the last index, so index 0
	/// is the bottom and the inherited list members still reach every item.
	/// </summary>
	public class C1Stack : System.Collections.ArrayList
	{
		public void Push(object o)
		{
			Add(o);
		}
		/// <summary>
		/// No empty check: on an empty stack lastElement is -1 and the ArrayList indexer throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public object Pop()
		{
			int lastElement = Count - 1;
			object o = this[lastElement];
			RemoveAt(lastElement);
			return o;
		}
		/// <summary>
		/// Returns null when empty instead of throwing; because null can also be pushed, IsEmpty is
		/// the way to tell the two cases apart.
		/// </summary>
		public object Peek()
		{
			int lastElement = Count - 1;
			return (lastElement < 0)? null : this[lastElement];
		}
		public object Top
		{
			get
			{
				return this.Peek();
			}
		}
		public int Length
		{
			get
			{
				return this.Count;
			}
		}
		public bool IsEmpty
		{
			get
			{
				return (this.Count == 0);
			}
		}
		/// <summary>
		/// Bounds test for the inherited indexer; with three items, 0 to 2 pass and -1 or 3 fail.
		/// </summary>
		public bool IsIndexInBounds(int idx)
		{
			return ((idx >= 0) && (idx < this.Count));
		}
	}
	#endregion
}

#region ** Logical DPI Scaling
/// <summary>
/// Extension methods that convert layout values between 96 DPI and the current scale, using a
/// control's own Factor when it implements IOpacityControl and the cached monitor DPI otherwise.
/// </summary>
internal static class DpiScaling
{
	/// <summary>
	/// One cached DPI shared by every control in the process; 0 means not yet measured, and GetDpi
	/// fills it on first use.
	/// </summary>
	static int currentDpi = 0;
	/// <summary>
	/// When the measured DPI equals this value, every DPI-based conversion returns its input
	/// unchanged.
	/// </summary>
	static readonly int BaseDpi = 96; // 96 dpi is default

	/// <summary>
	/// Serializes DPI measurement in UpdateDpi; internal, so other code can take the same lock.
	/// </summary>
	internal static readonly object SyncRoot = new object();

	/// <summary>
	/// Win32 MONITOR_DEFAULTTONEAREST, which picks the monitor closest to the window even if the
	/// window is off screen.
	/// </summary>
	const uint MonitorDefaultToNearest = 2;
	/// <summary>
	/// GDI GetDeviceCaps indices LOGPIXELSX and LOGPIXELSY, used only by the fallback path.
	/// </summary>
	const int LogPixelsX = 88;
	const int LogPixelsY = 90;

	#region Additional extension methods

	/// <summary>
	/// Measures the DPI of the control's monitor and overwrites the shared cache, so the last call
	/// wins for all controls. Reading control.Handle creates the window handle if it does not exist
	/// yet.
	/// </summary>
	internal static void UpdateDpi(System.Windows.Forms.Control control)
	{
		if (control == null)
			return;

		lock (SyncRoot)
		{
			int dpiX = 0;
			int nFi = 0;

			try
			{
				// Per-monitor query first; nFi receives the vertical DPI.
				Win32.GetDpiForMonitor(Win32.MonitorFromWindow(control.Handle, MonitorDefaultToNearest), Win32.MONITOR_DPI_TYPE.MDT_DEFAULT, out dpiX, out nFi);
			}
			catch (Exception) // Could be DllNotFoundException etc.
			{
				// Fallback: opens an information context on the screen that holds the control,
				// reads logical pixels per inch on each axis, then releases it.
				var screen = Screen.FromControl(control);
				var hdc = Win32.CreateIC("DISPLAY", screen.DeviceName, IntPtr.Zero, IntPtr.Zero);
				dpiX = Win32.GetDeviceCaps(hdc, LogPixelsX);
				nFi = Win32.GetDeviceCaps(hdc, LogPixelsY);
				Win32.DeleteDC(hdc);
			}
			finally
			{
				// Runs on both paths and averages the two axes; for example 144 and 144 give 144,
				// while 120 and 144 give 132.
				currentDpi = (dpiX + nFi) / 2; // Assume that horizontal DPI is same as vertical
			}
		}
	}

	/// <summary>
	/// Measures only on the first call, while the cache is 0; later calls return the cached value
	/// for whatever control is passed, until UpdateDpi runs again.
	/// </summary>
	internal static int GetDpi(this System.Windows.Forms.Control control)
	{
		if (currentDpi == 0)
			UpdateDpi(control);

		return currentDpi;
	}

	/// <summary>
	/// Multiplies target.Factor by the mean of the two scale axes. For example, Factor 1.0 and scale (1.5,
	/// 1.5) give 1.5. A (1, 1) scale changes nothing.
	/// </summary>
	internal static void ApplyScaleFactor(this IOpacityControl target, System.Drawing.SizeF scale) // Calculate new Scaling Factor
	{
		// A null target or an identity scale leaves Factor untouched.
		if (target == null)
			return;

		if (scale.Width == 1.0f && scale.Height == 1.0f)
			return;

		// A negative Factor means not yet set and is treated as 1 before multiplying.
		if (target.Factor < 0)
			target.Factor = 1.0f;

		var nLastFactor = target.Factor;
		// The compound assignment stores the raw product both in target.Factor and in nLastFactor;
		// the clamped and snapped result replaces it at the end.
		target.Factor = nLastFactor *= (scale.Width + scale.Height) / 2.0f;

		// Factors below 1 are raised to 1: Factor 1 with scale (0.8, 0.8) ends at 1, and a Factor
		// of 0 also ends at 1 because 0 times any mean is 0.
		if (nLastFactor < 1.0f)
			nLastFactor = 1.0f;

		// Snaps to the nearest quarter only when already within 0.00001 of it: 1.2500001 becomes
		// 1.25, while 1.3 stays 1.3 because its nearest quarter, 1.25, is 0.05 away.
		var nFactorQ = (float)Math.Round(nLastFactor * 4.0f) / 4.0f;
		if (Math.Abs(nFactorQ - nLastFactor) < 0.00001f)
			nLastFactor = nFactorQ;

		target.Factor = nLastFactor;
	}

	/// <summary>
	/// Converts a value at the current scale back to 96 DPI. With a positive Factor it divides by
	/// Factor, so Factor 2 turns 40 into 20; otherwise it multiplies by 96/dpi, so 40 at 120 DPI
	/// becomes 32. Results are truncated toward zero.
	/// </summary>
	internal static int ScaleIntToBaseDpi(this System.Windows.Forms.Control control, int value)  // Return value corresponding to DPI 96 (Win default mode - 100% zoom)
	{
		// Zero scales to zero anyway, and returning early skips the DPI lookup, which may create
		// the control's handle.
		if (value == 0 || control == null) 
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			// A Factor of 0 or below counts as unset and falls through to the DPI path; a Factor
			// of exactly 1 returns the value as is.
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScaleIntByRatio(value, 1f, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		// Reached for controls that do not implement IOpacityControl or have no Factor; uses the
		// cached monitor DPI.
		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScaleIntByDpi(value, BaseDpi, nDpi);
	}

	/// <summary>
	/// Converts a 96 DPI value to the current scale: it multiplies by Factor when set, so Factor
	/// 1.5 turns 20 into 30, and otherwise by dpi/96, so 20 also becomes 30 at 144 DPI.
	/// </summary>
	internal static int ScaleIntToCurrentDpi(this System.Windows.Forms.Control control, int value)
	{
		if (value == 0 || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScaleIntByFactor(value, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScaleIntByDpi(value, nDpi, BaseDpi);
	}

	/// <summary>
	/// Point version: with Factor set, each coordinate is divided by Factor, so Factor 2 maps (40,
	/// 80) to (20, 40); on the DPI path each is multiplied by 96/dpi, so at 120 DPI (40, 80)
	/// becomes (32, 64).
	/// </summary>
	internal static System.Drawing.Point ScalePointToCurrentDpi(this System.Windows.Forms.Control control, Point value)
	{
		// Point.IsEmpty is true only for (0, 0), so a point with just one zero coordinate is still
		// scaled.
		if (value.IsEmpty || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScalePointByRatio(value, 1f, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScalePointByDpi(value, BaseDpi, nDpi);
	}

	/// <summary>
	/// Point version: with Factor set, each coordinate is multiplied by Factor; on the DPI path it
	/// is multiplied by dpi/96, so at 144 DPI (20, 40) becomes (30, 60).
	/// </summary>
	internal static System.Drawing.Point ScalePointToBaseDpi(this System.Windows.Forms.Control control, Point value)
	{
		if (value.IsEmpty || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScalePointByFactor(value, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScalePointByDpi(value, nDpi, BaseDpi);
	}

	/// <summary>
	/// Scales width and height in the same directions as ScalePointToCurrentDpi; Size.IsEmpty
	/// requires both to be zero.
	/// </summary>
	internal static System.Drawing.Size ScaleSizeToCurrentDpi(this System.Windows.Forms.Control control, Size value)
	{
		if (value.IsEmpty || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScaleSizeByRatio(value, 1f, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScaleSizeByDpi(value, BaseDpi, nDpi);
	}

	/// <summary>
	/// Scales width and height in the same directions as ScalePointToBaseDpi.
	/// </summary>
	internal static System.Drawing.Size ScaleSizeToBaseDpi(this System.Windows.Forms.Control control, Size value)
	{
		if (value.IsEmpty || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScaleSizeByFactor(value, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScaleSizeByDpi(value, nDpi, BaseDpi);
	}

	/// <summary>
	/// Rectangle version of ScalePointToCurrentDpi: it divides by Factor when set and otherwise
	/// multiplies by 96/dpi; Rectangle.IsEmpty requires all four fields to be zero.
	/// </summary>
	internal static System.Drawing.Rectangle ScaleRectangleToCurrentDpi(this System.Windows.Forms.Control control, Rectangle value)
	{
		if (value.IsEmpty || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScaleRectangleByRatio(value, 1f, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScaleRectangleByDpi(value, BaseDpi, nDpi);
	}

	/// <summary>
	/// Multiplies by Factor or by dpi/96, with location and size truncated separately, so the right
	/// edge can fall short: at 120 DPI, x 3 and width 3 become 3 and 3 (right edge 6), while a
	/// right edge of 6 alone would scale to 7.
	/// </summary>
	internal static System.Drawing.Rectangle ScaleRectangleToBaseDpi(this System.Windows.Forms.Control control, Rectangle value)
	{
		if (value.IsEmpty || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScaleRectangleByFactor(value, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScaleRectangleByDpi(value, nDpi, BaseDpi);
	}
	
	/// <summary>
	/// Padding version: each side is divided by Factor when set and otherwise multiplied by 96/dpi.
	/// </summary>
	internal static System.Windows.Forms.Padding ScalePaddingToCurrentDpi(this System.Windows.Forms.Control control, Padding value)
	{
		// Padding.All is 0 only when all four sides are 0; unequal sides make All return -1, so a
		// padding such as (0, 0, 0, 5) is still scaled.
		if (value.All == 0 || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScalePaddingByRatio(value, 1f, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScalePaddingByDpi(value, BaseDpi, nDpi);
	}

	/// <summary>
	/// Padding version: each side is multiplied by Factor when set and otherwise by dpi/96.
	/// </summary>
	internal static System.Windows.Forms.Padding ScalePaddingToBaseDpi(this System.Windows.Forms.Control control, Padding value)
	{
		if (value.All == 0 || control == null)
			return value;

		IOpacityControl ctrl = control as IOpacityControl;
		if (ctrl != null)
		{
			if (ctrl.Factor > 0) // Factor is set
				return (ctrl.Factor == 1f) ? value : ScalePaddingByFactor(value, ctrl.Factor);
			// Factor is not set - control is not in resizable state - use current DPI as is
		}

		var nDpi = DpiScaling.GetDpi(control);
		return (nDpi == BaseDpi) ? value : ScalePaddingByDpi(value, nDpi, BaseDpi);
	}

	#endregion

	#region No dependency functions

	/// <summary>
	/// Turns the ratio into a single float factor; the callers here pass 1 and Factor, which gives
	/// 1/Factor.
	/// </summary>
	static int ScaleIntByRatio(int value, float numerator, float denominator)
	{
		return ScaleIntByFactor(value, numerator / denominator);
	}

	/// <summary>
	/// Multiplies in float, then the cast truncates toward zero, so 3 times 0.99 (2.97) gives 2 and
	/// a negative result such as -2.97 gives -2.
	/// </summary>
	static int ScaleIntByFactor(int value, float factor)
	{
		return (int)(value * factor);
	}

	static Point ScalePointByRatio(Point value, float numerator, float denominator)
	{
		return ScalePointByFactor(value, numerator / denominator);
	}

	/// <summary>
	/// X and Y are scaled independently with the same truncating multiply.
	/// </summary>
	static Point ScalePointByFactor(Point value, float factor)
	{
		return new Point(
			ScaleIntByFactor(value.X, factor),
			ScaleIntByFactor(value.Y, factor)
		);
	}

	static Size ScaleSizeByRatio(Size value, float numerator, float denominator)
	{
		return ScaleSizeByFactor(value, numerator / denominator);
	}

	static Size ScaleSizeByFactor(Size value, float factor)
	{
		return new Size(
			ScaleIntByFactor(value.Width, factor),
			ScaleIntByFactor(value.Height, factor)
		);
	}

	static Rectangle ScaleRectangleByRatio(Rectangle value, float numerator, float denominator)
	{
		return ScaleRectangleByFactor(value, numerator / denominator);
	}

	/// <summary>
	/// Location and size go through the point and size helpers, so x, y, width and height are each
	/// truncated on their own.
	/// </summary>
	static Rectangle ScaleRectangleByFactor(Rectangle value, float factor)
	{
		return new Rectangle(
			ScalePointByFactor(value.Location, factor),
			ScaleSizeByFactor(value.Size, factor)
		);
	}

	static System.Windows.Forms.Padding ScalePaddingByRatio(System.Windows.Forms.Padding value, float numerator, float denominator)
	{
		return ScalePaddingByFactor(value, numerator / denominator);
	}

	/// <summary>
	/// Each of the four sides is scaled and truncated independently.
	/// </summary>
	static System.Windows.Forms.Padding ScalePaddingByFactor(System.Windows.Forms.Padding value, float factor)
	{
		return new System.Windows.Forms.Padding(
			ScaleIntByFactor(value.Left, factor),
			ScaleIntByFactor(value.Top, factor),
			ScaleIntByFactor(value.Right, factor),
			ScaleIntByFactor(value.Bottom, factor)
		);
	}

	#endregion

	#region Overloads

	/// <summary>
	/// The ratio is computed in double and the product then truncated, so 20 times 144/96 gives 30
	/// and 40 times 96/120 gives 32.
	/// </summary>
	static int ScaleIntByDpi(int value, int numerator, int denominator)
	{
		return (int)(value * ((double)numerator / (double)denominator));
	}

	/// <summary>
	/// Both coordinates use the same double-based ratio.
	/// </summary>
	static Point ScalePointByDpi(Point value, int numerator, int denominator)
	{
		return new Point(
			ScaleIntByDpi(value.X, numerator, denominator),
			ScaleIntByDpi(value.Y, numerator, denominator)
		);
	}

	static Size ScaleSizeByDpi(Size value, int numerator, int denominator)
	{
		return new Size(
			ScaleIntByDpi(value.Width, numerator, denominator), 
			ScaleIntByDpi(value.Height, numerator, denominator)
		);
	}

	/// <summary>
	/// Splits into location and size like ScaleRectangleByFactor, with the same per-part
	/// truncation.
	/// </summary>
	static Rectangle ScaleRectangleByDpi(Rectangle value, int numerator, int denominator)
	{
		return new Rectangle(
			ScalePointByDpi(value.Location, numerator, denominator), 
			ScaleSizeByDpi(value.Size, numerator, denominator)
		);
	}

	/// <summary>
	/// Each side is scaled on its own with the double-based ratio, so unequal sides keep their
	/// differences after scaling.
	/// </summary>
	static System.Windows.Forms.Padding ScalePaddingByDpi(System.Windows.Forms.Padding value, int numerator, int denominator)
	{
		return new System.Windows.Forms.Padding(
			ScaleIntByDpi(value.Left, numerator, denominator), 
			ScaleIntByDpi(value.Top, numerator, denominator), 
			ScaleIntByDpi(value.Right, numerator, denominator), 
			ScaleIntByDpi(value.Bottom, numerator, denominator)
		);
	}

	#endregion
}
#endregion
