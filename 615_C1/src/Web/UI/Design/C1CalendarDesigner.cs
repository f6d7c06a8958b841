/*
 * Design-time support for the calendar control. Initialize binds the designer to the control,
 * gives it a Page when it has none and turns on template editing. TemplateGroups then exposes a
 * fixed header/footer group and a day group built from the calendar's current day templates. The
 * smart-tag action list forwards each property to the calendar through its type descriptor, and
 * the empty and error views fall back to placeholder HTML.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Reflection;
using System.Drawing.Design;
using C1.Web.UI.Controls.C1Calendar;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	[System.Web.UI.Design.SupportsPreviewControl(true)]
	public class C1CalendarDesigner : ControlDesigner
	{
		C1Calendar _calendar;

		internal System.ComponentModel.Design.DesignerActionUIService _designerActionUISvc = null;

		public C1CalendarDesigner()
			: base()
		{
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// The direct cast throws if the component is not a calendar; every later member reads
			// _calendar, so Initialize must run before them.
			_calendar = (C1Calendar)component;

			// make sure we have a parser reference
			if (_calendar.Page == null && RootDesigner != null)
			{
				Page page = RootDesigner.Component as Page;
				if (page != null)
					_calendar.Page = page;
			}
			// This needs to be done so that the template shows up when selected
			SetViewFlags(ViewFlags.TemplateEditing, true);

			// The as-cast yields null when the host offers no such service, so this field can be
			// null.
			_designerActionUISvc = GetService(typeof(System.ComponentModel.Design.DesignerActionUIService)) as DesignerActionUIService;

		}

		// Called by ASP.Net to get the list of Actions that should be shown in verb
		// list or inside the SmartTag.
		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				// Base lists are added first, so the calendar's own list follows them in the smart
				// tag.
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new C1CalendarActionList(this));
				return actionLists;
			}
		}

		// Allows the control to be resized on the design surface
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		TemplateGroup _headerGroup;
		private TemplateGroup HeaderGroup
		{
			get
			{
				// Built once and cached, since its two definitions point at fixed properties of
				// the same calendar.
				if (_headerGroup == null)
				{
					_headerGroup = new TemplateGroup("Header and Footer");

					TemplateDefinition newHeaderTemplateDef, newFooterTemplateDef;

					newHeaderTemplateDef = new TemplateDefinition(this, "Calendar Header",
						_calendar, "HeaderTemplate", true);

					_headerGroup.AddTemplateDefinition(newHeaderTemplateDef);

					newFooterTemplateDef = new TemplateDefinition(this, "Calendar Footer",
						_calendar, "FooterTemplate", true);

					_headerGroup.AddTemplateDefinition(newFooterTemplateDef);
				}
				return _headerGroup;
			}
		}

		TemplateGroup _dayGroup;
		private TemplateGroup DayGroup
		{
			get
			{
				// Rebuilt on every read, unlike HeaderGroup, so day templates added or removed
				// later show up. Each template gives one definition titled by its ID that edits
				// its Content property; with no day templates the group is empty.
				_dayGroup = new TemplateGroup("Custom Days");

				TemplateDefinition newHeaderTemplateDef;

				foreach (C1CalendarDayTemplate dayTemplate in _calendar.DayTemplates)
				{
					newHeaderTemplateDef = new TemplateDefinition(this, dayTemplate.ID,
						dayTemplate, "Content", true);
					_dayGroup.AddTemplateDefinition(newHeaderTemplateDef);
				}
				return _dayGroup;
			}
		}

		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				// The base collection is cleared first so only the header/footer and day groups
				// are listed, in that order.
				TemplateGroupCollection groups = base.TemplateGroups;

				groups.Clear();
				groups.Add(HeaderGroup);
				groups.Add(DayGroup);

				return groups;
			}
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("VelteNor Calendar Control");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			// The exception text becomes the placeholder, so the design surface shows why
			// rendering failed.
			return CreatePlaceHolderDesignTimeHtml(e.Message);
		}
	}

	// Action List classes.
	class C1CalendarActionList : BaseDesignerActionList
	{

		C1Calendar _calendar;
		public C1CalendarActionList(C1CalendarDesigner designer)
			: base(designer)
		{
			// The as-cast gives null for a non-calendar component, and every property below would
			// then throw on first access.
			_calendar = designer.Component as C1Calendar;
		}

		/// <summary>
		/// The named editor supplies the drop-down for this value in the smart tag; an empty string
		/// is treated as the default.
		/// </summary>
		[Editor(typeof(C1.Web.UI.Design.UITypeEditors.MisaViaEditor), typeof(UITypeEditor)),
		DefaultValue("")]
		public string WebSchedule
		{
			get
			{
				return _calendar.WebSchedule;
			}
			set
			{
				// The value is set through the property descriptor rather than the property
				// itself, the same path the property grid uses, so the designer host sees the
				// change.
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["WebSchedule"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(true)]
		public bool ShowOtherMonthDays
		{
			get
			{
				return _calendar.ShowOtherMonthDays;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["ShowOtherMonthDays"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(typeof(System.Globalization.CultureInfo), "en-US")]
		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return _calendar.CultureInfo;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["CultureInfo"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(WeekDayFormat.FirstLetter)]
		public WeekDayFormat WeekDayFormat
		{
			get
			{
				return _calendar.WeekDayFormat;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["WeekDayFormat"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(MonthDayFormat.NoPadding)]
		public MonthDayFormat MonthDayFormat
		{
			get
			{
				return _calendar.MonthDayFormat;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["MonthDayFormat"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(false)]
		public bool AllowPreview
		{
			get
			{
				return _calendar.AllowPreview;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["AllowPreview"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(DayOfWeek.Sunday)]
		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				return _calendar.FirstDayOfWeek;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["FirstDayOfWeek"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(true)]
		public bool ShowWeekDays
		{
			get
			{
				return _calendar.ShowWeekDays;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["ShowWeekDays"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		[DefaultValue(true)]
		public bool ShowWeekNumbers
		{
			get
			{
				return _calendar.ShowWeekNumbers;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["ShowWeekNumbers"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		/// <summary>
		/// The editor is named by an assembly-qualified string, so its type is resolved by name
		/// only when the editor is needed.
		/// </summary>
		[Editor("C1.Web.UI.Design.UITypeEditors.C1FlagsEnumUITypeEditor, C1.Web.UI.Design.2", typeof(UITypeEditor)),
		DefaultValue(SelectionMode.Day)]
		public SelectionMode SelectionMode
		{
			get
			{
				return _calendar.SelectionMode;
			}
			set
			{
				PropertyDescriptor tagNameProperty = TypeDescriptor.GetProperties(_calendar)["SelectionMode"];
				tagNameProperty.SetValue(_calendar, value);
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{

			DesignerActionItemCollection items = new DesignerActionItemCollection();

			// Each first argument must match a public property name on this class exactly; the
			// third argument is the category, so the items fall under Schedule, Display and
			// Behavior.
			items.Add(new DesignerActionPropertyItem("WebSchedule", C1Localizer.GetString("C1Calendar.WebSchedule"), "Schedule"));

			items.Add(new DesignerActionPropertyItem("ShowOtherMonthDays", C1Localizer.GetString("C1Calendar.ShowOtherMonthDays"), "Display"));
			items.Add(new DesignerActionPropertyItem("ShowWeekDays", C1Localizer.GetString("C1Calendar.ShowWeekdays"), "Display"));
			items.Add(new DesignerActionPropertyItem("ShowWeekNumbers", C1Localizer.GetString("C1Calendar.ShowWeekNumbers"), "Display"));
			items.Add(new DesignerActionPropertyItem("CultureInfo", C1Localizer.GetString("C1Calendar.Culture"), "Display"));
			items.Add(new DesignerActionPropertyItem("WeekDayFormat", C1Localizer.GetString("C1Calendar.WeekdayFormat"), "Display"));
			items.Add(new DesignerActionPropertyItem("MonthDayFormat", C1Localizer.GetString("C1Calendar.MonthDayFormat"), "Display"));
			items.Add(new DesignerActionPropertyItem("FirstDayOfWeek", C1Localizer.GetString("C1Calendar.FirstDayOfWeek"), "Display"));

			items.Add(new DesignerActionPropertyItem("AllowPreview", C1Localizer.GetString("C1Calendar.AllowPreview"), "Behavior"));
			items.Add(new DesignerActionPropertyItem("SelectionMode", C1Localizer.GetString("C1Calendar.SelectionMode"), "Behavior"));

			// Items supplied by the base list are appended after the calendar's own.
			AddBaseSortedActionItems(items);

			return items;
		}
	}
}
