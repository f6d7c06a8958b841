using System.Collections.Generic;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// The base class for data scopes. A data scope is a place where to look for binding context objects.
    /// </summary>
    public abstract class DataScope
    {
        /// <summary>
        /// Gets the source where to look for binding context objects.
        /// </summary>
        public abstract object Source { get; }
        /// <summary>
        /// Gets the name of the scope.
        /// </summary>
        public abstract string Name { get; }
        /// <summary>
        /// Gets the data handler associated with the scope.
        /// </summary>
        public abstract DataHandler DataHandler { get; }

        internal bool TryGetCachedValue(object key, out object value)
        {
            // Keys compare by the key object's Equals and GetHashCode, so two distinct but equal
            // keys share one cached value.
            return _cachedValues.TryGetValue(key, out value);
        }

        internal void AddCachedValue(object key, object value)
        {
            // Dictionary.Add throws on a duplicate key, so callers must check TryGetCachedValue
            // first; a null key throws as well.
            _cachedValues.Add(key, value);
        }

        /// <summary>
        /// Each scope keeps its own cache, so a value cached in one scope is not seen by its parent
        /// or by sibling scopes.
        /// </summary>
        Dictionary<object, object> _cachedValues = new Dictionary<object, object>();
        private DataScope _parent;

        /// <summary>
        /// Gets or sets an instance of <see cref="DataScope"/> that is a parent node in the physical tree.
        /// </summary>
        public DataScope Parent
        {
            get { return _parent; }
            // Only this assembly links scopes into a tree; outside code can read the parent but
            // not move a scope.
            internal set { _parent = value; }
        }
    }

    internal class DataSourceDataScope : DataScope
    {
        private DataSourceBasedDataHandler _dataHandler;

        public DataSourceDataScope(DataSourceBasedDataHandler dataHandler)
        {
            _dataHandler = dataHandler;
        }

        public override object Source
        {
            get { return _dataHandler.DataSource; }
        }

        public override string Name
        {
            // Reads through the handler's data source on every call, so a handler without a data
            // source throws here.
            get { return _dataHandler.DataSource.Name; }
        }

        public override DataHandler DataHandler
        {
            get { return _dataHandler; }
        }
    }

    internal class ReportDataScope : DataScope
    {
        public const string c_Name = "Report";

        private BraneLia _report;

        public ReportDataScope(BraneLia report)
        {
            _report = report;
        }

        public override object Source
        {
            get { return _report; }
        }

        public override string Name
        {
            get { return c_Name; }
        }

        public override DataHandler DataHandler
        {
            // Reads the report's main handler on each call rather than capturing it, so the scope
            // follows a replaced handler.
            get { return _report.MainDataHandler; }
        }
    }

    internal class GroupDataScope : DataScope
    {
        private object _source;
        private string _name;
        private GroupNode _groupNode;
        private DataHandler _dataHandler;

        public GroupDataScope(object source, string name, GroupNode groupNode, DataHandler baseDataHandler)
        {
            _source = source;
            _name = name;
            // The handler is built once, so later changes to the node's subgroups are not
            // reflected in this scope.
            _groupNode = groupNode;
            // A node with subgroups must hold a GroupNodeList and a leaf node a BookmarkList; any
            // other list type makes the cast throw here.
            if (groupNode.HasSubGroups)
                _dataHandler = new GroupNodeListDataHandler((GroupNodeList)groupNode.List, baseDataHandler);
            else
                _dataHandler = new BookmarkListDataHandler((BookmarkList)groupNode.List, baseDataHandler);
        }

        public override object Source
        {
            get { return _source; }
        }

        public override string Name
        {
            get { return _name; }
        }

        public override DataHandler DataHandler
        {
            get { return _dataHandler; }
        }

        public GroupNode GroupNode
        {
            get { return _groupNode; }
        }
    }

    internal class DataHandlerDataScope : DataScope
    {
        DataHandler _dataHandler;
        string _name;
        object _source;

        public DataHandlerDataScope(DataHandler dataHandler, object source, string name)
        {
            _dataHandler = dataHandler;
            _source = source;
            _name = name;
        }

        public override object Source
        {
            get { return _source; }
        }

        public override string Name
        {
            get { return _name; }
        }

        public override DataHandler DataHandler
        {
            get { return _dataHandler; }
        }
    }
}
