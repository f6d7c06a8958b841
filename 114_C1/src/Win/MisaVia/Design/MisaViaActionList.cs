/*
 * Builds the designer smart-tag panel for a MisaVia and routes each edit made there back into the
 * control's object graph. The property wrappers read straight from the scheduler, from one of its
 * DataStorage storages, from its CalendarInfo or from its Theme. They write through the base
 * SetProperty rather than by direct assignment. Writes that touch the theme then call dirtyTheme,
 * and several writes also ask the designer helper to refresh the scheduler. GetSortedActionItems
 * reads live state to decide which items to show: each storage's BoundMode, the VisualStyle and
 * ShowTitle. The Set...Mappings methods each open a modal editor for one storage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing;
using System.Reflection;
using System.Drawing.Design;
using C1.Win.MisaVia;
using C1.Design;
using C1.Win.MisaVia.UI;
using C1.Win.MisaVia.Design.Forms;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// Smart-tag action list for a MisaVia. It exposes data sources, mapping editors, appearance
    /// options and behaviour options, each of which writes through to the scheduler, its
    /// DataStorage, its CalendarInfo or its Theme.
    /// </summary>
    internal class MisaViaActionList : MisaViaBaseActionList
    {
        /// <summary>
        /// Both arguments go straight to the base constructor. This class keeps no fields of its
        /// own and works only through the base's _control and _bd.
        /// </summary>
        public MisaViaActionList(MisaViaDesigner designer, MisaVia scheduler)
            : base(designer, scheduler)
        {
        }

        /// <summary>
        /// Called after a successful write to Theme, Title or BaseFont. It reports a pending change
        /// on the theme's XmlDefinition property through _bd, then repaints the scheduler so the
        /// new look shows at once.
        /// </summary>
        internal void dirtyTheme()
        {
            // The descriptor is looked up by name. If the theme's type has no XmlDefinition
            // property, the indexer yields null and the change is reported with no member.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(Scheduler.Theme)["XmlDefinition"];
            _bd.OnComponentChanging(Scheduler.Theme, prop);
            // This repaints the control itself. The callers still follow with
            // _bd.RefreshOnWrite().Refresh where they need the design surface refreshed as well.
            Scheduler.Refresh();
        }
        #region CalendarDetail's properties
        internal MisaVia Scheduler
        {
            get
            {
                // Every member of this list goes through this cast, so the control handed to the
                // base must be a MisaVia or each access throws InvalidCastException.
                return (MisaVia)_control;
            }
        }

        /// <summary>
        /// Gets or sets the datasource property for Appointments.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object AppointmentDataSource
        {
            get
            {
                // The getter returns whatever object the appointment storage currently holds,
                // which may be null when no source is bound.
                return Scheduler.DataStorage.AppointmentStorage.DataSource;
            }
            set
            {
                // The seven data-source setters share one pattern. SetProperty is given the
                // storage as the target and "DataSource" as the name, and the design-time refresh
                // runs only when it returns true. A write that SetProperty reports as failed
                // leaves the surface untouched.
                if (SetProperty(Scheduler.DataStorage.AppointmentStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the datasource property for Categories.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object CategoryDataSource
        {
            get
            {
                return Scheduler.DataStorage.CategoryStorage.DataSource;
            }
            set
            {
                // The target is the category storage, not the scheduler, so the write lands on
                // DataStorage.CategoryStorage.
                if (SetProperty(Scheduler.DataStorage.CategoryStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the datasource property for Owners.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object OwnerDataSource
        {
            get
            {
                return Scheduler.DataStorage.OwnerStorage.DataSource;
            }
            set
            {
                // Owner and Contact are separate storages even though both use PersonMappingPanel
                // for their mappings.
                if (SetProperty(Scheduler.DataStorage.OwnerStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the datasource property for Contacts.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object ContactDataSource
        {
            get
            {
                return Scheduler.DataStorage.ContactStorage.DataSource;
            }
            set
            {
                if (SetProperty(Scheduler.DataStorage.ContactStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the datasource property for Labels.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object LabelDataSource
        {
            get
            {
                return Scheduler.DataStorage.LabelStorage.DataSource;
            }
            set
            {
                if (SetProperty(Scheduler.DataStorage.LabelStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the datasource property for Resources.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object ResourceDataSource
        {
            get
            {
                return Scheduler.DataStorage.ResourceStorage.DataSource;
            }
            set
            {
                // GetSortedActionItems reads ResourceStorage.BoundMode to decide whether to offer
                // the resource mappings item.
                if (SetProperty(Scheduler.DataStorage.ResourceStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the datasource property for Statuses.
        /// </summary>
        /// <value>Datasource property</value>
        [AttributeProvider(typeof(IListSource))]
        public object StatusDataSource
        {
            get
            {
                return Scheduler.DataStorage.StatusStorage.DataSource;
            }
            set
            {
                if (SetProperty(Scheduler.DataStorage.StatusStorage, "DataSource", value))
                {
                    // refresh design time
                    _bd.RefreshOnWrite().Refresh(Scheduler);
                }
            }
        }
        /// <summary>
        /// Gets or sets the visual theme.
        /// </summary>
        /// <value>Theme property</value>
        [Editor(typeof(BaseThemeEditor), typeof(UITypeEditor))]
        public C1.Win.MisaVia.UI.ScheduleTheme Theme
        {
            get
            {
                return Scheduler.Theme;
            }
            set
            {
                // Only a value that differs from the current theme is written and marks the theme
                // dirty.
                if (Scheduler.Theme != value)
                {
                    // SetProperty here targets the scheduler's own Theme property. dirtyTheme runs
                    // only when SetProperty reports success.
                    if (SetProperty(Scheduler, "Theme", value))
                    {
                        this.dirtyTheme();
                    }
                }
                // This refresh sits outside both checks, so it runs even when the same theme is
                // chosen again or the write fails.
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the title is used within the calendar.
        /// </summary>
        /// <value>ShowTitle property</value>
        public bool ShowTitle
        {
            get
            {
                return Scheduler.ShowTitle;
            }
            set
            {
                // The equality guard skips SetProperty entirely when the flag is unchanged, so no
                // write is attempted for a no-op toggle.
                if (Scheduler.ShowTitle != value)
                {
                    // ShowTitle also gates the Title item in GetSortedActionItems, together with a
                    // Custom visual style.
                    if (SetProperty("ShowTitle", value))
                    {
                        
                        // refresh design time
                        _bd.RefreshOnWrite().Refresh(Scheduler);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the All Day Event Area is revealed the scheduler.
        /// </summary>
        /// <value><c>true</c> if all day area is shown; otherwise <c>false</c>.</value>
        public bool ShowAllDayArea
        {
            get
            {
                return Scheduler.ShowAllDayArea;
            }
            set
            {
                // As with ShowTitle, an unchanged value skips the write. The refresh follows only
                // a successful write.
                if (Scheduler.ShowAllDayArea != value)
                {
                    if (SetProperty("ShowAllDayArea", value))
                    {
                        // refresh design time
                        _bd.RefreshOnWrite().Refresh(Scheduler);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the reminder popup is displayed if an appointment becomes
        /// overdue while running an application.
        /// </summary>
        public bool ShowReminderForm
        {
            get
            {
                return Scheduler.ShowReminderForm;
            }
            set
            {
                // Unlike ShowTitle and ShowAllDayArea, this setter and the other plain behaviour
                // flags have no equality guard and no refresh. They pass the value straight to the
                // two-argument SetProperty overload.
                SetProperty("ShowReminderForm", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the context menu is used within the scheduler.
        /// </summary>
        /// <value><c>true</c> if context menu is shown; otherwise <c>false</c>.</value>
        public bool ShowContextMenu
        {
            get
            {
                return Scheduler.ShowContextMenu;
            }
            set
            {
                SetProperty("ShowContextMenu", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether appointments show a tool tip.
        /// </summary>
        /// <value><c>true</c> if appointment tool tips are shown; otherwise <c>false</c>.</value>
        public bool ShowAppointmentToolTip
        {
            get
            {
                return Scheduler.ShowAppointmentToolTip;
            }
            set
            {
                SetProperty("ShowAppointmentToolTip", value);
            }
        }
        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        /// <value>Title text</value>
        public string Title
        {
            get
            {
                // The title text is stored on the theme, not on the scheduler, so switching themes
                // can change what this getter returns.
                return Scheduler.Theme.TitleText;
            }
            set
            {
                if (Scheduler.Theme.TitleText != value)
                {
                    // The write targets the Theme object. A successful write is then followed by
                    // dirtyTheme and a refresh, because the title text is part of the theme.
                    if (SetProperty(Scheduler.Theme, "TitleText", value))
                    {
                        // refresh design time
                        this.dirtyTheme();
                        _bd.RefreshOnWrite().Refresh(Scheduler);
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the edit options.
        /// </summary>
        /// <value>Edit options</value>
        [Editor(typeof(FlagsUITypeEditor), typeof(UITypeEditor))]
        public EditOptions EditOptions
        {
            get
            {
                return Scheduler.EditOptions;
            }
            set
            {
                // EditOptions uses FlagsUITypeEditor, so the smart tag can combine several flag
                // values into one EditOptions value.
                SetProperty("EditOptions", value);
            }
        }
        /// <summary>
        /// Gets or sets the type of the view.
        /// </summary>
        /// <value>ScheduleViewEnum.</value>
        public ScheduleViewEnum ViewType
        {
            get
            {
                return Scheduler.ViewType;
            }
            set
            {
                // ViewType, WeekViewStyle, TimeLineStyle and ShowWorkTimeOnly are written without
                // a refresh call here.
                SetProperty("ViewType", value);
            }
        }
        /// <summary>
        /// Gets or sets the style of the week view.
        /// </summary>
        /// <value>WeekViewStyleEnum.</value>
        public WeekViewStyleEnum WeekViewStyle
        {
            get
            {
                return Scheduler.WeekViewStyle;
            }
            set
            {
                SetProperty("WeekViewStyle", value);
            }
        }
        /// <summary>
        /// Gets or sets the style of the timeline.
        /// </summary>
        /// <value>TimeLineStyleEnum.</value>
        public TimeLineStyleEnum TimeLineStyle
        {
            get
            {
                return Scheduler.TimeLineStyle;
            }
            set
            {
                SetProperty("TimeLineStyle", value);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to display only work time or everything.
        /// </summary>
        /// <value><c>true</c> if work time only; otherwise <c>false</c>.</value>
        public bool ShowWorkTimeOnly
        {
            get
            {
                return Scheduler.ShowWorkTimeOnly;
            }
            set
            {
                SetProperty("ShowWorkTimeOnly", value);
            }
        }
        /// <summary>
        /// Gets or sets the first date of calendar work information.
        /// </summary>
        /// <value>The first date.</value>
        public DateTime FirstDate
        {
            get
            {
                return Scheduler.CalendarInfo.FirstDate;
            }
            set
            {
                // The calendar settings write to Scheduler.CalendarInfo rather than to the
                // scheduler, and none of them triggers a refresh in this class.
                SetProperty(Scheduler.CalendarInfo, "FirstDate", value);
            }
        }
        /// <summary>
        /// Gets or sets the time interval.
        /// </summary>
        /// <value>The time interval.</value>
        [TypeConverter(typeof(C1.MisaVia.TimeScaleEnumConverter))]
        public C1.MisaVia.TimeScaleEnum TimeInterval
        {
            get
            {
                // The TypeConverter on this property decides how TimeScaleEnum values are shown
                // and parsed in the smart-tag dropdown.
                return Scheduler.CalendarInfo.TimeInterval;
            }
            set
            {
                SetProperty(Scheduler.CalendarInfo, "TimeInterval", value);
            }
        }
        /// <summary>
        /// Gets or sets the week start.
        /// </summary>
        /// <value>The week start.</value>
        [TypeConverter(typeof(C1.MisaVia.DayOfWeekConverter))]
        public DayOfWeek WeekStart
        {
            get
            {
                // DayOfWeekConverter serves the same role for WeekStart as TimeScaleEnumConverter
                // does for TimeInterval.
                return Scheduler.CalendarInfo.WeekStart;
            }
            set
            {
                SetProperty(Scheduler.CalendarInfo, "WeekStart", value);
            }
        }
        /// <summary>
        /// Gets or sets the base font.
        /// </summary>
        /// <value>The base font.</value>
        public System.Drawing.Font BaseFont
        {
            get
            {
                // The getter goes through a descriptor for Theme.Common's "Font" property and
                // casts the result to Font. It reads Common.Font, while the setter below writes
                // the theme's "BaseFont" property.
                return (System.Drawing.Font)GetProperty(Scheduler.Theme.Common, "Font").GetValue(Scheduler.Theme.Common);
            }
            set
            {
                // The guard compares with Common.Font, so assigning the Font that Common.Font
                // already returns skips the write, the dirtyTheme call and the refresh.
                if (Scheduler.Theme.Common.Font != value)
                {
                    // The value is written to the theme's BaseFont rather than to Common.Font.
                    // Reading back through this property therefore reflects whatever the theme
                    // derives into Common.Font.
                    if (SetProperty(Scheduler.Theme, "BaseFont", value))
                    {
                        // refresh design time
                        this.dirtyTheme();
                        _bd.RefreshOnWrite().Refresh(Scheduler);
                    }
                }
            }
        }
        #endregion

        #region Action List members
        public void RestoreDefaults()
        {
            // Nothing runs unless _bd.ChangeComponent returns true for the scheduler. The same
            // gate guards every mapping editor below.
            if (_bd.ChangeComponent(Scheduler))
            {
                // reset...
				C1.Win.MisaVia.UI.ScheduleTheme.Themes.Clear();
                // Themes is reached through the ScheduleTheme type itself, so the clear just
                // before this call empties the collection shared at type level, not only this
                // scheduler's theme. The visual style is reset only after that clear.
                Scheduler.ResetVisualStyle();
                // The change notification names VisualStyle because that is the property
                // ResetVisualStyle affects.
                PropertyDescriptor prop = TypeDescriptor.GetProperties(Scheduler)["VisualStyle"];
                // Null is passed for both the old and the new value. Listeners learn that
                // VisualStyle changed but get neither value.
                _bd.ComponentChangeService().OnComponentChanged(Scheduler, prop, null, null);
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetAppointmentMappings()
        {
            // Each Set...Mappings method follows one recipe: gate on ChangeComponent, build a
            // StorageEditorForm hosting a mapping panel, show it modally, then refresh.
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                // The panel sits at the form's origin. It is given the storage to edit, the
                // scheduler and _bd as its provider, so edits made in the panel go through the
                // same designer helper.
                AppointmentMappingPanel control = new AppointmentMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.AppointmentStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                // The caption and the form name both come from the StorageProperties format string
                // filled with the storage name, here "Appointment".
                form.Name = form.Text = string.Format(Strings.DesignStrings.StorageProperties, "Appointment");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                // ShowDialog blocks until the editor closes. The refresh below then runs whatever
                // the dialog result was.
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetCategoryMappings()
        {
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                CategoryMappingPanel control = new CategoryMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.CategoryStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                form.Name = form.Text = string.Format(Strings.DesignStrings.StorageProperties, "Category");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetOwnerMappings()
        {
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                // The owner editor reuses PersonMappingPanel, the same panel type
                // SetContactMappings uses, bound here to OwnerStorage.
                PersonMappingPanel control = new PersonMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.OwnerStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                form.Name = form.Text = string.Format(Strings.DesignStrings.StorageProperties, "Owner");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetContactMappings()
        {
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                // Same panel type as for owners, but bound to ContactStorage.
                PersonMappingPanel control = new PersonMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.ContactStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                form.Name = form.Text = string.Format(Strings.DesignStrings.StorageProperties, "Contact");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetLabelMappings()
        {
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                LabelMappingPanel control = new LabelMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.LabelStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                form.Name = form.Text = string.Format(Strings.DesignStrings.StorageProperties, "Label");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetResourceMappings()
        {
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                ResourceMappingPanel control = new ResourceMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.ResourceStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                form.Name = form.Text = string.Format(Strings.DesignStrings.StorageProperties, "Resource");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }

        public void SetStatusMappings()
        {
            if (_bd.ChangeComponent(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                StatusMappingPanel control = new StatusMappingPanel();
                control.Location = new Point(0, 0);
                control.Storage = Scheduler.DataStorage.StatusStorage;
                control.Schedule = Scheduler;
                control.Provider = _bd;
                form.Controls.Add(control);
                // The assignment order is reversed from the other editors, but both properties
                // still receive the same formatted string.
                form.Text = form.Name = string.Format(Strings.DesignStrings.StorageProperties, "Status");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                // refresh design time
                _bd.RefreshOnWrite().Refresh(Scheduler);
            }
        }        

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The base list must hold at least one item, because the first insert below uses index
            // 1 and an index beyond Count throws ArgumentOutOfRangeException.
            DesignerActionItemCollection items = base.GetSortedActionItems(); 

            // The appointment data source goes in at index 1, right after the base's first item.
            items.Insert(1, new DesignerActionPropertyItem("AppointmentDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Appointment"), "Data"));
            // A mappings item is offered only for a storage whose BoundMode is true. An unbound
            // storage shows just its data-source picker.
            if (Scheduler.DataStorage.AppointmentStorage.BoundMode)
            {
                // Every later insert uses Count - 1, which places the new item just before the
                // current last item. With base items [A, Z], this gives [A, AppointmentDataSource,
                // Z], and then the next insert gives [A, AppointmentDataSource,
                // CategoryDataSource, Z], so Z stays last.
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetAppointmentMappings", string.Format(Strings.DesignStrings.SetMappings , "Appointment"), "Data"));
            }
            // If the base returned only [A], index 1 equals Count and AppointmentDataSource
            // becomes last. Each later Count - 1 insert then lands before it, so
            // AppointmentDataSource stays at the end.
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("CategoryDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Category"), "Data"));
            if (Scheduler.DataStorage.CategoryStorage.BoundMode)
            {
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetCategoryMappings", string.Format(Strings.DesignStrings.SetMappings, "Category"), "Data"));
            }
            // Contacts are listed before owners here, although the properties above declare owners
            // first. Panel order follows these inserts, not the member order.
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ContactDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Contact"), "Data"));
            if (Scheduler.DataStorage.ContactStorage.BoundMode)
            {
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetContactMappings", string.Format(Strings.DesignStrings.SetMappings, "Contact"), "Data"));
            }
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("OwnerDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Owner"), "Data"));
            if (Scheduler.DataStorage.OwnerStorage.BoundMode)
            {
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetOwnerMappings", string.Format(Strings.DesignStrings.SetMappings, "Owner"), "Data"));
            }
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("LabelDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Label"), "Data"));
            if (Scheduler.DataStorage.LabelStorage.BoundMode)
            {
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetLabelMappings", string.Format(Strings.DesignStrings.SetMappings, "Label"), "Data"));
            }
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ResourceDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Resource"), "Data"));
            if (Scheduler.DataStorage.ResourceStorage.BoundMode)
            {
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetResourceMappings", string.Format(Strings.DesignStrings.SetMappings, "Resource"), "Data"));
            }
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("StatusDataSource", string.Format(Strings.DesignStrings.ChooseDataSource, "Status"), "Data"));
            if (Scheduler.DataStorage.StatusStorage.BoundMode)
            {
                items.Insert(items.Count-1, new DesignerActionMethodItem(this, "SetStatusMappings", string.Format(Strings.DesignStrings.SetMappings, "Status"), "Data")); 
            }


			// The Appearance group starts with the theme picker, labelled with the VisualStyle
			// string.
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("Theme", Strings.DesignStrings.VisualStyle, "Appearance")); 
            // BaseFont is offered only under a Custom visual style.
            if (Scheduler.VisualStyle == VisualStyle.Custom)
            {
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("BaseFont", Strings.DesignStrings.BaseFont, "Appearance"));
            }
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ViewType", Strings.DesignStrings.DefaultView, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekViewStyle", Strings.DesignStrings.WeekViewStyle, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("TimeLineStyle", Strings.DesignStrings.TimeLineStyle, "Appearance"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowWorkTimeOnly", Strings.DesignStrings.DisplayWorkTimeOnly, "Appearance"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowAllDayArea", Strings.DesignStrings.DisplayAllDayArea, "Appearance"));			
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowTitle", Strings.DesignStrings.ShowTitle, "Appearance"));
            // Title appears only when the title is shown and the style is Custom. It reads this
            // list's own ShowTitle, which returns Scheduler.ShowTitle.
            if (ShowTitle && Scheduler.VisualStyle == VisualStyle.Custom)
            {
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("Title", Strings.DesignStrings.TitleText, "Appearance"));
            }

            // The Behavior group covers the CalendarInfo settings and the plain flags. None of
            // these inserts depends on current state.
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("TimeInterval", Strings.DesignStrings.TimeInterval, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekStart", Strings.DesignStrings.WeekStart, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("EditOptions", Strings.DesignStrings.EditOptions, "Behavior"));						            
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowReminderForm", Strings.DesignStrings.ShowReminderForm, "Behavior"));						
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowContextMenu", Strings.DesignStrings.ShowContextMenu, "Behavior"));			
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowAppointmentToolTip", Strings.DesignStrings.ShowAppointmentToolTip, "Behavior"));			


			// RestoreDefaults goes in its own "Appearance1" category, with the last argument set
			// to true so it is also offered as a designer verb. Like the others, it is placed
			// before the base list's final item.
			items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "RestoreDefaults", Strings.DesignActions.ResetAppearance, "Appearance1", true));
			
			// Because the list is rebuilt on each call from BoundMode, VisualStyle and ShowTitle,
			// which items appear depends on the scheduler's state at the time of the call.
			return items;
        }
        #endregion
    }
}
