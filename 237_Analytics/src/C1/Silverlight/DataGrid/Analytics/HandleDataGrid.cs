/*
 * Adds analytics tracking to C1DataGrid controls. For each tracked event, Track fills in extra
 * detail for selection changes and then hands the event to the imported Log delegate.
 */
using C1.Silverlight.DataGrid;
using Microsoft.WebAnalytics;
using Microsoft.WebAnalytics.Contracts;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace C1.Silverlight.DataGrid.Analytics
{
    [Tracker(typeof(C1DataGrid))]
    public class HandleDataGrid : ITrackHandler
    {
        [Import("Log")]
        public Action<AnalyticsEvent> Log;

        public void Track(FrameworkElement associatedObject, AnalyticsEvent analyticsEvent, EventArgs eventArgs)
        {
            var dataGrid = (C1DataGrid)associatedObject;
            switch (analyticsEvent.Name)
            {
                case "SelectionChanged":
                    // Joins the selected items' ToString values with "|", so items A and B give
                    // "A|B". An empty selection gives an empty string.
                    analyticsEvent.ActionValue = string.Join("|", dataGrid.SelectedItems.Select(o => o.ToString()).ToArray());
                    break;
            }

            // Every event is logged, including ones the switch leaves unchanged.
            Log(analyticsEvent);
        }
    }
}
