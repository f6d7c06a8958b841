using System.Windows;
using C1.Silverlight.ReportViewer.Resources;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Represents a <see cref="TalleRenViewerToolbar"/> control, which is the part of the TalleRenViewer control providing controls representing the tool settings and providing the access to it.
    /// </summary>
    public partial class TalleRenViewerToolbar
    {
        /// <summary>
        /// Identifies the <see cref="FindResults"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FindResultsProperty =
            DependencyProperty.Register("FindResults", typeof(string), typeof(TalleRenViewerToolbar), null);

        /// <summary>
        /// Gets the result of searching in the report.
        /// </summary>
        public string FindResults
        {
            get { return (string)GetValue(FindResultsProperty); }
            private set { SetValue(FindResultsProperty, value); }
        }

        /// <summary>
        /// Empty when there is no search text; "0" for no hits; otherwise a localized format filled
        /// with the current hit number and the total count.
        /// </summary>
        private void UpdateFindResults()
        {
            if(Viewer == null || string.IsNullOrEmpty(Viewer.FindText))
            {
                FindResults = "";
            }
            else
            {
                FindResults = Viewer.FindCount == 0 ? "0" : string.Format(C1_Silverlight_ReportViewer.FindResults, Viewer.FindNumber, Viewer.FindCount);
            }
        }
    }
}
