/*
 * Defines the smart-tag panel the Windows Forms designer shows for a calendar view.
 * GetSortedActionItems builds the panel once, grouping property items under Behavior and
 * Appearance headers and adding an about-box command under Information. The designer finds each
 * item's property or method by the name string given, so those strings must match the member names
 * here. Integer properties are written through the owning designer so that the change is undoable
 * and recorded, while reads come straight from the control.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.Design
{
	/// <summary>
	/// Created by C1CalendarViewDesigner.ActionLists and bound to the same component as that
	/// designer.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	class C1CalendarViewActionList : DesignerActionList
	{
		/// <summary>
		/// Looked up once in the constructor from the component's services.
		/// </summary>
		private DesignerActionUIService _designerActionUIservice;
		private C1CalendarViewDesigner _calendarDesigner;
		private C1CalendarView _calendar;
		private DesignerActionItemCollection _actions;

		public C1CalendarViewActionList(C1CalendarViewDesigner designer)
			: base(designer.Component)
		{
			_calendarDesigner = designer;
			_calendar = designer.Component as C1CalendarView;
			// GetService goes through the base DesignerActionList, which resolves services against
			// the component passed to base().
			_designerActionUIservice = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// The number of calendars to display.
		/// </summary>
		public int CalendarDimensions
		{
			get
			{
				return _calendar.CalendarDimensions;
			}
			set
			{
				// Sends the write through the designer's transaction helper so that undo, change
				// notification and code serialization pick it up.
				_calendarDesigner.SetPropertyValue(value, "CalendarDimensions", "Set CalendarDimensions");
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of days that can be selected in a month view control.
		/// </summary>
		public int MaxSelectionCount
		{
			get
			{
				return _calendar.MaxSelectionCount;
			}
			set
			{
				_calendarDesigner.SetPropertyValue(value, "MaxSelectionCount", "Set MaxSelectionCount");
			}
		}

		/// <summary>
		/// Gets or sets the minimum allowable date.
		/// </summary>
		public System.DateTime MinDate
		{
			get
			{
				return _calendar.MinDate;
			}
			set
			{
				// Unlike the integer properties, the date setters assign the control directly
				// without a designer transaction.
				this._calendar.MinDate = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum allowable date.
		/// </summary>
		public System.DateTime MaxDate
		{
			get
			{
				return _calendar.MaxDate;
			}
			set
			{
				this._calendar.MaxDate = value;
			}
		}

		/// <summary>
		/// The maximum number of columns of calendars to display.
		/// </summary>
		public int MaxColumns
		{
			get
			{
				return _calendar.MaxColumns;
			}
			set
			{
				_calendarDesigner.SetPropertyValue(value, "MaxColumns", "Set MaxColumns");
			}
		}

		/// <summary>
		/// Reached through reflection by its name string in the method item below, so it must keep
		/// this exact name even though it is private.
		/// </summary>
		private void ShowAboutBox()
		{
			_calendar.ShowAboutBox();
		}

		/// <summary>
		/// Built on the first call and cached, so later calls return the same collection and its
		/// items.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_actions == null)
			{
				_actions = new DesignerActionItemCollection();

				// The second argument of each header is the category key; the property and method
				// items below name the same keys to be placed under these headers.
				_actions.Add(new DesignerActionHeaderItem(DesignStrings.Behavior, "Behavior"));
				_actions.Add(new DesignerActionHeaderItem(DesignStrings.Appearance, "Appearance"));
				_actions.Add(new DesignerActionHeaderItem(DesignStrings.Information, "Information"));

				_actions.Add(new DesignerActionPropertyItem("MaxSelectionCount", DesignStrings.MaxSelectionCount,
					"Behavior",
					DesignStrings.MaxSelectionCountDescription));

				_actions.Add(new DesignerActionPropertyItem("CalendarDimensions", DesignStrings.CalendarDimensions,
					"Appearance",
					DesignStrings.CalendarDimensionsDescription));
				_actions.Add(new DesignerActionPropertyItem("MaxColumns", DesignStrings.MaxColumns,
					"Appearance",
					DesignStrings.MaxColumnsDescription));

				// The caption is formatted with the control's runtime type name, so a derived
				// control shows its own class name.
				_actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", C1CalendarViewDesigner.GetAboutVerbCaption(_calendar.GetType().Name), "Information"));
			}
			return _actions;
		}
	}
}
