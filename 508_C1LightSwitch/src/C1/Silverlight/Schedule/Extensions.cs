/*
 * Extension methods that reach controls placed beside a MisaViar scheduler. They treat the
 * scheduler's parent as a Grid and look up the elements named "Calendar" and "Toolbar" in it. When
 * the parent is not a Grid, GetRootControl returns null.
 */
using System.Windows.Controls;
using C1.MisaVia;
using C1.Silverlight.Schedule;
using C1.Silverlight.Toolbar;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Presentation.Extensions;

namespace C1.Silverlight.Schedule
{
    public static class Extensions
    {
        public static Grid GetRootControl(this MisaViar scheduler)
        {
            Grid grid = scheduler.Parent as Grid;
            return grid;
        }

        public static C1Calendar GetCalendarControl(this MisaViar scheduler)
        {
            Grid grid = scheduler.GetRootControl();
            // FindName searches the Grid's name scope. The "as" cast yields null when no element
            // has that name or the element is of another type.
            C1Calendar calendar = grid.FindName("Calendar") as C1Calendar;
            return calendar;
        }

        public static C1Toolbar GetToolbarControl(this MisaViar scheduler)
        {
            Grid grid = scheduler.GetRootControl();
            C1Toolbar toolbar = grid.FindName("Toolbar") as C1Toolbar;
            return toolbar;
        }
    }
}
