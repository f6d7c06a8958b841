/*
 * Connects the control to the theming system and supplies designer type converters for its
 * settings objects. ThemeChanged is the entry point: a null theme restores Office2010Blue, a theme
 * naming a built-in VisualStyle goes through ApplyVisualStyle, and any other theme is read key by
 * key in ApplyThemeProperties, which hands each bar type to ApplyBarStyle. The themeApplied flag
 * records whether a theme is active. The converters order property-grid entries, build
 * InstanceDescriptors for code generation, and map calendars, columns and system types to and from
 * display strings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using C1.Win.C1Themes.Shared;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IC1ThemeControl
	{
		#region ThemeApplied

		/// <summary>
		/// Reports whether the last ThemeChanged call received a non-null theme.
		/// </summary>
		internal bool ThemeApplied
		{
			get { return themeApplied; }
		}

		#endregion

		#region ThemeChanged

		/// <summary>
		/// Called with the new theme object, or null when the theme is removed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			// A null theme means no theme: the control returns to the Office2010Blue style and is
			// flagged unthemed. This path returns before BeginUpdateInternal, so it needs no
			// matching EndUpdate.
			if (newTheme == null)
			{
				ApplyVisualStyle(VisualStyle.Office2010Blue);
				themeApplied = false;
				return;
			}

			themeApplied = true;
			// Batches the property changes below; EndUpdate at the end closes this pair, so any
			// early return added between them would leave updates suspended.
			BeginUpdateInternal(true);

			var theme = new ThemeController(newTheme);
			// A theme may name a whole built-in style; when the key is missing, Custom is the
			// default, which sends the theme down the per-property path.
			var visualStyle = theme.GetValue<VisualStyle>(
				"RenvaLin\\VisualStyle", VisualStyle.Custom);

			if (visualStyle != VisualStyle.Custom)
			{
				ApplyVisualStyle(visualStyle);
			}
			else
			{
				// Custom themes set each color, font, progress-line value and bar style
				// separately.
				ApplyThemeProperties(theme);
			}

			EndUpdate();
		}

		/// <summary>
		/// Returns every themed setting to its default, then selects the given built-in style.
		/// Fonts that have a null state are set to null instead of being reset.
		/// </summary>
		private void ApplyVisualStyle(VisualStyle value)
		{
			// Clears settings
			this.ResetBackColor();
			this.ResetForeColor();                  ResetToolbarBackColor();
			ResetSplitterColor();                   ResetEmptyAreaBackColor();
			this.ResetFont();                       ResetCellBorderColor();              ResetGridForeColor();
			FixedFont = null;                      GroupFont = null;                    SummaryFont = null;
			ResetGroupBackColor();
			ResetFixedBackColor();                  ResetFixedCellBorderColor();         ResetFixedForeColor();
			ResetHighlightBackColor();              ResetHighlightForeColor();
			BarTextFont = null;                    ResetBarTextForeColor();
			ResetMarqueeColor();                    ResetNonworkingTimeColor();
			ResetStartFinishLineColor();            ResetTodayLineColor();
			// The progress line is updated through its own object, with fixed values for style,
			// antialiasing and point shape and resets for its colors.
			var progressLine = ProgressLine;
			progressLine.LineStyle = ProgressLineStyle.Solid;
			progressLine.UseAntialiasing = true;
			progressLine.ResetLineColor();
			progressLine.PointShape = 4;
			progressLine.ResetPointColor();
			// Bar styles are rebuilt from the resource defaults before VisualStyle is assigned.
			GanttResources.InitBarStyles();

			VisualStyle = value;
		}

		/// <summary>
		/// Reads each setting from the theme by key under the RenvaLin section prefixes. A setting
		/// the theme lacks is reset or cleared, never left at its earlier value, so switching
		/// themes leaves no stale colors or fonts.
		/// </summary>
		private void ApplyThemeProperties(ThemeController theme)
		{
			const string ClassCommon = "RenvaLin\\Common\\";
			const string ClassGridView = "RenvaLin\\GridView\\";
			const string ClassChartView = "RenvaLin\\ChartView\\";
			const string ClassProgressLine = "RenvaLin\\ProgressLine\\";
			const string ClassBarStyles = "RenvaLin\\BarStyles\\";
			// When the control currently has a built-in style, the style registry is reset for
			// Custom before custom values are applied.
			if (VisualStyle != VisualStyle.Custom)
			{
				styleRegistry.ResetTheme(VisualStyle.Custom);
			}
			// ClassCommon
			var color = theme.GetColor(ClassCommon + "BackColor", Color.Empty);
			// Color.Empty is the marker for a missing key: GetColor returns it only when the theme
			// has no color, and then the property goes back to its default.
			if (!color.IsEmpty)
				this.BackColor = color;
			else
				this.ResetBackColor();
			color = theme.GetColor(ClassCommon + "ForeColor", Color.Empty);
			if (!color.IsEmpty)
				this.ForeColor = color;
			else
				this.ResetForeColor();
			color = theme.GetColor(ClassCommon + "ToolbarBackColor", Color.Empty);
			if (!color.IsEmpty)
				ToolbarBackColor = color;
			else
				ResetToolbarBackColor();
			color = theme.GetColor(ClassCommon + "SplitterColor", Color.Empty);
			// The splitter color is forced fully opaque: for example, a theme color with alpha 128
			// is stored with alpha 255 and the same RGB.
			if (!color.IsEmpty)
				SplitterColor = Color.FromArgb(255, color);
			else
				ResetSplitterColor();
			color = theme.GetColor(ClassCommon + "EmptyAreaBackColor", Color.Empty);
			if (!color.IsEmpty)
				EmptyAreaBackColor = color;
			else
				ResetEmptyAreaBackColor();
			// ClassGridView
			var key = ClassGridView + "GridFont";
			// Fonts have no empty marker, so presence is tested with Contains before GetFont is
			// called.
			if (theme.Contains(key))
				this.Font = theme.GetFont(key);
			else
				this.ResetFont();
			color = theme.GetColor(ClassGridView + "CellBorderColor", Color.Empty);
			if (!color.IsEmpty)
				CellBorderColor = color;
			else
				ResetCellBorderColor();
			color = theme.GetColor(ClassGridView + "GridForeColor", Color.Empty);
			if (!color.IsEmpty)
				GridForeColor = color;
			else
				ResetGridForeColor();

			// A missing secondary font is cleared to null, matching what ApplyVisualStyle does.
			key = ClassGridView + "FixedFont";
			if (theme.Contains(key))
				FixedFont = theme.GetFont(key);
			else
				FixedFont = null;
			color = theme.GetColor(ClassGridView + "FixedBackColor", Color.Empty);
			if (!color.IsEmpty)
				FixedBackColor = color;
			else
				ResetFixedBackColor();
			color = theme.GetColor(ClassGridView + "FixedCellBorderColor", Color.Empty);
			if (!color.IsEmpty)
				FixedCellBorderColor = color;
			else
				ResetFixedCellBorderColor();
			color = theme.GetColor(ClassGridView + "FixedForeColor", Color.Empty);
			if (!color.IsEmpty)
				FixedForeColor = color;
			else
				ResetFixedForeColor();
			color = theme.GetColor(ClassGridView + "HighlightBackColor", Color.Empty);
			if (!color.IsEmpty)
				HighlightBackColor = color;
			else
				ResetHighlightBackColor();
			color = theme.GetColor(ClassGridView + "HighlightForeColor", Color.Empty);
			if (!color.IsEmpty)
				HighlightForeColor = color;
			else
				ResetHighlightForeColor();
			key = ClassGridView + "GroupFont";
			if (theme.Contains(key))
				GroupFont = theme.GetFont(key);
			else
				GroupFont = null;
			key = ClassGridView + "SummaryFont";
			if (theme.Contains(key))
				SummaryFont = theme.GetFont(key);
			else
				SummaryFont = null;
			color = theme.GetColor(ClassGridView + "GroupBackColor", Color.Empty);

			if (!color.IsEmpty)
				GroupBackColor = color;
			else
				ResetGroupBackColor();

			// ClassChartView
			key = ClassChartView + "BarTextFont";
			if (theme.Contains(key))
				BarTextFont = theme.GetFont(key);
			else
				BarTextFont = null;
			color = theme.GetColor(ClassChartView + "BarTextForeColor", Color.Empty);
			if (!color.IsEmpty)
				BarTextForeColor = color;
			else
				ResetBarTextForeColor();
			color = theme.GetColor(ClassChartView + "MarqueeColor", Color.Empty);
			if (!color.IsEmpty)
				MarqueeColor = color;
			else
				ResetMarqueeColor();
			color = theme.GetColor(ClassChartView + "NonworkingTimeColor", Color.Empty);
			if (!color.IsEmpty)
				NonworkingTimeColor = color;
			else
				ResetNonworkingTimeColor();
			color = theme.GetColor(ClassChartView + "StartFinishLineColor", Color.Empty);
			if (!color.IsEmpty)
				StartFinishLineColor = color;
			else
				ResetStartFinishLineColor();
			color = theme.GetColor(ClassChartView + "TodayLineColor", Color.Empty);
			if (!color.IsEmpty)
				TodayLineColor = color;
			else
				ResetTodayLineColor();
			// ClassProgressLine
			var progressLine = ProgressLine;
			// Progress-line values are not reset when a key is missing; the GetValue and GetColor
			// defaults apply instead, for example Solid style, antialiasing on, point shape 4 and
			// red colors.
			progressLine.LineStyle = theme.GetValue(ClassProgressLine + "LineStyle", ProgressLineStyle.Solid);
			progressLine.UseAntialiasing = theme.GetValue(ClassProgressLine + "UseAntialiasing", true);
			progressLine.LineColor = theme.GetColor(ClassProgressLine + "LineColor", Color.Red);
			progressLine.PointShape = theme.GetValue(ClassProgressLine + "PointShape", 4);
			progressLine.PointColor = theme.GetColor(ClassProgressLine + "PointColor", Color.Red);

			// ClassBarStyles
			ApplyBarStyle(BarType.AutoTask, theme, ClassBarStyles + "AutoTask\\");
			// Each bar type reads from its own subsection named after the type, such as
			// BarStyles\ManualTask\.
			ApplyBarStyle(BarType.ManualTask, theme, ClassBarStyles + "ManualTask\\");
			ApplyBarStyle(BarType.GroupTask, theme, ClassBarStyles + "GroupTask\\");
			ApplyBarStyle(BarType.SummaryTask, theme, ClassBarStyles + "SummaryTask\\");
			ApplyBarStyle(BarType.ProjectSummary, theme, ClassBarStyles + "ProjectSummary\\");
			ApplyBarStyle(BarType.Milestone, theme, ClassBarStyles + "Milestone\\");
			ApplyBarStyle(BarType.Deadline, theme, ClassBarStyles + "Deadline\\");
			ApplyBarStyle(BarType.DurationOnly, theme, ClassBarStyles + "DurationOnly\\");
			ApplyBarStyle(BarType.DurationOnlyMilestone, theme, ClassBarStyles + "DurationOnlyMilestone\\");
			ApplyBarStyle(BarType.StartOnly, theme, ClassBarStyles + "StartOnly\\");
			ApplyBarStyle(BarType.FinishOnly, theme, ClassBarStyles + "FinishOnly\\");
			ApplyBarStyle(BarType.Progress, theme, ClassBarStyles + "Progress\\");
			ApplyBarStyle(BarType.SummaryProgress, theme, ClassBarStyles + "SummaryProgress\\");
			ApplyBarStyle(BarType.InactiveTask, theme, ClassBarStyles + "InactiveTask\\");
			ApplyBarStyle(BarType.InactiveSummary, theme, ClassBarStyles + "InactiveSummary\\");
			ApplyBarStyle(BarType.InactiveMilestone, theme, ClassBarStyles + "InactiveMilestone\\");
		}

		/// <summary>
		/// Fills the bar style for one bar type from keys under the given prefix. Missing keys fall
		/// back to no bar shape, shape 0 for the ends, Gradient patterns and black colors.
		/// </summary>
		private void ApplyBarStyle(BarType barType, ThemeController theme, string classname)
		{
			var barStyle = this.GetBarStyle(barType);
			barStyle.BarShape = theme.GetValue(classname + "BarShape", BarShape.None);
			barStyle.BarPattern = theme.GetValue(classname + "BarPattern", HatchPattern.Gradient);
			barStyle.BarColor = theme.GetColor(classname + "BarColor", Color.Black);
			barStyle.StartShape = theme.GetValue(classname + "StartShape", 0);
			barStyle.StartPattern = theme.GetValue(classname + "StartPattern", HatchPattern.Gradient);
			barStyle.StartColor = theme.GetColor(classname + "StartColor", Color.Black);
			barStyle.EndShape = theme.GetValue(classname + "EndShape", 0);
			barStyle.EndPattern = theme.GetValue(classname + "EndPattern", HatchPattern.Gradient);
			barStyle.EndColor = theme.GetColor(classname + "EndColor", Color.Black);

			// Text slots keep the chosen task property as the negated enum value; for example, a
			// property whose value is 5 is stored as -5.
			barStyle.LeftText1_ID = -(int)theme.GetValue(classname + "LeftText1", TaskProperty.None);
			barStyle.LeftText2_ID = -(int)theme.GetValue(classname + "LeftText2", TaskProperty.None);
			barStyle.RightText1_ID = -(int)theme.GetValue(classname + "RightText1", TaskProperty.None);
			barStyle.RightText2_ID = -(int)theme.GetValue(classname + "RightText2", TaskProperty.None);
			barStyle.TopText1_ID = -(int)theme.GetValue(classname + "TopText1", TaskProperty.None);
			barStyle.TopText2_ID = -(int)theme.GetValue(classname + "TopText2", TaskProperty.None);
			barStyle.BottomText1_ID = -(int)theme.GetValue(classname + "BottomText1", TaskProperty.None);
			barStyle.BottomText2_ID = -(int)theme.GetValue(classname + "BottomText2", TaskProperty.None);
		}
		#endregion

		#region Event listeners

		/// <summary>
		/// Any change to the bound list refreshes the grid state with false; the print handlers
		/// forward to the control's own print events.
		/// </summary>
		private void HandleListChanged(object sender, System.ComponentModel.ListChangedEventArgs e) => RefreshGridState(false);
		private void HandleBeforePrint(object sender, CancelEventArgs e) => OnBeforePrint(e);
		private void HandleBeforePrintPreview(object sender, CancelEventArgs e) => OnBeforePrintPreview(e);
		#endregion

		private delegate void MouseEventCallback(MouseEventArgs e);
	}

	#region Type Converters

	/// <summary>
	/// Gives bar styles an expandable property-grid entry whose properties follow the listed order
	/// rather than alphabetical order.
	/// </summary>
	internal class BarStyleConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// A null value yields a null collection, so the grid shows no sub-properties.
			PropertyDescriptorCollection pdc = null;
			if (value != null)
			{
				pdc = TypeDescriptor.GetProperties(value, attributes);
			}
			if (pdc != null)
			{
				pdc = pdc.Sort(
					new string[]
				{
					"BarType",
					"BarShape",
					"BarPattern",
					"BarColor",
					"StartShape",
					"StartPattern",
					"StartColor",
					"EndShape",
					"EndPattern",
					"EndColor",
					"LeftText1",
					"LeftText2",
					"RightText1",
					"RightText2",
					"TopText1",
					"TopText2",
					"BottomText1",
					"BottomText2"
				});
			}
			return pdc;
		}
	}
	/// <summary>
	/// Lets field styles be written in designer code as a constructor call taking the field and its
	/// field name.
	/// </summary>
	internal class FieldStyleConverter : CustomConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null)
			{
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				{
					object field = GetPropertyValue(value, "Field");
					object fieldName = GetPropertyValue(value, "FieldName");
					// The constructor is looked up by the runtime type of Field plus string, so
					// the styled type must declare such a constructor; the final false marks the
					// descriptor as incomplete, so the serializer may emit further property
					// assignments after construction.
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(value.GetType().GetConstructor(new Type[] { field.GetType(), typeof(string) }), new object[] { field, fieldName }, false);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = null;
			if (value != null)
			{
				pdc = TypeDescriptor.GetProperties(value, attributes);
			}
			if (pdc != null)
			{
				pdc = pdc.Sort(
					new string[]
				{
					"Field",
					"FieldName",
					"BackColor",
					"Font",
					"ForeColor",
				});
			}
			return pdc;
		}
	}
	/// <summary>
	/// Base for converters that report InstanceDescriptor support and read properties by
	/// reflection.
	/// </summary>
	internal class CustomConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}
		protected object GetPropertyValue(object obj, string propertyName)
		{
			// Public and non-public instance properties are both found; if the property is absent,
			// GetProperty returns null and the GetValue call throws.
			return obj.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(obj, null);
		}
	}
	/// <summary>
	/// Shows work-week day times from Sunday to Saturday, not in alphabetical order.
	/// </summary>
	internal class BaseWorkWeekConverter : GenericExpandableConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			var pdc = base.GetProperties(context, value, attributes);
			if (pdc != null)
			{
				pdc = pdc.Sort(
					new string[]
				{
					"SundayTimes",
					"MondayTimes",
					"TuesdayTimes",
					"WednesdayTimes",
					"ThursdayTimes",
					"FridayTimes",
					"SaturdayTimes"
				});
			}
			return pdc;
		}
	}
	/// <summary>
	/// Orders calendar-exception properties with the date range and name first and the five
	/// interval entries last.
	/// </summary>
	internal class CalendarExceptionConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection pdc = null;
			if (value != null)
			{
				pdc = TypeDescriptor.GetProperties(value, attributes);
			}
			if (pdc != null)
			{
				pdc = pdc.Sort(
					new string[]
				{
					"StartDate",
					"Occurrences",
					"FinishDate",
					"Name",
					"RecurrencePattern",
					"Workday",
					"Interval_1",
					"Interval_2",
					"Interval_3",
					"Interval_4",
					"Interval_5"
				});
			}
			return pdc;
		}
	}
	/// <summary>
	/// Edits a task's calendar as a drop-down of the schedule's custom calendars, with null meaning
	/// the task uses the default calendar.
	/// </summary>
	internal class CalendarPropertyConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;

			return base.CanConvertFrom(context, type);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Text is resolved only when the grid is editing a Task; other contexts fall through
			// to the base converter.
			if ((value is string) && (context != null))
			{
				if (context.Instance is Task)
				{
					var s = (string)value;
					// The localized default-calendar text converts to null, which ConvertTo turns
					// back into the same text.
					if (s == Strings.WorkTime.DefaultCalendar) return null;
					var p = (Task)context.Instance;

					var schedule = p.Project.View.Schedule;
					if (schedule != null)
					{
						// The first calendar whose name matches exactly is returned; if names
						// repeat, later ones cannot be picked by text.
						foreach (var item in (Collection<CustomCalendar>)schedule.CustomCalendars)
						{
							if (item.Name == s)
							{
								return item;
							}
						}
					}
				}
			}
			// Unmatched text, or a schedule that is null, falls through to the base converter.
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					// Null is displayed as the localized default-calendar name, and a custom
					// calendar as its Name.
					return Strings.WorkTime.DefaultCalendar;
				}
				if (value is CustomCalendar)
				{
					return ((CustomCalendar)value).Name;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		/// <summary>
		/// Without a Task context or schedule, null is returned and no drop-down list is offered.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			StandardValuesCollection svc = null;
			if ((context != null) && (context.Instance is Task))
			{
				var t = (Task)context.Instance;
				var schedule = t.Project.View.Schedule;
				if (schedule != null)
				{
					var customCalendarCollection = (Collection<CustomCalendar>)schedule.CustomCalendars;
					// The list starts with null so the default calendar is always the first
					// choice; the capacity is the calendar count, one less than the list can
					// reach.
					var standardValues = new ArrayList(customCalendarCollection.Count)
					{
						null
					}; // null == inherit
					foreach (var item in customCalendarCollection)
					{
						// Calendars with an empty name are left out, since they would show as
						// blank choices.
						if (item.Name.Length > 0) standardValues.Add(item);
					}
					svc = new StandardValuesCollection(standardValues);
				}
			}
			return svc;
		}
	}
	/// <summary>
	/// Shows an expandable object by its short type name instead of its full name.
	/// </summary>
	internal class GenericExpandableConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType.Equals(typeof(string)) && (value != null))
			{
				string s = value.GetType().ToString();
				// The text after the last '.' or '+' is kept: C1.Win.RenvaLin.Options gives
				// Options, and a nested Options+OptionsConverter gives OptionsConverter. With
				// neither character, -1 + 1 keeps the whole string.
				return s.Substring(Math.Max(s.LastIndexOf('.'), s.LastIndexOf('+')) + 1);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	/// <summary>
	/// Offers a fixed list of system types for a column's data type and shows them without the
	/// namespace.
	/// </summary>
	class ColumnDataTypeConverter : TypeListConverter
	{
		/// <summary>
		/// The order of this array sets the order of the drop-down list.
		/// </summary>
		private static Type[] _sysTypes = new Type[] {
		typeof(object)          , typeof(string)    , typeof(DateTime),
		typeof(decimal)         , typeof(int)       , typeof(double),
		typeof(bool)            , typeof(byte)      , typeof(char)  ,
		typeof(short)           , typeof(long)      , typeof(float) ,
		typeof(ushort)          , typeof(uint)      , typeof(ulong) };

		public ColumnDataTypeConverter()
			: base(_sysTypes)
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
		{
			return type == typeof(string) ||
				base.CanConvertFrom(ctx, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
		{
			if (obj is string)
			{
				string sobj = (string)obj;
				// we always want to use a system type
				if (sobj.IndexOf('.') < 0) sobj = "System." + sobj;
				return Type.GetType(sobj);
			}

			return base.ConvertFrom(ctx, ci, obj);
		}
		public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
		{
			if (type == typeof(string))
			{
				// A null type is shown as Object.
				if (obj == null)
				{
					obj = typeof(object);
				}
				string s = obj.ToString();
				// Only the text up to the first dot is dropped: System.Int32 gives Int32, while a
				// name with more dots keeps everything after its first one.
				int i = s.IndexOf('.');
				if (i > -1)
				{
					s = s.Substring(i + 1);
				}
				return s;
			}
			return base.ConvertTo(ctx, ci, obj, type);
		}
	}
	/// <summary>
	/// Edits a bar style's text setting as a drop-down of the view's column captions, with null
	/// meaning no column.
	/// </summary>
	internal class ColumnPropertyConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type.Equals(typeof(string)))
				return true;

			return base.CanConvertFrom(context, type);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if ((value is string) && (context != null))
			{
				if (context.Instance is BarStyle)
				{
					var s = (string)value;
					// The localized none entry converts to null; other text is matched to the
					// first column whose caption is equal.
					if (s == Strings.Common.NoneListItem) return null;
					var barStyle = (BarStyle)context.Instance;
					var view = barStyle.View;
					if (view != null)
					{
						// Without a view, or with no caption match, the text goes to the base
						// converter.
						foreach (BaseColumn item in view.Columns)
						{
							if (item.Caption == s)
							{
								return item;
							}
						}
					}
				}
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(string))
			{
				if (value == null)
				{
					// Null is displayed as the localized none entry, and a column as its caption.
					return Strings.Common.NoneListItem;
				}
				if (value is BaseColumn)
				{
					return ((BaseColumn)value).Caption;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			StandardValuesCollection svc = null;
			if ((context != null) && (context.Instance is BarStyle))
			{
				var barStyle = (BarStyle)context.Instance;
				var view = barStyle.View;
				if (view != null)
				{
					var result = new ArrayList();
					// The list always begins with null so that no column can be chosen.
					result.Add(null); // null = no field
					foreach (BaseColumn item in view.Columns)
					{
						// Columns with an empty caption are left out, since they could not be told
						// apart in the list.
						if (item.Caption.Length > 0) result.Add(item);
					}
					svc = new StandardValuesCollection(result);
				}
			}
			return svc;
		}
	}

	#endregion
}
