/*
 * Design-time smart-tag action list for a C1Calendar. Its properties read from the calendar, its
 * Theme and its CalendarInfo, and write back through the base SetProperty, which reports each
 * change to the designer. After a successful write, setters call dirtyTheme to flag the theme and
 * repaint, or refresh the action panel when the set of shown items may change.
 * GetSortedActionItems builds that panel from the base items. It adds detailed appearance entries
 * only for the Custom visual style, and date entries only when a Schedule is attached.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.MisaVia.Design
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class C1CalendarActionList : MisaViaBaseActionList
    {
        public C1CalendarActionList(C1CalendarDesigner designer, C1Calendar calendar)
            : base(designer, calendar)
        {
        }

        #region ** miscelaneous routines
        // cast to appropriate type
        internal C1Calendar Calendar
        {
            // _control is the calendar that the designer passes to the constructor, so this cast
            // holds for every instance.
            get { return (C1Calendar)_control; }
        }

        // dirty theme so that changes are visible
        internal void dirtyTheme()
        {
            // Reports a change of the theme's XmlDefinition member through the designer so theme
            // edits count as modifications, then repaints the calendar so they show at once.
            PropertyDescriptor pp = TypeDescriptor.GetProperties(Calendar.Theme)["XmlDefinition"];
            _bd.OnComponentChanged(Calendar.Theme, pp);
            Calendar.Refresh();
        }
        #endregion

        public MisaVia Schedule
        {
            get { return Calendar.Schedule; }
            set
            {
                // The panel is refreshed after a new Schedule is stored because the FirstDate and
                // WeekStart items are listed only when Schedule is not null.
                if (Calendar.Schedule != value && SetProperty("Schedule", value))
                {
                    _bd.DesignerActionUIService.Refresh(Calendar);
                }
            }
        }

        [Editor(typeof(BaseThemeEditor), typeof(UITypeEditor))]
        public UI.CalendarTheme Theme
        {
            get { return Calendar.Theme; }
            set
            {
                // The refresh below sits outside this check, so the panel is rebuilt even when the
                // value is unchanged or the designer refused the change.
                if (Calendar.Theme != value &&
                    SetProperty(Calendar, "Theme", value))
                {
                    this.dirtyTheme();
                }
                // update action glyphs
                _bd.DesignerActionUIService.Refresh(Calendar);
            }
        }

        [TypeConverter(typeof(ImageConverter))]
        public Image PrevMonth
        {
            get
            {
                return Calendar.Theme.ImagePrevious;
            }
            set
            {
                // The image belongs to the theme rather than the calendar, so SetProperty reports
                // the change with no member descriptor. dirtyTheme then marks the theme itself as
                // changed.
                if (Calendar.Theme.ImagePrevious != value
                    && SetProperty(Calendar.Theme, "ImagePrevious", value))
                {
                    this.dirtyTheme();
                }
            }
        }

        [TypeConverter(typeof(ImageConverter))]
        public Image NextMonth
        {
            get { return this.Calendar.Theme.ImageNext; }
            set
            {
                if (Calendar.Theme.ImageNext != value
                    && SetProperty(this.Calendar.Theme, "ImageNext", value))
                {
                    this.dirtyTheme();
                }
            }
        }

        public DateTime FirstDate
        {
            // The getter reads through Schedule, which is why GetSortedActionItems lists this item
            // only when Schedule is set.
            get { return Calendar.Schedule.CalendarInfo.FirstDate; }
            set
            {
                // Accepts dates from 1970-01-01 up to but not including DateTime.MaxValue, so
                // 1969-12-31 is rejected. A rejected date is not stored, and refreshing the panel
                // makes the editor show the stored date again.
                if (value >= new DateTime(1970, 1, 1) && value < DateTime.MaxValue)
                    SetProperty(Calendar.CalendarInfo, "FirstDate", value);
                else
                    // update action glyphs
                    _bd.DesignerActionUIService.Refresh(Calendar);
            }
        }

        [TypeConverter(typeof(C1.MisaVia.DayOfWeekConverter))]
        public DayOfWeek WeekStart
        {
            get { return Calendar.Schedule.CalendarInfo.WeekStart; }
            set
            {
                // Repaints only when the value differs and the designer allowed the change.
                if (Calendar.Schedule.CalendarInfo.WeekStart != value
                    && SetProperty(Calendar.CalendarInfo, "WeekStart", value))
                    Calendar.Refresh();
            }
        }

        [TypeConverter(typeof(DayHeaderTextConverter))]
        public string DayHeader
        {
            get { return Calendar.Theme.DayHeader.Format; }
            set
            {
                try
                {
                    // Checks the format pattern by formatting the current local time with the
                    // calendar's culture. A FormatException shows an error naming the component
                    // and DayHeader.Format, then returns without storing anything.
                    DateTime dt = DateTime.UtcNow;
                    dt = dt.ToLocalTime();
                    dt.ToString(value, C1.MisaVia.CalendarInfo.Culture);
                }
                catch (FormatException)
                {
                    BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "DayHeader.Format", "");
                    return;
                }
                // There is no equality check here, so setting the same format again still goes
                // through change notification and dirtyTheme.
                if (SetProperty(Calendar.Theme.DayHeader, "Format", value))
                    this.dirtyTheme();
            }
        }

        [TypeConverter(typeof(MonthHeaderTextConverter))]
        public string MonthHeader
        {
            get { return Calendar.Theme.Header.Format; }
            set
            {
                try
                {
                    // Validates the pattern the same way as DayHeader, and a pattern that cannot
                    // be used is reported under MonthHeader.Format and not stored.
                    DateTime dt = DateTime.UtcNow;
                    dt = dt.ToLocalTime();
                    dt.ToString(value, C1.MisaVia.CalendarInfo.Culture);
                }
                catch (FormatException)
                {
                    BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "MonthHeader.Format", "");
                    return;
                }
                if (SetProperty(Calendar.Theme.Header, "Format", value))
                    this.dirtyTheme();
            }
        }

        public new Font BaseFont
        {
            // Reads Theme.Common.Font, while the setter writes the theme's BaseFont property. The
            // comparison in the setter is also made against Common.Font.
            get { return (Font)GetProperty(Calendar.Theme.Common, "Font").GetValue(Calendar.Theme.Common); }
            set
            {
                if (Calendar.Theme.Common.Font != value && SetProperty(Calendar.Theme, "BaseFont", value))
                {
                    dirtyTheme();
                    // The panel is refreshed after dirtyTheme repaints, so the font item shows the
                    // new value.
                    _bd.DesignerActionUIService.Refresh(Calendar);
                }
            }
        }

        public bool ShowWeekNumbers
        {
            get { return Calendar.ShowWeekNumbers; }
            // Writes with no equality check, so every set is reported to the designer.
            set { SetProperty("ShowWeekNumbers", value); }
        }

        [TypeConverter(typeof(DimensionsConverter))]
        public string CalendarDimensions
        {
            get { return Calendar.CalendarDimensions.ToString(); }
            set
            {
                // TryParse overwrites i, so the starting value only serves as the out target. For
                // example "3" stores 3. "0" or "13" fails the 1..12 range and shows an error
                // naming CalendarDimensions, and "abc" shows an error naming the int type.
                int i = Calendar.CalendarDimensions;
                if (Int32.TryParse(value, out i))
                {
                    if (i >= 1 && i <= 12) // 12 months in a calendar - that's all we show
                        SetProperty("CalendarDimensions", Int32.Parse(value));
                    else
                        Design.BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, "CalendarDimensions", Localization.Strings.DesignStrings.InvalidCalendarDimensions);
                }
                else
                    Design.BaseDesigner.ShowErrorMessage(null, Component.Site.Name, value, typeof(int), Localization.Strings.DesignStrings.InvalidCalendarDimensions);
            }
        }

        /// <summary>
        /// Restores the default appearance properties for this component.
        /// </summary>
        public void RestoreDefaults()
        {
            // dirty a designer marker
            if (_bd.OnComponentChanging(Calendar))
            {
                // reset themes
                UI.CalendarTheme.Themes.Clear();

                // apply style
                Calendar.ResetVisualStyle();
                // Reports VisualStyle as the changed member with no old or new value. This follows
                // the reset, which clears the shared CalendarTheme.Themes collection and resets
                // the visual style, and happens only if the designer allowed the change.
                PropertyDescriptor member = TypeDescriptor.GetProperties(Calendar)["VisualStyle"];
                _bd.ComponentChangeService.OnComponentChanged(Calendar, member, null, null);

                // refresh UI
                _bd.DesignerActionUIService.Refresh(Calendar);
            }
        }

        /// <summary>
        /// The base list must hold at least one item for Insert(1, …) to work. For example, base
        /// items [A, Z] become A, Schedule, CalendarDimensions, ShowWeekNumbers, Theme, Z. Every
        /// later insert at Count - 1 lands just before Z, so the base's last item stays last.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = base.GetSortedActionItems();

            items.Insert(1, new DesignerActionPropertyItem("Schedule", "Schedule", "Data"));
            items.Insert(2, new DesignerActionPropertyItem("CalendarDimensions", Localization.Strings.DesignStrings.CalendarDimensions, "Data"));
            items.Insert(3, new DesignerActionPropertyItem("ShowWeekNumbers", Localization.Strings.DesignStrings.ShowWeekNumbers, "Data"));
            items.Insert(4, new DesignerActionPropertyItem("Theme", Localization.Strings.DesignStrings.VisualStyle, "Appearance"));
            // The image, header-format and font entries are offered only for the Custom visual
            // style. PrevMonth and NextMonth go to fixed positions 5 and 6, right after Theme.
            if (Calendar.VisualStyle == UI.VisualStyle.Custom)
            {
                items.Insert(5, new DesignerActionPropertyItem("PrevMonth", Localization.Strings.DesignStrings.PreviousMonth, "Appearance"));
                items.Insert(6, new DesignerActionPropertyItem("NextMonth", Localization.Strings.DesignStrings.NextMonth, "Appearance"));
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("DayHeader", Localization.Strings.DesignStrings.DayHeaderFormat, "Appearance"));
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("MonthHeader", Localization.Strings.DesignStrings.MonthHeaderFormat, "Appearance"));
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("BaseFont", Localization.Strings.DesignStrings.BaseFont, "Appearance"));
            }
            // This matches the FirstDate and WeekStart getters, which go through Schedule.
            if (Calendar.Schedule != null)
            {
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("FirstDate", Localization.Strings.DesignStrings.FirstDate, "Appearance1"));
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekStart", Localization.Strings.DesignStrings.WeekStart, "Appearance1"));
            }
            // The final true also exposes RestoreDefaults as a designer verb, and it is inserted
            // before the base's last item.
            items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "RestoreDefaults", Localization.Strings.DesignActions.ResetAppearance, "Appearance2", true));

            return items;
        }
    }
}
