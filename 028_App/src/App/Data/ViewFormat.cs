using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// The shape of a table view's rowset as the diagram session keeps it beside the view's
    /// binding (TableViewBinding.GetFormat/SetFormat, DiagramSession.FindViewBinding/SetViewBinding):
    /// the view and the views joined to it, in order. Written from those callers; no part
    /// declares it.
    /// </summary>
    internal class ViewFormat
    {
        private TableView view;
        private ArrayList views = new ArrayList();

        internal ViewFormat(TableView view)
        {
            this.view = view;
        }

        internal TableView View
        {
            get { return this.view; }
        }

        internal void AddView(TableView joined)
        {
            this.views.Add(joined);
        }

        internal int Count
        {
            get { return this.views.Count; }
        }
    }
}
