// Written from its callers (476's TalleRenSerializer, which stores it as "FlexChartDataGroup", and the chart field's
// CategoryGroups/SeriesGroups with their aggregate data builder, which makes a grouping definition of each): a
// grouping level of a chart field's data. No part holds it (the UWP field names its own, in no part either).
using System.ComponentModel;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// A grouping of a chart field's records: each group's value is a category on the X axis (the field's
    /// CategoryGroups) or a series of its own (SeriesGroups), and the field's series aggregate its records.
    /// </summary>
    public class DataGroup : ChartNamedObject
    {
        private const SortEnum c_DefSort = SortEnum.Ascending;

        private string _groupExpression;
        private string _sortExpression;
        private string _filterExpression;
        private string _filterOutName;
        private SortEnum _sort = c_DefSort;
        private static readonly GroupPropsTable s_PropsTable = new GroupPropsTable();

        /// <summary>Gets the chart field whose groups hold this one.</summary>
        public override FlexChartFieldBase Field
        {
            get
            {
                var collection = Owner as DataGroupCollection;
                return collection == null ? null : collection.Owner as FlexChartFieldBase;
            }
        }

        /// <summary>Gets or sets the expression whose values make the groups.</summary>
        [DefaultValue(null)]
        public string GroupExpression
        {
            get { return _groupExpression; }
            set { if (_groupExpression == value) return; _groupExpression = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets how the groups are sorted.</summary>
        [DefaultValue(c_DefSort)]
        public SortEnum Sort
        {
            get { return _sort; }
            set { if (_sort == value) return; _sort = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets the expression the groups are sorted by (empty: the group expression).</summary>
        [DefaultValue(null)]
        public string SortExpression
        {
            get { return _sortExpression; }
            set { if (_sortExpression == value) return; _sortExpression = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets a condition a group must meet to be shown.</summary>
        [DefaultValue(null)]
        public string FilterExpression
        {
            get { return _filterExpression; }
            set { if (_filterExpression == value) return; _filterExpression = value; OnPropertyChanged(); }
        }

        /// <summary>Gets or sets the name of the group that gathers the groups the filter leaves out (empty: they
        /// are dropped).</summary>
        [DefaultValue(null)]
        public string FilterOutName
        {
            get { return _filterOutName; }
            set { if (_filterOutName == value) return; _filterOutName = value; OnPropertyChanged(); }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        public override object CreateSame()
        {
            return new DataGroup();
        }

        public override void AssignFrom(object source)
        {
            var src = source as DataGroup;
            if (src == null)
                return;
            Name = src.Name;
            _groupExpression = src._groupExpression;
            _sortExpression = src._sortExpression;
            _filterExpression = src._filterExpression;
            _filterOutName = src._filterOutName;
            _sort = src._sort;
        }

        private sealed class GroupPropsTable : PropsTable<DataGroup>
        {
            private const string c_GroupExpression = "GroupExpression";
            private const string c_Sort = "Sort";
            private const string c_SortExpression = "SortExpression";
            private const string c_FilterExpression = "FilterExpression";
            private const string c_FilterOutName = "FilterOutName";

            public GroupPropsTable()
            {
                RegisterProp(c_GroupExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_GroupExpression, o._groupExpression), (r, o) => o._groupExpression = r.ReadString());
                RegisterProp(c_Sort, (w, o) => w.WriteEnum(c_Sort, o._sort, c_DefSort), (r, o) => o._sort = r.ReadEnum<SortEnum>());
                RegisterProp(c_SortExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_SortExpression, o._sortExpression), (r, o) => o._sortExpression = r.ReadString());
                RegisterProp(c_FilterExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_FilterExpression, o._filterExpression), (r, o) => o._filterExpression = r.ReadString());
                RegisterProp(c_FilterOutName, (w, o) => w.WriteIfNotNullOrEmpty(c_FilterOutName, o._filterOutName), (r, o) => o._filterOutName = r.ReadString());
            }
        }
    }

    /// <summary>
    /// The category or series groups of one chart field, keyed by name.
    /// </summary>
    public class DataGroupCollection : NamedCollection<DataGroup>
    {
    }
}
