// Written from its caller (GridDataBinder): ties a bound list that comes from one of the suite's data sources
// (a list that gives its IC1DataSource) to the grid that shows it; other lists get no tracker.
using System.ComponentModel;

namespace C1.Data
{
    internal class BindingListTracker
    {
        readonly IC1DataSource _source;
        object _owner;
        string _ownerName;

        BindingListTracker(IC1DataSource source)
        {
            _source = source;
        }

        /// <summary>A tracker for the list, or null when the list gives no data source.</summary>
        internal static BindingListTracker For(IBindingList list)
        {
            IC1GetDataSource get = list as IC1GetDataSource;
            IC1DataSource source = get != null ? get.GetDataSource() : null;
            return source != null ? new BindingListTracker(source) : null;
        }

        internal IC1DataSource DataSource
        {
            get { return _source; }
        }

        /// <summary>The first data row the grid showed when it last scrolled.</summary>
        internal int FirstVisibleRow { get; private set; }

        internal void NotifyScrolled(int firstVisibleRow)
        {
            FirstVisibleRow = firstVisibleRow;
        }

        /// <summary>Remembers the binder that shows the list, and its control's name.</summary>
        internal void Attach(object owner, string ownerName)
        {
            _owner = owner;
            _ownerName = ownerName;
        }
    }
}
