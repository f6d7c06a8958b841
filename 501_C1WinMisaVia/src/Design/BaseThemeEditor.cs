using System;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Diagnostics;
using SmartAssembly.Attributes;

namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// Drop-down theme picker shared by MisaVia, C1Calendar and their action lists, with
    /// "Customize" as its last entry.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class BaseThemeEditor : UITypeEditor
    {
        /// <summary>
        /// The field is static, so every editor instance shares the service from the latest
        /// EditValue call, and the selection handler uses it to close the drop-down.
        /// </summary>
        static IWindowsFormsEditorService _edSvc;
        ListBox _ctl;

        internal BaseThemeEditor() 
        {
            _ctl = new ListBox();
            _ctl.BorderStyle = BorderStyle.None;
            _ctl.Dock = DockStyle.Fill;
            _ctl.Size = new System.Drawing.Size(120, 140);
        }

        #region UITypeEditor members
        public override bool IsDropDownResizable 
        {
            get { return true; }
        }

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a full context, EditValue could not get the component type, so the base
            // style is used and no drop-down is offered.
            if (context == null || context.Instance == null || context.PropertyDescriptor == null)
            {
                return base.GetEditStyle(context);
            }
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_edSvc != null)
            {
                // ComponentType tells whether the property lives on the control or on its action
                // list; context.Instance then supplies the object itself.
                Type t = context.PropertyDescriptor.ComponentType;

                if (t == typeof(MisaVia) || t == typeof(MisaViaActionList))
                {
                    MisaVia schedule;

                    if (context.Instance is MisaViaActionList)
                    {
                        schedule = ((MisaViaActionList)(context.Instance)).Scheduler;
                    }
                    else if (context.Instance is MisaVia)
                    {
                        schedule = (MisaVia)(context.Instance);
                    }
                    else
                    {
                        return null;
                    }

                    _ctl.Items.Clear();

                    FillScheduleThemes(schedule);

                    // The handler is attached only while the list is shown, so each click closes
                    // the drop-down once, and refilling the list does not close it.
                    _ctl.SelectedIndexChanged += _ctl_SelectedIndexChanged;

                    _edSvc.DropDownControl(_ctl);

                    _ctl.SelectedIndexChanged -= _ctl_SelectedIndexChanged; 

                    if (_ctl.SelectedItem != null)
                    {
                        // The last item is always "Customize", because the fill method appends it
                        // after every theme name.
                        if (_ctl.SelectedIndex == _ctl.Items.Count - 1)
                        {
                            IComponentChangeService svc = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                            if (svc == null)
                            {
                                return schedule.Theme;
                            }
                            try
                            {
                                // Announcing the change before VisualStyle is switched lets the
                                // designer record it; if the change is refused, the current theme
                                // is returned unchanged.
                                svc.OnComponentChanging(schedule, null);
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine("DEBUG: " + ex);
                                return schedule.Theme;
                            }

                            if(schedule.VisualStyle != C1.Win.MisaVia.VisualStyle.Custom)
                            {
                                schedule.VisualStyle = C1.Win.MisaVia.VisualStyle.Custom;
                            }

#if SCHEDULE_THEME_FORM // left out: ScheduleThemeForm's designer half (its InitializeComponent) stands in no part
                            Forms.ScheduleThemeForm frm = new Forms.ScheduleThemeForm(schedule);
                            frm.InitCaption();
                            frm.StartPosition = FormStartPosition.WindowsDefaultLocation;
                            // The custom-theme form edits the schedule directly, so the existing
                            // Theme object is returned after it closes.
                            frm.ShowDialog();
#endif
                            svc.OnComponentChanged(schedule, null, null, null);
                        }
                        else
                        {
                            UI.ScheduleTheme theme = UI.ScheduleTheme.GetTheme(_ctl.SelectedItem.ToString());
                            // A new theme is built from the XML definition so the schedule gets
                            // its own instance, not the shared registered theme.
                            return new C1.Win.MisaVia.UI.ScheduleTheme(theme.XmlDefinition);
                        }
                    }

                    return schedule.Theme;
                }
                else if (t == typeof(C1Calendar) || t == typeof(C1CalendarActionList))
                {
                    C1Calendar calendar;

                    if (context.Instance is C1CalendarActionList)
                    {
                        calendar = ((C1CalendarActionList)(context.Instance)).Calendar;
                    }
                    else if (context.Instance is C1Calendar)
                    {
                        calendar = (C1Calendar)(context.Instance);
                    }
                    else
                    {
                        return null;
                    }

                    _ctl.Items.Clear();

                    FillCalendarThemes(calendar);

                    _ctl.SelectedIndexChanged += _ctl_SelectedIndexChanged;

                    _edSvc.DropDownControl(_ctl);

                    _ctl.SelectedIndexChanged -= _ctl_SelectedIndexChanged;

                    if (_ctl.SelectedItem != null)
                    {
                        // Same rule as for the schedule: the last item is "Customize".
                        if (_ctl.SelectedIndex == _ctl.Items.Count - 1)
                        {
                            IComponentChangeService svc = provider.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                            if (svc == null)
                            {
                                return calendar.Theme;
                            }
                            try
                            {
                                svc.OnComponentChanging(calendar, null);
                            }
                            catch (Exception ex)
                            {
                                Debug.WriteLine("DEBUG: " + ex);
                                return calendar.Theme;
                            }

                            if (calendar.VisualStyle != C1.Win.MisaVia.VisualStyle.Custom)
                            {
                                calendar.VisualStyle = C1.Win.MisaVia.VisualStyle.Custom;
                            }

                            Forms.CalendarThemeForm frm = new Forms.CalendarThemeForm(calendar);
                            frm.InitCaption();
                            frm.StartPosition = FormStartPosition.WindowsDefaultLocation;
                            frm.ShowDialog();
                            svc.OnComponentChanged(calendar, null, null, null);
                        }
                        else
                        {
                            UI.CalendarTheme theme = UI.CalendarTheme.GetTheme(_ctl.SelectedItem.ToString());
                            // A copy is made from the XML so the calendar does not share the
                            // registered theme instance.
                            return new C1.Win.MisaVia.UI.CalendarTheme(theme.XmlDefinition);
                        }
                    }

                    return calendar.Theme;
                }
            }

            return null;
        }
        #endregion
        
        /// <summary>
        /// Lists the built-in styles except Custom first, then registered custom themes, and
        /// finally the localized "Customize" entry.
        /// </summary>
        void FillScheduleThemes(MisaVia schedule)
        {
            _ctl.Items.Clear();

            foreach (var value in Enum.GetValues(typeof(C1.Win.MisaVia.VisualStyle)))
            {
                if ((C1.Win.MisaVia.VisualStyle)value != C1.Win.MisaVia.VisualStyle.Custom)
                {
                    C1.Win.MisaVia.UI.ScheduleTheme theme = C1.Win.MisaVia.UI.ScheduleTheme.GetTheme((C1.Win.MisaVia.VisualStyle)value);
                    _ctl.Items.Add(theme.Name);
                }
            }

            foreach (C1.Win.MisaVia.UI.ScheduleTheme theme in C1.Win.MisaVia.UI.ScheduleTheme.Themes.ToList())
            {
                if (theme.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
                {
                    _ctl.Items.Add(theme.Name);
                }
            }

            // FindStringExact returns -1 when the current theme name is not listed.
            if (_ctl.FindStringExact(schedule.Theme.Name) == -1)
            {
                _ctl.SelectedItem = _ctl.FindStringExact("System");
            }

            _ctl.Items.Add(C1.Win.MisaVia.Localization.DesignStrings.Misc.Customize);
        }

        /// <summary>
        /// Same layout as FillScheduleThemes, but built from CalendarTheme.
        /// </summary>
        void FillCalendarThemes(C1Calendar calendar)
        {
            _ctl.Items.Clear();

            foreach (var value in Enum.GetValues(typeof(C1.Win.MisaVia.VisualStyle)))
            {
                if ((C1.Win.MisaVia.VisualStyle)value != C1.Win.MisaVia.VisualStyle.Custom)
                {
                    C1.Win.MisaVia.UI.CalendarTheme theme = C1.Win.MisaVia.UI.CalendarTheme.GetTheme((C1.Win.MisaVia.VisualStyle)value);
                    _ctl.Items.Add(theme.Name);
                }
            }

            foreach (C1.Win.MisaVia.UI.CalendarTheme theme in C1.Win.MisaVia.UI.CalendarTheme.Themes.ToList())
            {
                if (theme.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
                {
                    _ctl.Items.Add(theme.Name);
                }
            }
            if (_ctl.FindStringExact(calendar.Theme.Name) == -1)
            {
                _ctl.SelectedItem = _ctl.FindStringExact("System");
            }
            _ctl.Items.Add(C1.Win.MisaVia.Localization.DesignStrings.Misc.Customize);
        }

        void _ctl_SelectedIndexChanged(object sender, EventArgs e)
        {
            _edSvc.CloseDropDown();
        }
    }
}
