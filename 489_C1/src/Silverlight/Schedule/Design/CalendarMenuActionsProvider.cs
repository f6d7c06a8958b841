/*
 * Adds a design-time context menu for the selected calendar control with a single Reset Appearance
 * action. The constructor builds the menu group once. The handler runs when the action is picked
 * and clears the font, border, brush, month-header and theme properties of the primary selection
 * inside one editing scope.
 */
namespace C1.Silverlight.Schedule.Design
{
	using System;
	using C1.Util.Localization;
	using Microsoft.Windows.Design.Interaction;
	using Microsoft.Windows.Design.Metadata;
	using Microsoft.Windows.Design.Model;

	public class CalendarMenuActionsProvider : PrimarySelectionContextMenuProvider
	{
		public CalendarMenuActionsProvider()
		{
			MenuGroup ActionsGroup = new MenuGroup("CalendarGroup", "C1Calendar");

			MenuAction resetAppAction = new MenuAction(C1Localizer.GetString("Reset Appearance"));
			resetAppAction.Execute += new EventHandler<MenuActionEventArgs>(resetAppearanceAction_Execute);
			ActionsGroup.Items.Add(resetAppAction);

			Items.Add(ActionsGroup);
		}
		/// <summary>
		/// Any exception thrown while clearing is swallowed. Leaving the scope without calling
		/// Complete reverts the values cleared before the failure.
		/// </summary>
		void resetAppearanceAction_Execute(object sender, MenuActionEventArgs e)
		{
			ModelItem item = e.Selection.PrimarySelection;
			try
			{
				// Grouping every ClearValue in one scope makes the whole reset a single undoable
				// change rather than one change per property.
				using (ModelEditingScope editScope = item.BeginEdit())
				{
					item.Properties["FontStyle"].ClearValue();
					item.Properties["FontWeight"].ClearValue();
					item.Properties["FontSize"].ClearValue();
					item.Properties["FontFamily"].ClearValue();

					item.Properties["BorderThickness"].ClearValue();
					item.Properties["Background"].ClearValue();
					item.Properties["BorderBrush"].ClearValue();

					item.Properties["Foreground"].ClearValue();

					item.Properties["MonthHeaderBackground"].ClearValue();
					item.Properties["MonthHeaderForeground"].ClearValue();
					item.Properties["NavigationButtonBrush"].ClearValue();
					item.Properties["DaysOfWeekBorderBrush"].ClearValue();
					item.Properties["SelectedDayBrush"].ClearValue();
					item.Properties["TodayBrush"].ClearValue();
					item.Properties["WeekendBrush"].ClearValue();
					item.Properties["MonthHeaderFontFamily"].ClearValue();
					item.Properties["MonthHeaderFontSize"].ClearValue();
					item.Properties["MonthHeaderFontWeight"].ClearValue();

					item.Properties["Theme"].ClearValue();

					// Commits all the clears together, so it must come after the last ClearValue.
					editScope.Complete();
				}
			}
			catch
			{
			}

		}
	}
}
