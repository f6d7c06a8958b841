/*
 * Drives the smart-tag panel of a C1Calendar. Calendar, theme and calendar-info settings appear as
 * panel properties. Each setter writes through the inherited SetProperty, which applies a value
 * only when the designer permits the change. Theme edits then call dirtyTheme, and other edits
 * repaint or refresh the calendar. GetSortedActionItems adds the appearance entries only for the
 * Custom visual style, and the date entries only when a Schedule is assigned.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.MisaVia;
using C1.Win.MisaVia.UI;
using C1.MisaVia;
using C1.Win.MisaVia.Localization.Strings;

namespace C1.Win.MisaVia.Design
{
	internal class C1CalendarActionList : MisaViaBaseActionList
	{
		public C1CalendarActionList(C1CalendarDesigner designer, C1Calendar calendar) : base(designer, calendar) { }

		internal C1Calendar Calendar
		{
			get { return (C1Calendar)_control; }
		}

		/// <summary>
		/// Reports the theme's XmlDefinition property as changed through designer.PropertyChanged,
		/// then repaints. Setters call it after editing a theme sub-object such as images, header
		/// formats or the font.
		/// </summary>
		internal void dirtyTheme()
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(Calendar.Theme)["XmlDefinition"];
			designer.PropertyChanged(Calendar.Theme, prop);
			Calendar.Refresh();
		}

		public MisaVia Schedule
		{
			get { return Calendar.Schedule; }
			set
			{
				// An unchanged value skips SetProperty, so no change is recorded and no refresh
				// happens.
				if (Calendar.Schedule != value)
				{
					if (SetProperty("Schedule", value))
						designer.ComponentChangeService.Refresh(Calendar);
				}
			}
		}

		[Editor(typeof(BaseThemeEditor), typeof(UITypeEditor))]
		public CalendarTheme Theme
		{
			get { return Calendar.Theme; }
			set
			{
				if (Calendar.Theme != value)
				{
					if (SetProperty(Calendar, "Theme", value))
						dirtyTheme();
				}
				// Refreshes whatever the outcome, including an unchanged value or a refused edit.
				designer.ComponentChangeService.Refresh(Calendar);
			}
		}

		[TypeConverter(typeof(ImageConverter))]
		public Image PrevMonth
		{
			get { return Calendar.Theme.ImagePrevious; }
			set
			{
				if (Calendar.Theme.ImagePrevious != value)
				{
					if (SetProperty(Calendar.Theme, "ImagePrevious", value))
						dirtyTheme();
				}
			}
		}

		[TypeConverter(typeof(ImageConverter))]
		public Image NextMonth
		{
			get { return Calendar.Theme.ImageNext; }
			set
			{
				if (Calendar.Theme.ImageNext != value)
				{
					if (SetProperty(Calendar.Theme, "ImageNext", value))
						dirtyTheme();
				}
			}
		}

		public DateTime FirstDate
		{
			get { return Calendar.Schedule.CalendarInfo.FirstDate; }
			set
			{
				// Accepts dates from 1970-01-01 up to, but excluding, DateTime.MaxValue. For
				// example, 1969-12-31 is not applied, and only that rejected case reaches the
				// Refresh below.
				if (value >= new DateTime(1970, 1, 1) && value < DateTime.MaxValue)
				{
					SetProperty(Calendar.CalendarInfo, "FirstDate", value);
					return;
				}
				designer.ComponentChangeService.Refresh(Calendar);
			}
		}

		[TypeConverter(typeof(DayOfWeekConverter))]
		public DayOfWeek WeekStart
		{
			get { return Calendar.Schedule.CalendarInfo.WeekStart; }
			set
			{
				if (Calendar.Schedule.CalendarInfo.WeekStart != value)
				{
					if (SetProperty(Calendar.CalendarInfo, "WeekStart", value))
						Calendar.Refresh();
				}
			}
		}

		[TypeConverter(typeof(DayHeaderTextConverter))]
		public string DayHeader
		{
			get
			{
				return Calendar.Theme.DayHeader.Format;
			}
			set
			{
				// Validates the pattern by formatting the current local time with it in
				// CalendarInfo.Culture. A FormatException shows an error naming the component and
				// leaves the format unchanged.
				try
				{
					DateTime dt = DateTime.UtcNow;
					dt = dt.ToLocalTime();
					dt.ToString(value, CalendarInfo.Culture);
				}
				catch (FormatException)
				{
					BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "DayHeader.Format", "");
					return;
				}

				if (SetProperty(Calendar.Theme.DayHeader, "Format", value))
				{
					dirtyTheme();
				}
			}
		}

		[TypeConverter(typeof(MonthHeaderTextConverter))]
		public string MonthHeader
		{
			get
			{
				return Calendar.Theme.Header.Format;
			}
			set
			{
				// Same validation as DayHeader, applied to Theme.Header.Format.
				try
				{
					DateTime dt = DateTime.UtcNow;
					dt = dt.ToLocalTime();
					dt.ToString(value, CalendarInfo.Culture);
				}
				catch (FormatException)
				{
					BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "MonthHeader.Format", "");
					return;
				}

				if (SetProperty(Calendar.Theme.Header, "Format", value))
				{
					dirtyTheme();
				}
			}
		}

		public Font BaseFont
		{
			// The getter reads Theme.Common.Font through its descriptor, while the setter writes
			// Theme.BaseFont.
			get { return (Font)GetProperty(Calendar.Theme.Common, "Font").GetValue(Calendar.Theme.Common); }
			set
			{
				if (Calendar.Theme.Common.Font != value)
				{
					if (SetProperty(Calendar.Theme, "BaseFont", value))
					{
						dirtyTheme();
						designer.ComponentChangeService.Refresh(Calendar);
					}
				}
			}
		}

		public bool ShowWeekNumbers
		{
			get { return Calendar.ShowWeekNumbers; }
			set { SetProperty("ShowWeekNumbers", value); }
		}

		[TypeConverter(typeof(DimensionsConverter))]
		public string CalendarDimensions
		{
			get { return Calendar.CalendarDimensions.ToString(); }
			set
			{
				// The text must parse as an integer from 1 to 12. For example, "3" sets 3, "13"
				// reports InvalidCalendarDimensions against the property name, and "abc" reports
				// it against type int. TryParse overwrites the initial value.
				int intValue = Calendar.CalendarDimensions;
				if (int.TryParse(value, out intValue))
				{
					if (intValue >= 1 && intValue <= 12)
					{
						SetProperty("CalendarDimensions", int.Parse(value));
					}
					else
					{
						BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "CalendarDimensions", DesignStrings.InvalidCalendarDimensions);
					}
				}
				else
				{
					BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, typeof(int), DesignStrings.InvalidCalendarDimensions);
				}
			}
		}

		/// <summary>
		/// Runs only if the designer permits the change. It then clears the CalendarTheme.Themes
		/// collection and resets the visual style. The VisualStyle change is reported with null old
		/// and new values.
		/// </summary>
		public void RestoreDefaults()
		{
			if (designer.CheckForChange(Calendar))
			{
				CalendarTheme.Themes.Clear();
				Calendar.ResetVisualStyle();
				PropertyDescriptor member = TypeDescriptor.GetProperties(Calendar)["VisualStyle"];
				designer.ComponentChanger.OnComponentChanged(Calendar, member, null, null);
				designer.ComponentChangeService.Refresh(Calendar);
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The base list is EnableUI then About. Inserting at 1–4 gives EnableUI, Schedule,
			// CalendarDimensions, ShowWeekNumbers, Theme, About.
			DesignerActionItemCollection items = base.GetSortedActionItems();
			items.Insert(1, new DesignerActionPropertyItem("Schedule", "Schedule", "Data"));
			items.Insert(2, new DesignerActionPropertyItem("CalendarDimensions", DesignStrings.CalendarDimensions, "Data"));
			items.Insert(3, new DesignerActionPropertyItem("ShowWeekNumbers", DesignStrings.ShowWeekNumbers, "Data"));
			items.Insert(4, new DesignerActionPropertyItem("Theme", DesignStrings.VisualStyle, "Appearance"));

			if (Calendar.VisualStyle == VisualStyle.Custom)
			{
				// At index 5 About sits last, so PrevMonth and then NextMonth land just before it.
				// The later Count - 1 inserts keep About last as well, giving at most 14 items.
				items.Insert(5, new DesignerActionPropertyItem("PrevMonth", DesignStrings.PreviousMonth, "Appearance"));
				items.Insert(6, new DesignerActionPropertyItem("NextMonth", DesignStrings.NextMonth, "Appearance"));
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("DayHeader", DesignStrings.DayHeaderFormat, "Appearance"));
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("MonthHeader", DesignStrings.MonthHeaderFormat, "Appearance"));
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("BaseFont", DesignStrings.BaseFont, "Appearance"));
			}

			if (Calendar.Schedule != null)
			{
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("FirstDate", DesignStrings.FirstDate, "Appearance1"));
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekStart", DesignStrings.WeekStart, "Appearance1"));
			}

			items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "RestoreDefaults", DesignActions.ResetAppearance, "Appearance2", true));
			return items;
		}
	}
}
