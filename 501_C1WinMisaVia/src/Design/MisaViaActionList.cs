/*
 * Serves as the design-time smart-tag action list for the MisaVia scheduler. It exposes the
 * scheduler's data sources, theme, view and behavior settings as panel properties, and it builds
 * the list of items the panel shows. Every property setter goes through the base class's
 * SetProperty helpers. Many setters then ask the designer action UI service to refresh the panel,
 * so GetSortedActionItems runs again and its conditional entries match the new state. Theme edits
 * also go through dirtyTheme, and the Set…Mappings methods each open a modal storage editor for
 * one storage.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.MisaVia;
using System.ComponentModel.Design;
using C1.Win.MisaVia.UI;
using C1.MisaVia;
using System.Security.Permissions;

namespace C1.Win.MisaVia.Design
{
	/// <summary>
	/// Wraps the MisaVia control held by the base list and relies on the base's designer (_bd) for
	/// change notification and panel refresh.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MisaViaActionList : MisaViaBaseActionList
	{
        #region ActionList constructor

        public MisaViaActionList(MisaViaDesigner designer, MisaVia scheduler)
			: base(designer, scheduler)
		{ }
		#endregion
		#region helper routines
		/// <summary>
		/// Called after the theme object itself was edited (Theme, Title or BaseFont). It reports
		/// the theme's XmlDefinition property as changed through the base designer and then
		/// repaints the scheduler so the edit shows at once.
		/// </summary>
		internal void dirtyTheme()
		{
			// Looks up the descriptor by name, so it is null if the theme type has no
			// XmlDefinition property.
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(Scheduler.Theme)["XmlDefinition"];
            _bd.OnComponentChanged(Scheduler.Theme, descriptor);
			Scheduler.Refresh();
		}
		#endregion

		#region ControlDesigner actions
		/// <summary>
		/// Casts the base's _control, so this throws if that control is not a MisaVia.
		/// </summary>
		internal MisaVia Scheduler
		{
			get { return (MisaVia)_control; }
		}
		#endregion

		#region properties

		/// <summary>
		/// The seven data-source properties below share one pattern. Each reads and writes
		/// DataSource on its own storage under Scheduler.DataStorage, and the panel refreshes only
		/// when the base's SetProperty reports success.
		/// </summary>
		[AttributeProvider(typeof(IListSource))]
		public object AppointmentDataSource
		{
			get
			{
				return Scheduler.DataStorage.AppointmentStorage.DataSource;
			}
			set
			{
				// Refreshing makes the panel rebuild its items, which lets the matching "set
				// mappings" entry appear or vanish as the storage's BoundMode changes.
				if (base.SetProperty(Scheduler.DataStorage.AppointmentStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object CategoryDataSource
		{
			get
			{
				return Scheduler.DataStorage.CategoryStorage.DataSource;
			}
			set
			{
				if (base.SetProperty(Scheduler.DataStorage.CategoryStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object OwnerDataSource
		{
			get
			{
				return Scheduler.DataStorage.OwnerStorage.DataSource;
			}
			set
			{
				if (base.SetProperty(Scheduler.DataStorage.OwnerStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object ContactDataSource
		{
			get
			{
				return Scheduler.DataStorage.ContactStorage.DataSource;
			}
			set
			{
				if (base.SetProperty(Scheduler.DataStorage.ContactStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object LabelDataSource
		{
			get
			{
				return Scheduler.DataStorage.LabelStorage.DataSource;
			}
			set
			{
				if (base.SetProperty(Scheduler.DataStorage.LabelStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object ResourceDataSource
		{
			get
			{
				return Scheduler.DataStorage.ResourceStorage.DataSource;
			}
			set
			{
				if (base.SetProperty(Scheduler.DataStorage.ResourceStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		[AttributeProvider(typeof(IListSource))]
		public object StatusDataSource
		{
			get
			{
				return Scheduler.DataStorage.StatusStorage.DataSource;
			}
			set
			{
				if (base.SetProperty(Scheduler.DataStorage.StatusStorage, "DataSource", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		/// <summary>
		/// Edited through the theme editor. The panel offers BaseFont and Title only while
		/// VisualStyle is Custom.
		/// </summary>
		[Editor(typeof(BaseThemeEditor), typeof(UITypeEditor))]
        public ScheduleTheme Theme
		{
			get
			{
				return Scheduler.Theme;
			}
			set
			{
				// Only a different theme that SetProperty accepts counts as an edit and marks the
				// theme dirty. The && keeps SetProperty from being called when the value is
				// unchanged.
				if (Scheduler.Theme != value && base.SetProperty(Scheduler, "Theme", value))
					dirtyTheme();

				// Runs on every assignment, even an unchanged one, so the panel is rebuilt each
				// time the editor closes.
				_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		/// <summary>
		/// Toggling this refreshes the panel because the Title entry is listed only while ShowTitle
		/// is true.
		/// </summary>
		public bool ShowTitle
		{
			get
			{
                return Scheduler.ShowTitle;
			}
			set
			{
				if (Scheduler.ShowTitle != value && base.SetProperty("ShowTitle", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

        public bool ShowAllDayArea
		{
			get
			{
                return Scheduler.ShowAllDayArea;
			}
			set
			{
                // The comparison first keeps an unchanged value from reaching SetProperty or
                // refreshing the panel.
                if (Scheduler.ShowAllDayArea != value && base.SetProperty("ShowAllDayArea", value))
					_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		/// <summary>
		/// The next three flags and the view settings below write through SetProperty without a
		/// refresh, because no panel item depends on them.
		/// </summary>
		public bool ShowReminderForm
		{
			get
			{
                return Scheduler.ShowReminderForm;
			}
			set
			{
                base.SetProperty("ShowReminderForm", value);
			}
		}

		public bool ShowContextMenu
		{
			get
			{
                return Scheduler.ShowContextMenu;
			}
			set
			{
                base.SetProperty("ShowContextMenu", value);
			}
		}

		public bool ShowAppointmentToolTip
		{
			get
			{
                return Scheduler.ShowAppointmentToolTip;
			}
			set
			{
                base.SetProperty("ShowAppointmentToolTip", value);
			}
		}

		/// <summary>
		/// Reads and writes the title text on the current theme, not on the control, so setting it
		/// counts as a theme edit.
		/// </summary>
		public string Title
		{
			get
			{
				return Scheduler.Theme.TitleText;
			}
			set
			{
				// Order matters here. SetProperty updates TitleText first, then dirtyTheme reports
				// the theme change, then the panel refreshes.
				if (Scheduler.Theme.TitleText != value && base.SetProperty(Scheduler.Theme, "TitleText", value))
				{
					dirtyTheme();
					_bd.DesignerActionUIService.Refresh(Scheduler);
				}
			}
		}

        /// <summary>
        /// Uses a flags editor, so several EditOptions bits can be combined in one value.
        /// </summary>
        [Editor(typeof(C1.Design.FlagsUITypeEditor), typeof(UITypeEditor))]
		public EditOptions EditOptions
		{
			get
			{
				return Scheduler.EditOptions;
			}
			set
			{
                base.SetProperty("EditOptions", value);
			}
		}

		public ScheduleViewEnum ViewType
		{
			get
			{
				return Scheduler.ViewType;
			}
			set
			{
				base.SetProperty("ViewType", value);
			}
		}

		public WeekViewStyleEnum WeekViewStyle
		{
            get
            {
                return Scheduler.WeekViewStyle;
            }
            set
            {
                base.SetProperty("WeekViewStyle", value);
            }
        }


        public TimeLineStyleEnum TimeLineStyle
        {
			get
			{
				return Scheduler.TimeLineStyle;
			}
			set
			{
				base.SetProperty("TimeLineStyle", value);
			}
        }

        public bool ShowWorkTimeOnly
        {
            get
            {
                return Scheduler.ShowWorkTimeOnly;
            }
            set
            {
                base.SetProperty("ShowWorkTimeOnly", value);
            }
        }


		/// <summary>
		/// This property and TimeInterval and WeekStart target Scheduler.CalendarInfo, not the
		/// control, so the base helper is given the calendar object as the component to change.
		/// </summary>
		public DateTime FirstDate
		{
			get
			{
				return Scheduler.CalendarInfo.FirstDate;
			}
			set
			{
				base.SetProperty(Scheduler.CalendarInfo, "FirstDate", value);
			}
		}

        /// <summary>
        /// The converter controls how the TimeScaleEnum values are listed and parsed in the panel.
        /// </summary>
        [TypeConverter(typeof(TimeScaleEnumConverter))]
        public TimeScaleEnum TimeInterval
        {
            get
            {
                return Scheduler.CalendarInfo.TimeInterval;
            }
            set
            {
                base.SetProperty(Scheduler.CalendarInfo, "TimeInterval", value);
            }
        }

        #region WeekStart
        /// <summary>
        /// The converter controls how DayOfWeek values are shown in the panel.
        /// </summary>
        [TypeConverter(typeof(DayOfWeekConverter))]
		public DayOfWeek WeekStart
		{
			get
			{
                return Scheduler.CalendarInfo.WeekStart;
			}
			set
			{
				base.SetProperty(Scheduler.CalendarInfo, "WeekStart", value);
			}
		}

		#endregion

		/// <summary>
		/// Read through the base's GetProperty descriptor on Theme.Common rather than the Font
		/// property directly, so the value comes through the same descriptor path the designer
		/// uses.
		/// </summary>
		public Font BaseFont
		{
			get
			{
				return (Font)base.GetProperty(Scheduler.Theme.Common, "Font").GetValue(Scheduler.Theme.Common);
			}
			set
			{
				// The change check compares against Theme.Common.Font, but the write goes to the
				// theme's "BaseFont" property. On success the theme is marked dirty and the panel
				// refreshes.
				if (Scheduler.Theme.Common.Font != value && base.SetProperty(Scheduler.Theme, "BaseFont", value))
				{
					dirtyTheme();
					_bd.DesignerActionUIService.Refresh(Scheduler);
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Does nothing unless the designer allows the change to start. It then clears the shared
		/// ScheduleTheme.Themes collection, reached through the type and not through this
		/// scheduler. It resets the visual style, reports VisualStyle as changed with null old and
		/// new values, and refreshes the panel.
		/// </summary>
		public void RestoreDefaults()
		{
			if (_bd.OnComponentChanging(Scheduler))
			{
				ScheduleTheme.Themes.Clear();
                Scheduler.ResetVisualStyle();
				PropertyDescriptor pdes = TypeDescriptor.GetProperties(Scheduler)["VisualStyle"];
				_bd.ComponentChangeService.OnComponentChanged(Scheduler, pdes, null, null);
				_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		/// <summary>
		/// The seven Set…Mappings methods share this sequence. Once the change is allowed, a
		/// mapping control is given one storage, the scheduler and the base designer as provider,
		/// then hosted at the form's origin in a StorageEditorForm. The form is titled from the
		/// localized StorageProperties format with the storage name and shown modally. After it
		/// closes, the panel refreshes.
		/// </summary>
		public void SetAppointmentMappings()
		{
			if (_bd.OnComponentChanging(Scheduler))
			{
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.AppointmentMappingControl csc = new C1.Win.MisaVia.Design.Forms.AppointmentMappingControl();
				csc.Location = new System.Drawing.Point(0, 0);
				csc.Storage = Scheduler.DataStorage.AppointmentStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
				ef.Controls.Add(csc);
				ef.Name = ef.Text = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Appointment");
				ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
				// ShowDialog blocks until the editor closes, so the refresh below sees any
				// mappings changed in the dialog.
				ef.ShowDialog();
				_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		public void SetCategoryMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
			{
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.CategoryMappingControl csc = new C1.Win.MisaVia.Design.Forms.CategoryMappingControl();
				csc.Location = new System.Drawing.Point(0, 0);
				csc.Storage = Scheduler.DataStorage.CategoryStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
				ef.Controls.Add(csc);
				ef.Name = ef.Text = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Category");
				ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
				ef.ShowDialog();
				_bd.DesignerActionUIService.Refresh(Scheduler);
			}
		}

		/// <summary>
		/// The owner storage is edited with the same ContactMappingControl used for contacts.
		/// </summary>
		public void SetOwnerMappings()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.ContactMappingControl csc = new C1.Win.MisaVia.Design.Forms.ContactMappingControl();
                csc.Location = new System.Drawing.Point(0, 0);
                csc.Storage = Scheduler.DataStorage.OwnerStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
                ef.Controls.Add(csc);
                ef.Name = ef.Text = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Owner");
                ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
                ef.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

        public void SetContactMappings()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.ContactMappingControl csc = new C1.Win.MisaVia.Design.Forms.ContactMappingControl();
                csc.Location = new System.Drawing.Point(0, 0);
                csc.Storage = Scheduler.DataStorage.ContactStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
                ef.Controls.Add(csc);
                ef.Name = ef.Text = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Contact");
                ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
                ef.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

        public void SetLabelMappings()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.LabelMappingControl csc = new C1.Win.MisaVia.Design.Forms.LabelMappingControl();
                csc.Location = new System.Drawing.Point(0, 0);
                csc.Storage = Scheduler.DataStorage.LabelStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
                ef.Controls.Add(csc);
                ef.Name = ef.Text = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Label");
                ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
                ef.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

        public void SetResourceMappings()
        {
            if (_bd.OnComponentChanging(Scheduler))
            {
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.ResourceMappingControl csc = new C1.Win.MisaVia.Design.Forms.ResourceMappingControl();
                csc.Location = new System.Drawing.Point(0, 0);
                csc.Storage = Scheduler.DataStorage.ResourceStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
                ef.Controls.Add(csc);
                ef.Name = ef.Text = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Resource");
                ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
                ef.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
        }

		public void SetStatusMappings()
		{
            if (_bd.OnComponentChanging(Scheduler))
            {
                Forms.StorageEditorForm ef = new C1.Win.MisaVia.Design.Forms.StorageEditorForm();
                Forms.StatusMappingControl csc = new C1.Win.MisaVia.Design.Forms.StatusMappingControl();
                csc.Location = new System.Drawing.Point(0, 0);
                csc.Storage = Scheduler.DataStorage.StatusStorage;
				csc.Schedule = Scheduler;
				csc.Provider = _bd;
                ef.Controls.Add(csc);
                // Assigns Text before Name, the reverse of the other methods; both end up holding
                // the same formatted string.
                ef.Text = ef.Name = string.Format(Localization.DesignStrings.Misc.StorageProperties, "Status");
                ef.StartPosition = FormStartPosition.WindowsDefaultLocation;
                ef.ShowDialog();
                _bd.DesignerActionUIService.Refresh(Scheduler);
            }
		}

		#endregion

		#region Component based actions collection
		/// <summary>
		/// Builds on the base's item list. The first item goes at index 1, and every later one goes
		/// at Count - 1, just before the base's last item. For example, base items [A, B] become
		/// [A, X, B] after the first insert, then [A, X, Y, B]. New items keep their written order,
		/// and the base's first and last items stay at the ends. The base list needs at least one
		/// item, or inserting at index 1 is out of range.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = base.GetSortedActionItems();

			//	properties
			//	Data
			int position = 1;
			items.Insert(position++, new DesignerActionPropertyItem("AppointmentDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Appointment"), "Data"));
			// A mapping method item is listed only while its storage is in bound mode. This is why
			// the data-source setters refresh the panel.
			if (Scheduler.DataStorage.AppointmentStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetAppointmentMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Appointment"), "Data", false));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("CategoryDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Category"), "Data"));
			if (Scheduler.DataStorage.CategoryStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetCategoryMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Category"), "Data", false));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ContactDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Contact"), "Data"));
			if (Scheduler.DataStorage.ContactStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetContactMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Contact"), "Data", false));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("OwnerDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Owner"), "Data"));
			if (Scheduler.DataStorage.OwnerStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetOwnerMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Owner"), "Data", false));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("LabelDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Label"), "Data"));
			if (Scheduler.DataStorage.LabelStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetLabelMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Label"), "Data", false));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ResourceDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Resource"), "Data"));
			if (Scheduler.DataStorage.ResourceStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetResourceMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Resource"), "Data", false));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("StatusDataSource", string.Format(Localization.DesignStrings.Misc.ChooseDataSource, "Status"), "Data"));
			if (Scheduler.DataStorage.StatusStorage.BoundMode)
				items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "SetStatusMappings", string.Format(Localization.DesignStrings.Misc.SetMappings, "Status"), "Data", false));

			// Appearance
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("Theme", Localization.DesignStrings.Misc.VisualStyle, "Appearance"));
			// BaseFont is offered only for the custom visual style.
			if (Scheduler.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("BaseFont", Localization.DesignStrings.Misc.BaseFont, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ViewType", Localization.DesignStrings.Misc.DefaultView, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekViewStyle", Localization.DesignStrings.Misc.WeekViewStyle, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("TimeLineStyle", Localization.DesignStrings.Misc.TimeLineStyle, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowWorkTimeOnly", Localization.DesignStrings.Misc.DisplayWorkTimeOnly, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowAllDayArea", Localization.DesignStrings.Misc.DisplayAllDayArea, "Appearance"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowTitle", Localization.DesignStrings.Misc.ShowTitle, "Appearance"));
			// Uses this list's ShowTitle getter. The title entry needs both a visible title and
			// the custom style, matching the two conditions that trigger a refresh elsewhere.
			if (ShowTitle && Scheduler.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
				items.Insert(items.Count - 1, new DesignerActionPropertyItem("Title", Localization.DesignStrings.Misc.TitleText, "Appearance"));

			// Behavior
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("TimeInterval", Localization.DesignStrings.Misc.TimeInterval, "Behavior"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("WeekStart", Localization.DesignStrings.Misc.WeekStart, "Behavior"));
            items.Insert(items.Count - 1, new DesignerActionPropertyItem("EditOptions", Localization.DesignStrings.Misc.EditOptions, "Behavior"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowReminderForm", Localization.DesignStrings.Misc.ShowReminderForm, "Behavior"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowContextMenu", Localization.DesignStrings.Misc.ShowContextMenu, "Behavior"));
			items.Insert(items.Count - 1, new DesignerActionPropertyItem("ShowAppointmentToolTip", Localization.DesignStrings.Misc.ShowAppointmentToolTip, "Behavior"));

			// methods
			// RestoreDefaults
			items.Insert(items.Count - 1, new DesignerActionMethodItem(this, "RestoreDefaults", Localization.DesignStrings.DesignActions.ResetAppearance, "Appearance1", true));

			// The final true flag on the RestoreDefaults item lists it as a verb as well as a
			// panel entry. It sits in its own "Appearance1" category, so it is grouped apart from
			// the Appearance properties.
			return items;
		}
		#endregion
	}
}
