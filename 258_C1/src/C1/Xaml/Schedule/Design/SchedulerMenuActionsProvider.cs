/*
 * Builds the scheduler's design-time context menu for the primary selection: a root group holding
 * a View drop-down with four actions and a Reset Appearance action. The view actions share one
 * handler, which maps the action's Name to a ViewType string and writes it to the selected item.
 * Reset Appearance clears a fixed list of appearance properties inside one edit scope.
 */
using System.Windows.Media;
using Microsoft.VisualStudio.DesignTools.Extensibility.Interaction;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using C1.Util.Localization;

namespace C1.Xaml.Schedule.Design
{
	/// <summary>
	/// Adds a "MisaViar" context menu with a View drop-down and a Reset Appearance action for
	/// the primary selection.
	/// </summary>
	internal class SchedulerMenuActionsProvider : PrimarySelectionContextMenuProvider
	{
		public SchedulerMenuActionsProvider()
		{
			var root = new MenuGroup("SchedulerGroup", "MisaViar");			
			// Display texts come from C1Localizer. The Name set on each action is the key the
			// shared handler switches on, so it must match the cases there.
			var viewGroup = new MenuGroup("View", (string)C1Localizer.GetString("View"))
			{
				HasDropDown = true
			};
			var viewAction = new MenuAction((string)C1Localizer.GetString("One Day"))
			{
				Name = "OneDayStyle"
			};
			viewAction.Execute += viewAction_Execute;
			viewGroup.Items.Add(viewAction);

			viewAction = new MenuAction((string)C1Localizer.GetString("Work Week"))
			{
				Name = "WorkingWeekStyle"
			};
			viewAction.Execute += viewAction_Execute;
			viewGroup.Items.Add(viewAction);

			viewAction = new MenuAction((string)C1Localizer.GetString("Week"))
			{
				Name = "WeekStyle"
			};
			viewAction.Execute += viewAction_Execute;
			viewGroup.Items.Add(viewAction);

			viewAction = new MenuAction((string)C1Localizer.GetString("Month"))
			{
				Name = "MonthStyle"
			};
			viewAction.Execute += viewAction_Execute;
			viewGroup.Items.Add(viewAction);

			root.Items.Add(viewGroup);
			
			// Reset appearance:
			var resetAppearanceAction = new MenuAction((string)C1Localizer.GetString("Reset Appearance"));
			resetAppearanceAction.Execute += resetAppearanceAction_Execute;
			root.Items.Add(resetAppearanceAction);

			// Only the root group is added to Items; the view group and the reset action reach the
			// menu through it.
			Items.Add(root);
		}		

		private void resetAppearanceAction_Execute(object sender, MenuActionEventArgs e)
		{
			var modelItem = e.Selection.PrimarySelection;
			try
			{
				// All clears run in one edit scope, which Complete commits as a single change. If
				// any property lookup or clear throws, Complete is not reached and the catch ends
				// the action silently.
				using (var scope = modelItem.BeginEdit())
				{
					modelItem.Properties["FontStyle"].ClearValue();
					modelItem.Properties["FontWeight"].ClearValue();
					modelItem.Properties["FontSize"].ClearValue();
					modelItem.Properties["FontFamily"].ClearValue();
					modelItem.Properties["BorderThickness"].ClearValue();
					modelItem.Properties["Background"].ClearValue();
					modelItem.Properties["BorderBrush"].ClearValue();
					modelItem.Properties["GridLinesBrush"].ClearValue();
					modelItem.Properties["TodayBackground"].ClearValue();
					modelItem.Properties["ControlBackground"].ClearValue();
					modelItem.Properties["ControlForeground"].ClearValue();
					modelItem.Properties["Foreground"].ClearValue();
					modelItem.Properties["AppointmentForeground"].ClearValue();
					modelItem.Properties["AlternatingBackground"].ClearValue();
					modelItem.Properties["SelectedBackground"].ClearValue();
					modelItem.Properties["Style"].ClearValue();
					modelItem.Properties["ViewType"].ClearValue();
					modelItem.Properties["Theme"].ClearValue();
					modelItem.Properties["RequestedTheme"].ClearValue();
					scope.Complete();
				}
			}
			catch { }
		}

		private void viewAction_Execute(object sender, MenuActionEventArgs e)
		{
			var menuAction = sender as MenuAction;
			// Handlers are attached only to MenuAction instances, and this check returns early for
			// any other sender.
			if (menuAction == null)
			{
				return;
			}
			var modelItem = e.Selection.PrimarySelection;

			// Month is the default, so the MonthStyle action, or any unmatched name, selects
			// Month. Example: the action named WorkingWeekStyle sets ViewType to "WorkingWeek".
			var viewTypeStr = "Month";
			switch (menuAction.Name)
			{
				case "OneDayStyle":
					viewTypeStr = "Day";
					break;
				case "WorkingWeekStyle":
					viewTypeStr = "WorkingWeek";
					break;
				case "WeekStyle":
					viewTypeStr = "Week";
					break;
			}

			modelItem.Properties["ViewType"].SetValue(viewTypeStr);
		}
	}
}
