/*
 * Wraps framework style objects as designer-facing styles for the calendar's navigation arrows and
 * title elements. Each wrapper forwards its properties to an underlying C1.Framework.Style. It
 * finds its default counterpart in the provider's DefaultTheme by its Name, and that default
 * drives the ShouldSerialize, Reset and IsDefault checks. ApplyTheme builds a theme path from a
 * fixed prefix plus the element name, then reads each value from a C1ThemeProxy, passing the
 * default style's value as the fallback. TitleTheme groups five title styles and batches their
 * bulk changes behind a single StyleChanged call.
 */
namespace C1.Win.Calendar.UI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
    using System.Security.Permissions;
    using C1.Win.Calendar.Localization;
	using System.Globalization;

	#region Array Button Style
	/// <summary>
	/// Arrow-button style without a hover sub-style. It is used directly for the hot state and as
	/// the base of ArrowStyle. Every property reads and writes the wrapped framework Style.
	/// </summary>
	public class BaseArrowStyle : BaseStyle
	{
		internal BaseArrowStyle(string name) : base(name) {}
		internal BaseArrowStyle(C1.Framework.Style style) : base(style) { }
		/// <summary>
		/// The name is passed separately so a wrapper around an existing Style, such as a hot
		/// sub-style, can carry a path-like name like "ArrowNext\\Hot". DefaultStyle and ApplyTheme
		/// both match on that name.
		/// </summary>
		internal BaseArrowStyle(C1.Framework.Style style, string name) : base(style) 
		{
			Name = name;
		}

		#region ArrowStyle Properties
		#region ForeColor
		/// <summary>
		/// Gets or sets the System.Drawing.Color used to paint the arrow.
		/// </summary>
		[C1Description("BaseArrowStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the arrow.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return Style.ForeColor; }
			set { Style.ForeColor = value; }
		}

		/// <summary>
		/// Serialized only when the colour differs from the matching entry in the provider's
		/// default theme. The lookup goes through DefaultStyle, so CalendarThemeProvider must be
		/// set.
		/// </summary>
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(DefaultBaseArrowStyle.ForeColor);
		}

		internal void ResetForeColor()
		{
			ForeColor = DefaultBaseArrowStyle.ForeColor;
		}
		#endregion

		#region BackImage
		/// <summary>
		/// Gets or sets the background image for the ArrowButton element.
		/// </summary>
		[C1Description("BaseArrowStyle.BackImage", "Gets or sets the background image for the ArrowButton element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image BackImage
		{
			get { return Style.BackImage; }
			set { Style.BackImage = value; }
		}

		/// <summary>
		/// A null image is not serialized, even when the default theme has one. A non-null image is
		/// written only when it is not equal to the default's image.
		/// </summary>
		internal bool ShouldSerializeBackImage()
		{
			return (BackImage != null) && !BackImage.Equals(DefaultBaseArrowStyle.BackImage);
		}

		internal void ResetBackImage()
		{
			BackImage = DefaultBaseArrowStyle.BackImage;
		}
		#endregion

		#region BackImageAlignment
		/// <summary>
		/// Gets or sets the alignment used to render the background image of ArrowButton.
		/// </summary>
		[C1Description("BaseArrowStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of ArrowButton.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public C1.Framework.ImageAlignment BackImageAlignment
		{
			get { return Style.BackImageAlignment; }
			set { Style.BackImageAlignment = value; }
		}

		internal bool ShouldSerializeBackImageAlignment()
		{
			return !BackImageAlignment.Equals(DefaultBaseArrowStyle.BackImageAlignment);
		}

		internal void ResetBackImageAlignment()
		{
			BackImageAlignment = DefaultBaseArrowStyle.BackImageAlignment;
		}
		#endregion

		#region BackImageScaling
		/// <summary>
		/// Gets or sets the scaling used to render the background image of ArrowButton.
		/// </summary>
		[C1Description("BaseArrowStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of ArrowButton.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public C1.Framework.ImageScaling BackImageScaling
		{
			get { return Style.BackImageScaling; }
			set { Style.BackImageScaling = value; }
		}

		internal bool ShouldSerializeBackImageScaling()
		{
			return !BackImageScaling.Equals(DefaultBaseArrowStyle.BackImageScaling);
		}

		internal void ResetBackImageScaling()
		{
			BackImageScaling = DefaultBaseArrowStyle.BackImageScaling;
		}
		#endregion
		#endregion

		#region Default
		/// <summary>
		/// Every ShouldSerialize and Reset method in this class gets its comparison value through
		/// this cast of DefaultStyle.
		/// </summary>
		private BaseArrowStyle DefaultBaseArrowStyle
		{
			get { return (BaseArrowStyle)DefaultStyle; }
		}
		#endregion

		/// <summary>
		/// Copies the base properties first, then overwrites the four arrow-specific values with
		/// the source style's values.
		/// </summary>
		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge (style);
			ForeColor = style.ForeColor;
			BackImage = style.BackImage;
			BackImageAlignment = style.BackImageAlignment;
			BackImageScaling = style.BackImageScaling;
		}

		#region Proxies
		/// <summary>
		/// Resolves the default by exact Name. Only "ArrowNext\\Hot" and "ArrowPrevious\\Hot" are
		/// accepted; any other name throws UnsupportedValueException. It returns null when no
		/// provider is attached.
		/// </summary>
		internal override BaseStyle DefaultStyle
		{
			get
			{
				if(CalendarThemeProvider == null)
					return null;
				NavigationButtonsTheme nb = CalendarThemeProvider.DefaultTheme.NavigationButtons;
				switch(Name)
				{
					case "ArrowNext\\Hot":
						return nb.ArrowNext.Hot;
					case "ArrowPrevious\\Hot":
						return nb.ArrowPrevious.Hot;
					default:
						throw new Exceptions.UnsupportedValueException<string>(Name, Strings.Errors.UnknownStyleName);
				}
			}
		}
		#endregion

		#region Theme proxies
		/// <summary>
		/// For Name "ArrowNext\\Hot" the path becomes
		/// "C1CalendarView\\C1CalendarViewStyles\\NavigationButtons\\ArrowNext\\Hot", and ForeColor
		/// is read from that path plus "\\ForeColor".
		/// </summary>
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Theme support
			string stylename = "C1CalendarView\\C1CalendarViewStyles\\NavigationButtons\\" + Name;
			BaseStyle bs = DefaultStyle;
			// Without a provider there is no default to fall back on, so the whole theme
			// application is skipped.
			if(bs != null)
			{
				// The shared BaseStyle values are themed first, then the arrow-specific ones
				// below.
				SetBaseStyle(tp, stylename, bs);

				BaseArrowStyle bas = (BaseArrowStyle)DefaultStyle;
				ForeColor = tp.GetColor(stylename + "\\ForeColor", bas.ForeColor);
				BackImage = tp.GetImage(stylename + "\\BackImage", bas.BackImage);
				BackImageAlignment = tp.GetEnum<C1.Framework.ImageAlignment>(stylename + "\\BackImageAlignment", bas.BackImageAlignment);
				BackImageScaling = tp.GetEnum<C1.Framework.ImageScaling>(stylename + "\\BackImageScaling", bas.BackImageScaling);
			}
        }
		#endregion

		#region Misc
		/// <summary>
		/// True only when the base properties, the border and all four arrow properties match the
		/// default theme. Any one differing makes the style worth serializing.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{return base.IsDefault && !ShouldSerializeBorder() && !ShouldSerializeForeColor() && !ShouldSerializeBackImage() && !ShouldSerializeBackImageAlignment() && !ShouldSerializeBackImageScaling();}
		}
		#endregion
	}

	/// <summary>
	/// Arrow style for the next and previous buttons. It adds a Hot sub-style whose defaults and
	/// theme path are derived from this style's name.
	/// </summary>
	public class ArrowStyle : BaseArrowStyle
	{

		#region Constructors
		/// <summary>
		/// Creates the framework hot sub-style named after this style plus "\\Hot". For example,
		/// "ArrowNext" yields "ArrowNext\\Hot", one of the names BaseArrowStyle.DefaultStyle
		/// accepts.
		/// </summary>
		internal ArrowStyle(string name) : base(name) 
		{
			Style.Hot = new C1.Framework.Style(name + "\\Hot");
		}

		internal ArrowStyle(C1.Framework.Style style) : base(style) { }
		#endregion

		#region ArrowStyle Properties
		#region Hot
		/// <summary>
		/// Gets or sets the style to be used when the ArrowButton element is hot.
		/// </summary>
		[C1Description("ArrowStyle.Hot", "Gets or sets the style to be used when the ArrowButton element is hot.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BaseArrowStyle Hot
		{
			// Builds a new wrapper on every access around the same Style.Hot, copying the provider
			// so its defaults resolve. Changes made through any such wrapper land in Style.Hot.
			get { return new BaseArrowStyle(Style.Hot, Name + "\\Hot") { CalendarThemeProvider = CalendarThemeProvider }; }
			// Assignment does not replace the sub-style; it merges the given style's values into
			// the existing Style.Hot.
			set
			{
				if (Hot != null)
				{
					Hot.Merge(value.Style);
				}
			}
		}

		internal bool ShouldSerializeHot()
		{
			return !Hot.IsDefault;
		}

		internal void ResetHot()
		{
			Hot.Reset();
		}
		#endregion
	
		#endregion

		#region Default
		private ArrowStyle DefaultArrowStyle
		{
			get { return (ArrowStyle)DefaultStyle; }
		}
		#endregion

		#region Proxies
		/// <summary>
		/// Accepts only "ArrowNext" and "ArrowPrevious". Hot names are handled by BaseArrowStyle's
		/// own override, because Hot returns BaseArrowStyle instances.
		/// </summary>
		internal override BaseStyle DefaultStyle
		{
			get
			{
				if(CalendarThemeProvider == null)
					return null;
				NavigationButtonsTheme nb = CalendarThemeProvider.DefaultTheme.NavigationButtons;
				switch(Name)
				{
					case "ArrowNext":
						return nb.ArrowNext;
					case "ArrowPrevious":
						return nb.ArrowPrevious;
					default:
						throw new Exceptions.UnsupportedValueException<string>(Name, Strings.Errors.UnknownStyleName);
				}
			}
		}
		#endregion

		#region Theme proxies
		/// <summary>
		/// Uses the same path scheme as the base class; for example, Name "ArrowPrevious" reads
		/// from ".../NavigationButtons\\ArrowPrevious\\ForeColor".
		/// </summary>
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Theme support
			string stylename = "C1CalendarView\\C1CalendarViewStyles\\NavigationButtons\\" + this.Name;
			BaseStyle bs = DefaultStyle;
			if(bs != null)
			{
				SetBaseStyle(tp, stylename, bs);

				ArrowStyle bas = (ArrowStyle)DefaultStyle;
				ForeColor = tp.GetColor(stylename + "\\ForeColor", bas.ForeColor);
				BackImage = tp.GetImage(stylename + "\\BackImage", bas.BackImage);
				BackImageAlignment = tp.GetEnum<C1.Framework.ImageAlignment>(stylename + "\\BackImageAlignment", bas.BackImageAlignment);
				BackImageScaling = tp.GetEnum<C1.Framework.ImageScaling>(stylename + "\\BackImageScaling", bas.BackImageScaling);
				// Hot is themed last with its own path ending in "\\Hot", so one call themes both
				// the normal and the hovered state.
				Hot.ApplyTheme(tp);
			}
		}
		#endregion

		/// <summary>
		/// base.Merge copies this style's own values, then the hot sub-style is merged from the
		/// source's Hot. A single merge therefore covers both levels.
		/// </summary>
		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge (style);
			if (Hot != null) 
				Hot.Merge(style.Hot);
		}

		#region Misc
		/// <summary>
		/// Lists each base check instead of calling base.IsDefault, and adds ShouldSerializeHot. A
		/// changed hover style alone therefore makes the arrow non-default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return !ShouldSerializeBackColor() && !ShouldSerializeBorderColor() && !ShouldSerializeHorizontalAlignment() && !ShouldSerializeVerticalAlignment() && !ShouldSerializeBorder() &&
					!ShouldSerializeHot() && !ShouldSerializeForeColor() && !ShouldSerializeBackImage() && !ShouldSerializeBackImageAlignment() && !ShouldSerializeBackImageScaling();
			}
		}
		#endregion
	}
	#endregion

	#region TitleTheme
	/// <summary>
	/// Groups five title styles, each stored under a fixed key passed to GetStyle and SetStyle.
	/// </summary>
	public class TitleTheme : BaseTheme, IDisposable
	{
		#region Constructors
		public TitleTheme(TitleTheme prototype) : base(prototype) {}
		internal TitleTheme(TitleTheme prototype, CalendarThemeProvider provider) : base(prototype,provider) {}

		public TitleTheme()
		{
			Name = "TitleTheme";
		}
		#endregion

		#region TitleTheme Properties
		#region Day
		/// <summary>
		/// Gets or sets day title style.
		/// </summary>
		[C1Description("TitleTheme.Day", "Gets or sets day title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayTitleStyle Day
		{
			// Each read wraps the style stored under "Day" in a new DayTitleStyle carrying the
			// current provider. The setter stores the given wrapper's Style under the same key.
			// Day and Weekend share DayTitleStyle, which tells them apart by Name in its
			// DefaultStyle.
			get { return new DayTitleStyle(GetStyle("Day")) { CalendarThemeProvider = CalendarThemeProvider }; }
			set { SetStyle(value.Style, "Day"); }
		}

		internal bool ShouldSerializeDay()
		{
			return !Day.IsDefault;
		}

		internal void ResetDay()
		{
			Day.Reset();
		}
		#endregion

		#region Weekend
		/// <summary>
		/// Gets or sets Weekend title style.
		/// </summary>
		[C1Description("TitleTheme.Weekend", "Gets or sets Weekend title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DayTitleStyle Weekend
		{
			get { return new DayTitleStyle(GetStyle("Weekend")) { CalendarThemeProvider = CalendarThemeProvider }; }
			set { SetStyle(value.Style, "Weekend"); }
		}

		internal bool ShouldSerializeWeekend()
		{
			return !Weekend.IsDefault;
		}

		internal void ResetWeekend()
		{
			Weekend.Reset();
		}
		#endregion

		#region Week
		/// <summary>
		/// Gets or sets week title style.
		/// </summary>
		[C1Description("TitleTheme.Week", "Gets or sets week title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WeekTitleStyle Week
		{
			// Follows the same key pattern with "Week"; the wrapper's defaults come from
			// DefaultTheme.Titles.Week.
			get { return new WeekTitleStyle(GetStyle("Week")) { CalendarThemeProvider = CalendarThemeProvider }; }
			set { SetStyle(value.Style, "Week"); }
		}

		internal bool ShouldSerializeWeek()
		{
			return !Week.IsDefault;
		}

		internal void ResetWeek()
		{
			Week.Reset();
		}
		#endregion

		#region Month
		/// <summary>
		/// Gets or sets month title style.
		/// </summary>
		[C1Description("TitleTheme.Month", "Gets or sets month title style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MonthTitleStyle Month
		{
			get { return new MonthTitleStyle(GetStyle("Month")) { CalendarThemeProvider = CalendarThemeProvider }; }
			set { SetStyle(value.Style, "Month"); }
		}

		internal bool ShouldSerializeMonth()
		{
			return !Month.IsDefault;
		}

		internal void ResetMonth()
		{
			Month.Reset();
		}
		#endregion

		#region Today
		/// <summary>
		/// Gets or sets today caption style.
		/// </summary>
		[C1Description("TitleTheme.Today", "Gets or sets today caption style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TodayCaptionStyle Today
		{
			// Follows the same key pattern with "Today"; TodayCaptionStyle always resolves its
			// defaults to DefaultTheme.Titles.Today.
			get { return new TodayCaptionStyle(GetStyle("Today")) { CalendarThemeProvider = CalendarThemeProvider }; }
			set { SetStyle(value.Style, "Today"); }
		}

		internal bool ShouldSerializeToday()
		{
			return !Today.IsDefault;
		}

		internal void ResetToday()
		{
			Today.Reset();
		}
		#endregion
		#endregion

		internal override void SetFont(Font font)
		{
			// FiresEvent is cleared around the five font assignments and restored before one
			// explicit OnStyleChanged call for the whole batch.
			FiresEvent = false;
			Day.Font = font;
			Weekend.Font = font;
			Week.Font = font;
			Month.Font = font;
			Today.Font = font;
			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Uses |= rather than || so all five sub-styles get SetFont even after one returns true.
		/// For example, if only Week returns true, result is still true and Month and Today are
		/// still visited.
		/// </summary>
		internal override bool SetFont(Font newFont, Font oldFont)
		{
			bool result = false;
			result |= Day.SetFont(newFont, oldFont);
			result |= Weekend.SetFont(newFont, oldFont);
			result |= Week.SetFont(newFont, oldFont);
			result |= Month.SetFont(newFont, oldFont);
			result |= Today.SetFont(newFont, oldFont);
			return result;
		}

		/// <summary>
		/// Puts each title font back to its default-theme font. There is no FiresEvent batching and
		/// no closing OnStyleChanged call here.
		/// </summary>
		internal override void ResetFont()
		{
			Day.ResetFont();
			Weekend.ResetFont();
			Week.ResetFont();
			Month.ResetFont();
			Today.ResetFont();
		}

		#region Theme proxies
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Batches the five ApplyTheme calls the same way as SetFont, ending with a single
			// OnStyleChanged.
			FiresEvent = false;
			Day.ApplyTheme(tp);
			Week.ApplyTheme(tp);
			Weekend.ApplyTheme(tp);
			Month.ApplyTheme(tp);
			Today.ApplyTheme(tp);
			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Misc
		[C1Description("TitleTheme.Reset", "Reset all TitleTheme styles to default.")]
		public override void Reset()
		{
			// Resets each sub-style with FiresEvent cleared, then restores it and raises
			// OnStyleChanged once.
			FiresEvent = false;
			Day.Reset();
			Week.Reset();
			Month.Reset();
			Weekend.Reset();
			Today.Reset();
			FiresEvent = true;
			OnStyleChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The theme counts as default only when all five sub-styles are.
		/// </summary>
		internal override bool IsDefault
		{
			get { return Day.IsDefault && Week.IsDefault && Month.IsDefault && Weekend.IsDefault && Today.IsDefault; }
		}
		#endregion
	}
	#endregion

	#region Today Caption Style
	/// <summary>
	/// Caption style with only a font and a foreground colour on top of the BaseStyle properties.
	/// </summary>
	public class TodayCaptionStyle : BaseStyle, ITextStyle
	{
		[C1Description("TodayCaptionStyle.Font", "Gets or sets text font of TodayCaption element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return Style.Font; }
			set{ Style.Font = value;}
		}
		/// <summary>
		/// Null-aware comparison. If both fonts are null it returns false; if only this font is
		/// null while the default has one it returns true; otherwise it uses Font.Equals against
		/// the default.
		/// </summary>
		public bool ShouldSerializeFont()
		{
			return (Font == null) ? (DefaulTodayCaptionStyle.Font != null) : !Font.Equals(DefaulTodayCaptionStyle.Font);
		}
		public void ResetFont()
		{
			Font = DefaulTodayCaptionStyle.Font;
		}

		[C1Description("TodayCaptionStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of TodayCaption element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return Style.ForeColor; }
			set{ Style.ForeColor = value; }
		}
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(DefaulTodayCaptionStyle.ForeColor);
		}
		internal void ResetForeColor()
		{
			ForeColor = DefaulTodayCaptionStyle.ForeColor;
		}

		#region Render Properties
		#region Default
		/// <summary>
		/// Every default comparison in this class goes through this cast of DefaultStyle.
		/// </summary>
		private TodayCaptionStyle DefaulTodayCaptionStyle
		{
			get{ return (TodayCaptionStyle)DefaultStyle; }
		}
		#endregion
		#endregion

		#region Constructors
		internal TodayCaptionStyle(string name) : base(name) {}
		internal TodayCaptionStyle(C1.Framework.Style style) : base(style) {}
	
		#endregion

		#region Proxies
		internal override BaseStyle DefaultStyle
		{
			get
			{
				// Maps to DefaultTheme.Titles.Today whatever the Name, and to null when no
				// provider is attached.
				return CalendarThemeProvider == null ? null : CalendarThemeProvider.DefaultTheme.Titles.Today;
			}
		}
		#endregion

		#region Theme proxies
		/// <summary>
		/// The theme path is fixed at ".../Titles\\Today", so the font entry is read from
		/// ".../Titles\\Today\\Font".
		/// </summary>
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Theme support
			string stylename = "C1CalendarView\\C1CalendarViewStyles\\Titles\\Today";
			BaseStyle bs = DefaultStyle;
			if(bs != null)
			{
				SetBaseStyle(tp, stylename, bs);

				TodayCaptionStyle tcs = (TodayCaptionStyle)DefaultStyle;
				ForeColor = tp.GetColor(stylename + "\\ForeColor", tcs.ForeColor);
                // The themed font, with the default as fallback, is used only while the control
                // font equals SystemFonts.DefaultFont. Once the control is given another font,
                // that font is used and the theme's font entry is ignored.
                Font = Object.Equals(CalendarThemeProvider.ControlFont, SystemFonts.DefaultFont) ?
                    GetThemedFont(tp, stylename + "\\Font", tcs.Font) :
                    CalendarThemeProvider.ControlFont; 
            }
        }
		#endregion

		/// <summary>
		/// Copies the base properties, then the font and colour from the source style.
		/// </summary>
		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge (style);
			Font = style.Font;
			ForeColor = style.ForeColor;
		}

		#region Misc
		/// <summary>
		/// Adds the font and colour checks to the base comparison against the default theme.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault && !ShouldSerializeFont() && !ShouldSerializeForeColor();
			}
		}
		#endregion
	}
	#endregion

	#region WeekTitleStyle
	/// <summary>
	/// Week title style with the same font and colour handling as the today caption, keyed to the
	/// theme's Week entries.
	/// </summary>
	public class WeekTitleStyle : BaseStyle, ITextStyle
	{
		[C1Description("WeekTitleStyle.Font", "Gets or sets text font of WeekTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return Style.Font; }
			set{ Style.Font = value;}
		}
		public bool ShouldSerializeFont()
		{
			// Same null rule as the today caption: both null counts as default, and only one null
			// counts as changed.
			return (Font == null) ? (DefaultWeekTitleStyle.Font != null) : !Font.Equals(DefaultWeekTitleStyle.Font);
		}
		public void ResetFont()
		{
			Font = DefaultWeekTitleStyle.Font;
		}

		[C1Description("WeekTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of WeekTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return Style.ForeColor; }
			set{ Style.ForeColor = value; }
		}
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(DefaultWeekTitleStyle.ForeColor);
		}
		internal void ResetForeColor()
		{
			ForeColor = DefaultWeekTitleStyle.ForeColor;
		}

		#region Render Properties
		#region Default
		private WeekTitleStyle DefaultWeekTitleStyle
		{
			get{ return (WeekTitleStyle)DefaultStyle; }
		}
		#endregion
		#endregion

		#region Constructors
		internal WeekTitleStyle(string name) : base(name) {}
		internal WeekTitleStyle(C1.Framework.Style style) : base(style) {}
	
		#endregion

		#region Proxies
		internal override BaseStyle DefaultStyle
		{
			get
			{
				// Maps to DefaultTheme.Titles.Week whatever the Name, and to null without a
				// provider.
				return CalendarThemeProvider == null ? null : CalendarThemeProvider.DefaultTheme.Titles.Week;
			}
		}
		#endregion

		#region Theme proxies
		/// <summary>
		/// Reads from the fixed path ".../Titles\\Week"; the colour is themed before the font.
		/// </summary>
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Theme support
			string stylename = "C1CalendarView\\C1CalendarViewStyles\\Titles\\Week";
			BaseStyle bs = DefaultStyle;
			if(bs != null)
			{
				SetBaseStyle(tp, stylename, bs);

				WeekTitleStyle wts = (WeekTitleStyle)DefaultStyle;
				ForeColor = tp.GetColor(stylename + "\\ForeColor", wts.ForeColor);
                // The control font overrides the themed font unless it equals
                // SystemFonts.DefaultFont.
                Font = Object.Equals(CalendarThemeProvider.ControlFont, SystemFonts.DefaultFont) ?
                    GetThemedFont(tp, stylename + "\\Font", wts.Font) :
                    CalendarThemeProvider.ControlFont; 
			}
        }
		#endregion

		/// <summary>
		/// Copies the base properties, then the font and colour from the source style.
		/// </summary>
		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge (style);
			Font = style.Font;
			ForeColor = style.ForeColor;
		}

		#region Misc
		/// <summary>
		/// Default only when the base properties, font and colour all match the Week default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault && !ShouldSerializeFont() && !ShouldSerializeForeColor();
			}
		}
		#endregion
	}
	#endregion

	#region DayTitleStyle
	/// <summary>
	/// Title style shared by the Day and Weekend keys. Besides font and colour, it carries a
	/// background image with its alignment and scaling.
	/// </summary>
	public class DayTitleStyle : BaseStyle, ITextStyle
	{
		[C1Description("DayTitleStyle.Font", "Gets or sets text font of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return Style.Font; }
			set{ Style.Font = value;}
		}
		public bool ShouldSerializeFont()
		{
			// Same null rule as the other title fonts: both null counts as default, and only one
			// null counts as changed.
			return (Font == null) ? (DefaultDayTitleStyle.Font != null) : !Font.Equals(DefaultDayTitleStyle.Font);
		}
		public void ResetFont()
		{
			Font = DefaultDayTitleStyle.Font;
		}

		[C1Description("DayTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return Style.ForeColor; }
			set{ Style.ForeColor = value; }
		}
		internal bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(DefaultDayTitleStyle.ForeColor);
		}
		internal void ResetForeColor()
		{
			ForeColor = DefaultDayTitleStyle.ForeColor;
		}

		#region BackImage
		/// <summary>
		/// Gets or sets the background image for the DayTitle element.
		/// </summary>
		[C1Description("DayTitleStyle.BackImage", "Gets or sets the background image for the DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image BackImage
		{
			get { return Style.BackImage; }
			set { Style.BackImage = value; }
		}

		internal bool ShouldSerializeBackImage()
		{
			// A null background image is not serialized, even if the default theme defines one.
			return (BackImage != null) && !BackImage.Equals(DefaultDayTitleStyle.BackImage);
		}

		internal void ResetBackImage()
		{
			BackImage = DefaultDayTitleStyle.BackImage;
		}
		#endregion

		#region BackImageAlignment
		/// <summary>
		/// Gets or sets the alignment used to render the background image of DayTitle element.
		/// </summary>
		[C1Description("DayTitleStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public C1.Framework.ImageAlignment BackImageAlignment
		{
			get { return Style.BackImageAlignment; }
			set { Style.BackImageAlignment = value; }
		}

		/// <summary>
		/// The enum values are compared directly with != against the default entry chosen by Name.
		/// </summary>
		internal bool ShouldSerializeBackImageAlignment()
		{
			return (BackImageAlignment != DefaultDayTitleStyle.BackImageAlignment);
		}

		internal void ResetBackImageAlignment()
		{
			BackImageAlignment = DefaultDayTitleStyle.BackImageAlignment;
		}
		#endregion

		#region BackImageScaling
		/// <summary>
		/// Gets or sets the scaling used to render the background image of DayTitle element.
		/// </summary>
		[C1Description("DayTitleStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public C1.Framework.ImageScaling BackImageScaling
		{
			get { return Style.BackImageScaling; }
			set { Style.BackImageScaling = value; }
		}

		internal bool ShouldSerializeBackImageScaling()
		{
			return (BackImageScaling != DefaultDayTitleStyle.BackImageScaling);
		}

		internal void ResetBackImageScaling()
		{
			BackImageScaling = DefaultDayTitleStyle.BackImageScaling;
		}
		#endregion

		#region Render Properties
		#region Default
		/// <summary>
		/// Every default comparison in this class goes through this cast of DefaultStyle.
		/// </summary>
		private DayTitleStyle DefaultDayTitleStyle
		{
			get { return (DayTitleStyle)DefaultStyle; }
		}
		#endregion
		#endregion

		#region Constructors
		internal DayTitleStyle(string name) : base(name) {}
		internal DayTitleStyle(C1.Framework.Style style) : base(style) {}
	
		#endregion

		#region Proxies
		/// <summary>
		/// Picks Titles.Day or Titles.Weekend by exact Name. Any other name throws
		/// UnsupportedValueException, and the result is null without a provider.
		/// </summary>
		internal override BaseStyle DefaultStyle
		{
			get
			{
				if(CalendarThemeProvider == null)
					return null;
				switch(Name)
				{
					case "Day":
						return CalendarThemeProvider.DefaultTheme.Titles.Day;
					case "Weekend":
						return CalendarThemeProvider.DefaultTheme.Titles.Weekend;
					default:
						throw new Exceptions.UnsupportedValueException<string>(Name, Strings.Errors.UnknownStyleName);
				}
			}
		}
		#endregion

		#region Theme proxies
		/// <summary>
		/// The Name is appended to the titles prefix, so a Weekend style reads from
		/// ".../Titles\\Weekend\\ForeColor" and the related keys.
		/// </summary>
		internal override void ApplyTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// Theme support
			string stylename = "C1CalendarView\\C1CalendarViewStyles\\Titles\\" + Name;
			BaseStyle bs = DefaultStyle;
			if(bs != null)
			{
				SetBaseStyle(tp, stylename, bs);

				DayTitleStyle dts = (DayTitleStyle)DefaultStyle;
                // Keeps the same font rule as the other title styles: the theme supplies the font
                // only while the control uses SystemFonts.DefaultFont.
                if (Object.Equals(CalendarThemeProvider.ControlFont, SystemFonts.DefaultFont))
                    Font = GetThemedFont(tp, stylename + "\\Font", dts.Font);
                else
                    Font = CalendarThemeProvider.ControlFont;
				BackImage = tp.GetImage(stylename + "\\BackImage", dts.BackImage);
				ForeColor = tp.GetColor(stylename + "\\ForeColor", dts.ForeColor);
				BackImageAlignment = tp.GetEnum<C1.Framework.ImageAlignment>(stylename + "\\BackImageAlignment", dts.BackImageAlignment);	
				BackImageScaling = tp.GetEnum<C1.Framework.ImageScaling>(stylename + "\\BackImageScaling", dts.BackImageScaling);
			
			}
		}
		#endregion

		/// <summary>
		/// Copies the base properties, then all five title-specific values from the source style,
		/// overwriting the current ones.
		/// </summary>
		internal override void Merge(C1.Framework.Style style)
		{
			base.Merge (style);
			Font = style.Font;
			ForeColor = style.ForeColor;
			BackImage = style.BackImage;
			BackImageAlignment = style.BackImageAlignment;
			BackImageScaling = style.BackImageScaling;
		}

		#region Misc
		/// <summary>
		/// Default only when the base properties and all five title-specific values match the Day
		/// or Weekend default.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault && !ShouldSerializeFont() && !ShouldSerializeForeColor()
					&& !ShouldSerializeBackImage() && !ShouldSerializeBackImageAlignment() && !ShouldSerializeBackImageScaling();
			}
		}
		#endregion
	}
	#endregion
}
