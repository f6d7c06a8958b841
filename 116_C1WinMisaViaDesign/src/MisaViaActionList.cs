/*
 * Supplies the design-time smart-tag panel for the MisaVia scheduler. Its public properties
 * forward to the scheduler, its data storages, its calendar info and its theme, and
 * GetSortedActionItems names those members by string to build the ordered list of panel entries.
 * Setters apply changes through SetProperty. Where a change alters which entries should appear,
 * the setter refreshes the panel, so the list is rebuilt and re-reads BoundMode, VisualStyle and
 * ShowTitle. Theme-related setters also call dirtyTheme, and each mapping method opens a modal
 * storage editor only after _bd.OnComponentChanging returns true.
 */
using C1.Win.MisaVia.UI;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;

using C1.Design;
using C1.Win.MisaVia;
using C1.Win.MisaVia.Design.Forms;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design
{
    /// <summary>
    /// Action list for the scheduler's smart tag. Panel entries bind to this class's public members
    /// by the name strings given in GetSortedActionItems, so those members must stay public and
    /// keep exactly those names.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class MisaViaActionList : MisaViaBaseActionList
	{
		#region Constructor

		/// <summary>
		/// Both arguments go to the base, which keeps the scheduler as _control; the Scheduler
		/// property casts it back.
		/// </summary>
		public MisaViaActionList(MisaViaDesigner designer, MisaVia scheduler)
            : base(designer, scheduler)
		{
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Reports the theme as changed by passing its XmlDefinition property descriptor to
		/// _bd.OnComponentChanged, then redraws the scheduler. The Theme, Title and BaseFont
		/// setters call it only after their own SetProperty call returned true.
		/// </summary>
		internal void dirtyTheme()
		{
			// The descriptor is looked up by name; a PropertyDescriptorCollection indexer yields
			// null for an unknown name, and that null would then be passed on.
			PropertyDescriptor property = TypeDescriptor.GetProperties((object)Scheduler.Theme)["XmlDefinition"];
			_bd.OnComponentChanged(Scheduler.Theme, property);
			// Control.Refresh invalidates and repaints at once, so the design surface shows the
			// theme change immediately.
			Scheduler.Refresh();	
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// The base class holds the control as _control. It is always the MisaVia passed to the
		/// constructor, so the cast holds.
		/// </summary>
		internal MisaVia Scheduler
        {
			get
			{
                return (MisaVia)_control;
            }
        }

		#endregion
		//------------------------------------------------------------------------
		#region DesignerActions

		[AttributeProvider(typeof(IListSource))]
		public object AppointmentDataSource
		{
			// The getter reads straight from the storage, so the panel shows whatever the storage
			// currently holds.
			get { return Scheduler.DataStorage.AppointmentStorage.DataSource; }
			// The panel is refreshed only when SetProperty returns true; refreshing makes
			// GetSortedActionItems run again, and it re-reads BoundMode to decide whether this
			// storage's mappings entry appears.
			set
			{
				if (SetProperty(Scheduler.DataStorage.AppointmentStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		/// <summary>
		/// AttributeProvider makes the designer treat this object-typed property as if it carried
		/// IListSource's attributes, which gives it the usual data-source picker; every storage
		/// below follows the same pattern.
		/// </summary>
		[AttributeProvider(typeof(IListSource))]
		public object CategoryDataSource
		{
			get { return Scheduler.DataStorage.CategoryStorage.DataSource; }
			set
			{
				if (SetProperty(Scheduler.DataStorage.CategoryStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
        public object OwnerDataSource
		{
			get { return Scheduler.DataStorage.OwnerStorage.DataSource; }
			set
			{
				// Owner storage; the SetOwnerMappings method below edits it with the contact
				// mapping control.
				if (SetProperty(Scheduler.DataStorage.OwnerStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object ContactDataSource
		{
			get { return Scheduler.DataStorage.ContactStorage.DataSource; }
			set
			{
				// Contact storage; the panel lists it before Owner although it is declared after
				// Owner here.
				if (SetProperty(Scheduler.DataStorage.ContactStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object LabelDataSource
		{
			get { return Scheduler.DataStorage.LabelStorage.DataSource; }
			set
			{
				if (SetProperty(Scheduler.DataStorage.LabelStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

        [AttributeProvider(typeof(IListSource))]
        public object ResourceDataSource
        {
            get { return Scheduler.DataStorage.ResourceStorage.DataSource; }
            set
            {
                if (SetProperty(Scheduler.DataStorage.ResourceStorage, "DataSource", value))
                    _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

		[AttributeProvider(typeof(IListSource))]
		public object StatusDataSource
		{
			get { return Scheduler.DataStorage.StatusStorage.DataSource; }
			set
			{
				if (SetProperty(Scheduler.DataStorage.StatusStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

        /// <summary>
        /// The panel opens BaseThemeEditor to pick the theme instead of the type's default editor.
        /// </summary>
        [Editor(typeof(BaseThemeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ScheduleTheme Theme
		{
			get { return Scheduler.Theme; }
			set
			{
				// The inequality test runs first, so picking the current theme again skips both
				// SetProperty and dirtyTheme.
				if ((Scheduler.Theme != value) && SetProperty(Scheduler, "Theme", value))
					dirtyTheme();
				// Unlike the other setters, this refresh runs even when nothing changed, so the
				// entries are rebuilt after every theme pick.
				_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		public bool ShowTitle
		{
            get { return Scheduler.ShowTitle; }
			set
			{
				// The refresh matters here because GetSortedActionItems shows the Title entry only
				// while ShowTitle is true and the visual style is Custom.
				if ((Scheduler.ShowTitle != value) && SetProperty("ShowTitle", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
        }

		public bool ShowAllDayArea
		{
            get { return Scheduler.ShowAllDayArea; }
			set
			{
				// Refreshed on change, although no panel entry is conditional on ShowAllDayArea.
				if ((Scheduler.ShowAllDayArea != value) && SetProperty("ShowAllDayArea", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
        }

		public bool ShowReminderForm
		{
            get { return Scheduler.ShowReminderForm; }
			// Uses the SetProperty overload without a target object. No entry depends on this
			// value, so no refresh follows; ShowContextMenu and ShowAppointmentToolTip work the
			// same way.
			set { SetProperty("ShowReminderForm", value); }
        }

		public bool ShowContextMenu
		{
            get { return Scheduler.ShowContextMenu; }
			set { SetProperty("ShowContextMenu", value); }
        }

		public bool ShowAppointmentToolTip
		{
            get { return Scheduler.ShowAppointmentToolTip; }
			set { SetProperty("ShowAppointmentToolTip", value); }
		}

		public string Title
		{
			// The title text is stored on the scheduler's theme, not on the scheduler itself.
			get { return Scheduler.Theme.TitleText; }
			set
			{
				// Unchanged text skips the write. Changed text is written to the theme, reported
				// through dirtyTheme, and the panel is rebuilt.
				if ((Scheduler.Theme.TitleText != value) && SetProperty(Scheduler.Theme, "TitleText", value))
				{
					dirtyTheme();				 
					_bd.DesignerActionUIService.Refresh(Scheduler);
				}
			}
		}

        /// <summary>
        /// The panel edits this value with FlagsUITypeEditor instead of the type's default editor.
        /// </summary>
        [Editor(typeof(FlagsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public EditOptions EditOptions
		{
            get { return Scheduler.EditOptions; }
			set { SetProperty("EditOptions", value); }
        }

		
		/// <summary>
		/// ViewType, WeekViewStyle and TimeLineStyle write to the scheduler without a refresh,
		/// since no conditional entry reads them.
		/// </summary>
		public ScheduleViewEnum ViewType
		{
            get { return Scheduler.ViewType; }
			set { SetProperty("ViewType", value); }
        }

		public WeekViewStyleEnum WeekViewStyle
		{
            get { return Scheduler.WeekViewStyle; }
			set { SetProperty("WeekViewStyle", value); }
        }

		public TimeLineStyleEnum TimeLineStyle
		{
            get { return Scheduler.TimeLineStyle; }
			set { SetProperty("TimeLineStyle", value); }
		}

		public bool ShowWorkTimeOnly
		{
            get { return Scheduler.ShowWorkTimeOnly; }
			set { SetProperty("ShowWorkTimeOnly", value); }
        }

		public DateTime FirstDate
		{
            get { return Scheduler.CalendarInfo.FirstDate; }
			set
            {
				// Calendar settings live on Scheduler.CalendarInfo, so that object is passed as
				// SetProperty's target; no refresh follows.
				SetProperty(Scheduler.CalendarInfo, "FirstDate", value);
            }            
        }

		/// <summary>
		/// TimeScaleEnumConverter governs how TimeInterval values are shown and parsed in the
		/// panel.
		/// </summary>
		[TypeConverter(typeof(C1.MisaVia.TimeScaleEnumConverter))]
		public C1.MisaVia.TimeScaleEnum TimeInterval
		{
			get { return Scheduler.CalendarInfo.TimeInterval; }
			set
			{
				SetProperty(Scheduler.CalendarInfo, "TimeInterval", value);
			}
		}

		/// <summary>
		/// DayOfWeekConverter likewise governs how WeekStart's day values are shown and parsed.
		/// </summary>
		[TypeConverter(typeof(C1.MisaVia.DayOfWeekConverter))]
		public DayOfWeek WeekStart
		{
			get { return Scheduler.CalendarInfo.WeekStart; }
			set
			{
				SetProperty(Scheduler.CalendarInfo, "WeekStart", value);			
			}
		}

		/// <summary>
		/// Sets/gets Font for all schedule elements.
		/// </summary>
		public Font BaseFont
		{
			// Reads the font through the property descriptor that GetProperty returns for
			// Theme.Common, applying GetValue to that same object.
			get { return (Font)GetProperty(Scheduler.Theme.Common, "Font").GetValue(Scheduler.Theme.Common); }
			set
			{
				// The comparison is made against Theme.Common.Font, but the new value is written
				// to the theme's BaseFont property; the entry is offered only while VisualStyle is
				// Custom.
				if ((Scheduler.Theme.Common.Font != value) && SetProperty(Scheduler.Theme, "BaseFont", value))
				{
					dirtyTheme();
					_bd.DesignerActionUIService.Refresh(Scheduler);
				}
			}
		}

        /// <summary>
        /// Clears the ScheduleTheme.Themes collection, resets the scheduler's visual style, then
        /// reports a change to VisualStyle. Nothing happens if _bd.OnComponentChanging returns
        /// false.
        /// </summary>
        public void RestoreDefaults()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                // Themes is reached through the ScheduleTheme type, not through this scheduler's
                // theme instance.
                ScheduleTheme.Themes.Clear();
                this.Scheduler.ResetVisualStyle();
                PropertyDescriptor vsProp = TypeDescriptor.GetProperties(this.Scheduler)["VisualStyle"];
                // Old and new values are passed as null; only the component and the VisualStyle
                // descriptor describe the change.
                _bd.ComponentChangeService.OnComponentChanged(this.Scheduler, vsProp, null, null);
                // Refreshing lets the BaseFont and Title entries, which require the Custom visual
                // style, appear or disappear.
                _bd.DesignerActionUIService.Refresh(this.Scheduler);
            }
            
        }

        /// <summary>
        /// Opens a modal editor for the appointment storage's field mappings. The mapping control
        /// sits at the form's origin and is given the storage, the scheduler and _bd as Provider.
        /// The form title is the StorageProperties format with the storage name filled in. The
        /// other Set...Mappings methods repeat these steps with their own storage and control.
        /// </summary>
        public void SetAppointmentMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                AppointmentMappingControl ctl = new AppointmentMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.AppointmentStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Name = form.Text = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Appointment");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                // ShowDialog blocks until the form closes; the refresh below runs only afterwards,
                // whatever the dialog result.
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
		}

		public void SetCategoryMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                CategoryMappingControl ctl = new CategoryMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.CategoryStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Name = form.Text = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Category");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

		/// <summary>
		/// The owner storage is edited with ContactMappingControl, the same control that
		/// SetContactMappings uses.
		/// </summary>
		public void SetOwnerMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                ContactMappingControl ctl = new ContactMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.OwnerStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Name = form.Text = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Owner");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
		}

		public void SetContactMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                ContactMappingControl ctl = new ContactMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.ContactStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Name = form.Text = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Contact");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
		}

		public void SetLabelMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                LabelMappingControl ctl = new LabelMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.LabelStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Name = form.Text = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Label");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
		}

        public void SetResourceMappings()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                ResourceMappingControl ctl = new ResourceMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.ResourceStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Name = form.Text = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Resource");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

		public void SetStatusMappings()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                StorageEditorForm form = new StorageEditorForm();
                StatusMappingControl ctl = new StatusMappingControl();
                ctl.Location = new Point(0, 0);
                ctl.Storage = Scheduler.DataStorage.StatusStorage;
                ctl.Schedule = Scheduler;
                ctl.Provider = _bd;
                form.Controls.Add(ctl);
                form.Text = form.Name = String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.StorageProperties, "Status");
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
                form.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
		}

		#endregion

		/// <summary>
		/// Builds the panel entries on top of the base list. The first entry is inserted at index 1
		/// and every later one at Count - 1, just before the base list's last item, so entries keep
		/// the order written here and that base item stays last. For example, with base items [A,
		/// B]: X at 1 gives [A, X, B], then Y at Count - 1 = 2 gives [A, X, Y, B]. Insert(1) needs
		/// at least one base item, and with exactly one, X ends up last.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = base.GetSortedActionItems();

            items.Insert(1, new DesignerActionPropertyItem("AppointmentDataSource",
				String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Appointment"), "Data"));
			// The mapping entry is added only while the storage is in BoundMode; the DataSource
			// setters refresh the panel so that this is checked again.
			if (Scheduler.DataStorage.AppointmentStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetAppointmentMappings",
					String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Appointment"), "Data"));

            items.Insert(items.Count - 1, new DesignerActionPropertyItem("CategoryDataSource",
				String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Category"), "Data"));
			if (Scheduler.DataStorage.CategoryStorage.BoundMode)
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetCategoryMappings",
					String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Category"), "Data"));

            // Contact is inserted before Owner, so the panel order differs from the order in which
            // the properties are declared.
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ContactDataSource",
				String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Contact"), "Data"));
			if (Scheduler.DataStorage.ContactStorage.BoundMode)
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetContactMappings",
					String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Contact"), "Data"));

            items.Insert(items.Count - 1, new DesignerActionPropertyItem("OwnerDataSource",
				String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Owner"), "Data"));
			if (Scheduler.DataStorage.OwnerStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetOwnerMappings",
					String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Owner"), "Data"));

            items.Insert(items.Count - 1, new DesignerActionPropertyItem("LabelDataSource",
				String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Label"), "Data"));
			if (Scheduler.DataStorage.LabelStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetLabelMappings",
					String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Label"), "Data"));

            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ResourceDataSource",
                String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Resource"), "Data"));
			if (Scheduler.DataStorage.ResourceStorage.BoundMode)
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetResourceMappings",
                    String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Resource"), "Data"));

            items.Insert(items.Count - 1, new DesignerActionPropertyItem("StatusDataSource",
                String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.ChooseDataSource, "Status"), "Data"));
			if (Scheduler.DataStorage.StatusStorage.BoundMode)
                items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetStatusMappings",
                    String.Format(C1.Win.MisaVia.Localization.Strings.DesignStrings.SetMappings, "Status"), "Data"));

			// Appearance
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("Theme", C1.Win.MisaVia.Localization.Strings.DesignStrings.VisualStyle, "Appearance"));
			// BaseFont is offered only for the Custom visual style.
			if (Scheduler.VisualStyle == VisualStyle.Custom)
                items.Insert(items.Count - 1, new DesignerActionPropertyItem("BaseFont", C1.Win.MisaVia.Localization.Strings.DesignStrings.BaseFont, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ViewType", C1.Win.MisaVia.Localization.Strings.DesignStrings.DefaultView, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekViewStyle", C1.Win.MisaVia.Localization.Strings.DesignStrings.WeekViewStyle, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("TimeLineStyle", C1.Win.MisaVia.Localization.Strings.DesignStrings.TimeLineStyle, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowWorkTimeOnly", C1.Win.MisaVia.Localization.Strings.DesignStrings.DisplayWorkTimeOnly, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowAllDayArea", C1.Win.MisaVia.Localization.Strings.DesignStrings.DisplayAllDayArea, "Appearance"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowTitle", C1.Win.MisaVia.Localization.Strings.DesignStrings.ShowTitle, "Appearance"));
			// Reads this class's ShowTitle, which returns the scheduler's value; the Title entry
			// needs both ShowTitle and the Custom style.
			if (ShowTitle && (Scheduler.VisualStyle == VisualStyle.Custom))
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("Title", C1.Win.MisaVia.Localization.Strings.DesignStrings.TitleText, "Appearance"));

			// Behavior
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("TimeInterval", C1.Win.MisaVia.Localization.Strings.DesignStrings.TimeInterval, "Behavior"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekStart", C1.Win.MisaVia.Localization.Strings.DesignStrings.WeekStart, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("EditOptions", C1.Win.MisaVia.Localization.Strings.DesignStrings.EditOptions, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowReminderForm", C1.Win.MisaVia.Localization.Strings.DesignStrings.ShowReminderForm, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowContextMenu", C1.Win.MisaVia.Localization.Strings.DesignStrings.ShowContextMenu, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowAppointmentToolTip", C1.Win.MisaVia.Localization.Strings.DesignStrings.ShowAppointmentToolTip, "Behavior"));

            // The final true also makes RestoreDefaults a designer verb, so it appears outside the
            // panel too, such as in the component's context menu. Its category, Appearance1, keeps
            // it out of the Appearance group.
            items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "RestoreDefaults",
                  C1.Win.MisaVia.Localization.Strings.DesignActions.ResetAppearance, "Appearance1", true));

			// The list is rebuilt on each call, so the conditional entries reflect the scheduler's
			// state at the time of the call.
			return items;
		}
	}
}
