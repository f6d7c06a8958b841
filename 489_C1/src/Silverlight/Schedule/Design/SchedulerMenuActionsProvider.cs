/*
 * Adds a design-time context menu for the selected scheduler control with a View drop-down and a
 * Reset Appearance action. Every view entry is a MenuAction whose Name tells the shared handler
 * which ViewType string to write on the primary selection. The reset handler clears the
 * appearance, Style, ViewType and Theme properties in one editing scope, so it also returns the
 * view to its default.
 */
namespace C1.Silverlight.Schedule.Design
{
	using System;
	using C1.Util.Localization;
	using Microsoft.Windows.Design.Interaction;
	using Microsoft.Windows.Design.Metadata;
	using Microsoft.Windows.Design.Model;

	internal class SchedulerMenuActionsProvider : PrimarySelectionContextMenuProvider
	{
		public SchedulerMenuActionsProvider()
		{
			MenuGroup ActionsGroup = new MenuGroup("SchedulerGroup", "MisaViar");

			MenuGroup viewGroup = new MenuGroup("View", C1Localizer.GetString("View"));
			viewGroup.HasDropDown = true;
			MenuAction viewAction = new MenuAction(C1Localizer.GetString("One Day"));
			// viewAction_Execute switches on Name, not on the localized caption, so each Name must
			// match a case there.
			viewAction.Name = "OneDayStyle";
			viewAction.Execute += new EventHandler<MenuActionEventArgs>(viewAction_Execute);
			viewGroup.Items.Add(viewAction);
			viewAction = new MenuAction(C1Localizer.GetString("Work Week"));
			viewAction.Name = "WorkingWeekStyle";
			viewAction.Execute += new EventHandler<MenuActionEventArgs>(viewAction_Execute);
			viewGroup.Items.Add(viewAction);
			viewAction = new MenuAction(C1Localizer.GetString("Week"));
			viewAction.Name = "WeekStyle";
			viewAction.Execute += new EventHandler<MenuActionEventArgs>(viewAction_Execute);
			viewGroup.Items.Add(viewAction);
			viewAction = new MenuAction(C1Localizer.GetString("Month"));
			viewAction.Name = "MonthStyle";
			viewAction.Execute += new EventHandler<MenuActionEventArgs>(viewAction_Execute);
			viewGroup.Items.Add(viewAction);
			// viewGroup is added here, before the Time Line entry is created. That entry is still
			// appended to viewGroup below, so it still belongs to the drop-down.
			ActionsGroup.Items.Add(viewGroup);
			viewAction = new MenuAction(C1Localizer.GetString("Time Line"));
			viewAction.Name = "TimeLineStyle";
			viewAction.Execute += new EventHandler<MenuActionEventArgs>(viewAction_Execute);
			viewGroup.Items.Add(viewAction);

			MenuAction resetAppAction = new MenuAction(C1Localizer.GetString("Reset Appearance"));
			resetAppAction.Execute += new EventHandler<MenuActionEventArgs>(resetAppearanceAction_Execute);
			ActionsGroup.Items.Add(resetAppAction);

			Items.Add(ActionsGroup);
		}
		void resetAppearanceAction_Execute(object sender, MenuActionEventArgs e)
		{
			ModelItem item = e.Selection.PrimarySelection;
			try
			{
				// All clears share one undoable scope. Any exception is swallowed, and leaving the
				// scope without Complete reverts the clears already made.
				using (ModelEditingScope editScope = item.BeginEdit())
				{
					item.Properties["FontStyle"].ClearValue();
					item.Properties["FontWeight"].ClearValue();
					item.Properties["FontSize"].ClearValue();
					item.Properties["FontFamily"].ClearValue();

					item.Properties["BorderThickness"].ClearValue();
					item.Properties["Background"].ClearValue();
					item.Properties["BorderBrush"].ClearValue();
					item.Properties["TodayBackground"].ClearValue();

					item.Properties["ControlBackground"].ClearValue();
					item.Properties["ControlForeground"].ClearValue();

					item.Properties["Foreground"].ClearValue();
					item.Properties["AppointmentForeground"].ClearValue();
					item.Properties["AlternatingBackground"].ClearValue();

					item.Properties["SelectedBackground"].ClearValue();
					item.Properties["Style"].ClearValue();

					// Clearing ViewType also discards any view chosen through the View menu.
					item.Properties["ViewType"].ClearValue();

					item.Properties["Theme"].ClearValue();

					editScope.Complete();
				}
			}
			catch
			{
			}

		}
		/// <summary>
		/// Every view entry uses this handler, and the sender is the entry that was clicked.
		/// </summary>
		void viewAction_Execute(object sender, MenuActionEventArgs e)
		{
			MenuAction action = sender as MenuAction;
			if (action == null)
			{
				return;
			}
			ModelItem item = e.Selection.PrimarySelection;
			// This is the value for any Name without a case. MonthStyle has no case and relies on
			// it.
			string viewType = "Month";

			switch (action.Name)
			{
				case "OneDayStyle":
					viewType = "Day";
					break;
				case "WorkingWeekStyle":
					viewType = "WorkingWeek";
					break;
				case "WeekStyle":
					viewType = "Week";
					break;
				case "TimeLineStyle":
					viewType = "TimeLine";
					break;
			}
			// For example, picking Work Week (Name WorkingWeekStyle) writes "WorkingWeek". Unlike
			// the reset, this write has no editing scope and no try block.
			item.Properties["ViewType"].SetValue(viewType);
		}
	}
}
