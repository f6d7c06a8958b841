/*
 * Builds the calendar control's smart-tag panel on top of the base list, adding schedule, layout,
 * theme, image, format and date items. Setters skip unchanged values and write through
 * SetProperty. When SetProperty returns true, they call dirtyTheme or refresh the panel. Header
 * formats and dimensions are checked before writing; bad input shows an error dialog and changes
 * nothing. GetSortedActionItems picks which items appear from the current visual style and from
 * whether a schedule is attached.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using C1.Win.MisaVia.Design.Forms;
using C1.Win.MisaVia.Localization;
using C1.Win.MisaVia.UI;
using SmartAssembly.Attributes;

namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// Designer action for <see cref="C1Calendar"/>.
	/// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
	internal class C1CalendarActionList : MisaViaBaseActionList
	{
		public C1CalendarActionList(C1CalendarDesigner designer, C1Calendar calendar)
			: base(designer, calendar)
		{
		}

        /// <summary>
        /// _control comes from the base list and holds the calendar passed to the constructor.
        /// </summary>
        internal C1Calendar Calendar
        {
            get { return (C1Calendar)_control; }
        }

        /// <summary>
        /// Reports a change of the theme's XmlDefinition property through the designer, so edits
        /// made inside the theme object are announced as a change of that property, and then
        /// repaints the control.
        /// </summary>
        internal void dirtyTheme()
        {
            PropertyDescriptor pd =	TypeDescriptor.GetProperties(Calendar.Theme)["XmlDefinition"];
            ((IFloatieService)_bd).OnComponentChanged(Calendar.Theme, pd);
            Calendar.Refresh();
        }

        #region Data

        public MisaVia Schedule
        {
            get { return Calendar.Schedule; }

            set
            {
                if (Calendar.Schedule != value)
                {
                    // The panel is refreshed because the FirstDate and WeekStart items appear only
                    // while a schedule is set.
                    if (SetProperty("Schedule", value))
                    {
                        ((IFloatieService)_bd).DesignerActionUIService.Refresh(Calendar);
                    }
                }
            }
        }
        #endregion

        #region Appearance

        [Editor(typeof(BaseThemeEditor), typeof(UITypeEditor))]
        public CalendarTheme Theme
        {
            get { return Calendar.Theme; }

            set
            {
                if (Calendar.Theme != value)
                {
                    // The theme is written on the calendar itself. The panel refresh below runs
                    // even when the value was unchanged or rejected, so it always shows the
                    // current theme.
                    if (SetProperty(Calendar, "Theme", value))
                    {
                        dirtyTheme();
                    }
                }

                ((IFloatieService)_bd).DesignerActionUIService.Refresh(Calendar);
            }
        }

        [TypeConverter(typeof(ImageConverter))]
        public Image PrevMonth
        {
            get{return Calendar.Theme.ImagePrevious;}
            set
            {
                if (Calendar.Theme.ImagePrevious != value)
                {
                    // Writes ImagePrevious on the theme object; dirtyTheme then announces it as an
                    // XmlDefinition change.
                    if (SetProperty(Calendar.Theme, "ImagePrevious", value))
                    {
                        dirtyTheme();
                    }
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
                    // Same path as PrevMonth, but for the theme's ImageNext.
                    if (SetProperty(Calendar.Theme, "ImageNext", value))
                    {
                        dirtyTheme();
                    }
                }
            }
        }

        public DateTime FirstDate
        {
            get { return Calendar.Schedule.CalendarInfo.FirstDate; }
            set
            {
                // Only dates from 1 January 1970 up to, but not including, DateTime.MaxValue are
                // written. For example, 31 December 1969 is not written, and the refresh
                // redisplays the stored date.
                if (value >= new DateTime(1970, 1, 1) && value < DateTime.MaxValue)
                {
                    SetProperty(Calendar.CalendarInfo, "FirstDate", value);
                }
                else
                {
                    ((IFloatieService)_bd).DesignerActionUIService.Refresh(Calendar);
                }
            }
        }

        [TypeConverter(typeof(C1.MisaVia.DayOfWeekConverter))]
        public DayOfWeek WeekStart
        {
            get{return Calendar.Schedule.CalendarInfo.WeekStart;}

            set
            {
                if (Calendar.Schedule.CalendarInfo.WeekStart != value)
                {
                    // Refreshes the control only after a successful write, since the week start
                    // changes the layout.
                    if (SetProperty(Calendar.CalendarInfo, "WeekStart", value))
                    {
                        Calendar.Refresh();
                    }
                }
            }
        }

        [TypeConverter(typeof(DayHeaderTextConverter))]
        public string DayHeader
        {
            get{return Calendar.Theme.DayHeader.Format;}

            set
            {
                try
                {
                    // The candidate pattern is checked by formatting the current local time with
                    // the calendar culture. A FormatException shows an error naming
                    // DayHeader.Format and returns without writing.
                    DateTime dt = DateTime.UtcNow;
                    dt = dt.ToLocalTime();
                    string s = dt.ToString(value, C1.MisaVia.CalendarInfo.Culture);
                }
                catch (FormatException)
                {
                    BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "DayHeader.Format", "");
                    return;
                }
                
                // There is no equality check, so any valid pattern is written even when it is
                // unchanged.
                if (SetProperty(Calendar.Theme.DayHeader, "Format", value))
                {
                    dirtyTheme();
                }
            }
        }

        [TypeConverter(typeof(MonthHeaderTextConverter))]
        public string MonthHeader
        {
            get{return Calendar.Theme.Header.Format;}

            set
            {
                try
                {
                    // Same validation as DayHeader, with errors naming MonthHeader.Format.
                    DateTime dt = DateTime.UtcNow;
                    dt = dt.ToLocalTime();
                    string s = dt.ToString(value, C1.MisaVia.CalendarInfo.Culture);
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
            get
            {
                // Reads the font back as Common.Font through its property descriptor, while the
                // setter writes the theme's BaseFont property.
                return (Font)GetProperty(Calendar.Theme.Common, "Font").GetValue(Calendar.Theme.Common);
            }

            set
            {
                if (Calendar.Theme.Common.Font != value)
                {
                    if (SetProperty(Calendar.Theme, "BaseFont", value))
                    {
                        // The panel is refreshed too, so the new font appears in the item.
                        dirtyTheme();
                        ((IFloatieService)_bd).DesignerActionUIService.Refresh(Calendar);
                    }
                }
            }
        }

        public bool ShowWeekNumbers
        {
            get{return Calendar.ShowWeekNumbers;}
            // Written on the calendar without an equality check or a panel refresh.
            set{SetProperty("ShowWeekNumbers", value);}
        }

        [TypeConverter(typeof(DimensionsConverter))]
		public string CalendarDimensions
		{
			get{return Calendar.CalendarDimensions.ToString();}

			set
			{
				// TryParse overwrites i. For example, "4" parses and is in range, so it is
				// written; "13" parses but fails the 1 to 12 range check; "abc" fails to parse and
				// the error names int as the expected type.
				int i = Calendar.CalendarDimensions;
				if (int.TryParse(value, out i))
				{
					if (i >= 1 && i <= 12)
					{
						SetProperty("CalendarDimensions", int.Parse(value));
					}
					else
					{
						BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "CalendarDimensions", DesignStrings.Misc.InvalidCalendarDimensions);
					}
				}
				else
				{	
					BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, typeof(int), DesignStrings.Misc.InvalidCalendarDimensions);
				}
			}
		}

        /// <summary>
        /// Restores the default appearance properties for some visual elements: colors and images.
        /// </summary>
        public void RestoreDefaults()
        {
            // A veto from the change service stops the reset. Otherwise the shared theme
            // collection is cleared, the visual style reset, and the whole change reported as a
            // change of VisualStyle before the panel is refreshed.
            if (((IFloatieService)_bd).OnComponentChanging(Calendar))
            {
                CalendarTheme.Themes.Clear();
                Calendar.ResetVisualStyle();

                PropertyDescriptor pd = TypeDescriptor.GetProperties(Calendar)["VisualStyle"];
                ((IFloatieService)_bd).ComponentChangeService.OnComponentChanged(Calendar, pd, null, null);
                ((IFloatieService)_bd).DesignerActionUIService.Refresh(Calendar);
            }
        }
        #endregion

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Inserts at fixed indices go right after the base list's first item. Each insert at
            // Count - 1 lands just before the base list's last item, so that item stays last and
            // the inserted items keep their call order.
            DesignerActionItemCollection col = base.GetSortedActionItems();

            col.Insert(1, new DesignerActionPropertyItem("Schedule", "Schedule", "Data"));
            col.Insert(2, new DesignerActionPropertyItem("CalendarDimensions", DesignStrings.Misc.CalendarDimensions, "Data"));
            col.Insert(3, new DesignerActionPropertyItem("ShowWeekNumbers", DesignStrings.Misc.ShowWeekNumbers, "Data"));

            col.Insert(4, new DesignerActionPropertyItem("Theme", DesignStrings.Misc.VisualStyle, "Appearance"));
            // The image, header format and font items are shown only for the System visual style.
            if (Calendar.VisualStyle == C1.Win.MisaVia.VisualStyle.System)
            {
                col.Insert(5, new DesignerActionPropertyItem("PrevMonth", DesignStrings.Misc.PreviousMonth, "Appearance"));
                col.Insert(6, new DesignerActionPropertyItem("NextMonth", DesignStrings.Misc.NextMonth, "Appearance"));
                col.Insert(col.Count - 1, new DesignerActionPropertyItem("DayHeader", DesignStrings.Misc.DayHeaderFormat, "Appearance"));
                col.Insert(col.Count - 1, new DesignerActionPropertyItem("MonthHeader", DesignStrings.Misc.MonthHeaderFormat, "Appearance"));
                col.Insert(col.Count - 1, new DesignerActionPropertyItem("BaseFont", DesignStrings.Misc.BaseFont, "Appearance"));
            }

            // The date items are shown only with a schedule, since their getters read
            // Calendar.Schedule.CalendarInfo.
            if (Calendar.Schedule != null)
            {
                col.Insert(col.Count - 1, new DesignerActionPropertyItem("FirstDate", DesignStrings.Misc.FirstDate, "Appearance1"));
                col.Insert(col.Count - 1, new DesignerActionPropertyItem("WeekStart", DesignStrings.Misc.WeekStart, "Appearance1"));
            }

            // The final true also offers Restore Defaults as a designer verb.
            col.Insert(col.Count - 1, new DesignerActionMethodItem(this, "RestoreDefaults",
                DesignStrings.DesignActions.ResetAppearance, "Appearance2", true));

            return col;
        }
	}
}
