namespace C1.C1DataExtender
{
    using System;
    using System.Data;
    using System.Globalization;

    /// <summary>
    /// Represents the <see cref="ViewNode"/> object, a node
    /// in the <see cref="C1ViewModel"/>.
    /// </summary>
    /// <remarks>
    /// <para>This class represents the <see cref="ViewNode"/> object.</para>
    /// </remarks>
    public class ViewNode
    {
        #region Internal data

        /// <summary>
        /// The parent join is fixed at construction. The public constructors always pass null, so a
        /// node created through them is a root candidate.
        /// </summary>
        private readonly ViewJoin _parentJoin;
        private DataTable _dataTable;
        private string _dataTableName;
        private readonly ViewJoinCollection _joins;
        private C1ViewModel _rootOfViewModel;

        #endregion

        #region Public API

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewNode"/> class.
        /// </summary>
        /// <param name="dataTable">Root <see cref="DataTable"/> for the <see cref="ViewNode"/>.</param>
        public ViewNode(DataTable dataTable) :
            this(dataTable, null, null, "")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewNode"/> class.
        /// </summary>
        /// <param name="dataTable">Root <see cref="DataTable"/> for the <see cref="ViewNode"/>.</param>
        /// <param name="tableAlias">Alias for <see cref="DataTable"/></param>
        public ViewNode(DataTable dataTable, string tableAlias) :
            this(dataTable, null, null, tableAlias)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewNode"/> class.
        /// </summary>
        /// <param name="dataTableName">Name of the <see cref="DataTable"/> for the <see cref="ViewNode"/>.</param>
        public ViewNode(string dataTableName) :
            this(null, dataTableName, null, "")
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ViewNode"/> class.
        /// </summary>
        /// <param name="dataTableName">Name of the <see cref="DataTable"/> for the <see cref="ViewNode"/>.</param>
        /// <param name="tableAlias">Alias for <see cref="DataTable"/></param>
        public ViewNode(string dataTableName, string tableAlias) :
            this(null, dataTableName, null, tableAlias)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns a reference to the parent <see cref="ViewJoin"/> object.
        /// </summary>
        public ViewJoin ParentJoin
        {
            get { return _parentJoin; }
        }

        /// <summary>
        /// Returns the <see cref="System.Data.DataTable"/> object for this 
        /// <see cref="C1.C1DataExtender.ViewNode"/>.  
        /// </summary>
        public DataTable Table
        {
            get { return _dataTable; }
        }

        /// <summary>
        /// Gets the data table in the dataset of this <see cref="ViewNode"/>.
        /// </summary>
        public string TableName
        {
            get
            {
                // A blank name falls back to the table's name and is cached, so a later rename of
                // the DataTable is not picked up. With neither a name nor a table, the result is
                // "". Whitespace-only names count as blank.
                if (_dataTableName == null || _dataTableName.Trim() == "")
                {
                    if (_dataTable != null)
                        _dataTableName = _dataTable.TableName;
                    else
                        _dataTableName = "";
                }

                return _dataTableName;
            }
        }

        string _tableAlias = "";

        /// <summary>
        /// Gets or sets the table alias which will be used to 
        /// build the output view.
        /// </summary>
        public string TableAlias
        {
            get { return _tableAlias; }
            set
            {

                // A blank alias reverts to the table name. The constructor assigns the table and
                // name before calling this setter, so the fallback always has one of them.
                if (value == null || value.Trim() == "")
                {
                    if (Table != null)
                        _tableAlias = Table.TableName;
                    else
                        _tableAlias = _dataTableName;
                }
                else
                {
                    _tableAlias = value;
                }

                // Every alias change rebuilds the whole model, not just the effective columns.
                // During construction no root model is reachable, so this does nothing.
                RefreshViewModel();
            }
        }

        /// <summary>
        /// Gets object exposing the child joins of this <see cref="ViewNode"/>.
        /// </summary>
        public ViewJoinCollection Joins
        {
            get { return _joins; }
        }

        internal C1ViewModel RootOfViewModel
        {
            get
            {
                return _rootOfViewModel;
            }
            set
            {
                // Only a node without a parent join may act as the root of a model.
                if (value != null && ParentJoin != null)
                    throw new ArgumentException();

                _rootOfViewModel = value;
            }
        }

        #endregion

        #region Internal API

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewNode"/> class.
        /// </summary>
        /// <param name="dataTable">Root <see cref="DataTable"/> for the <see cref="ViewNode"/>.</param>
        /// <param name="dataTableName">Name of the <see cref="DataTable"/> for the <see cref="ViewNode"/>.</param>
        /// <param name="parentJoin">The <see cref="ViewJoin"/> that leads to this node.</param>
        /// <param name="tableAlias">Alias for <see cref="DataTable"/></param>
        internal ViewNode(DataTable dataTable, string dataTableName,
            ViewJoin parentJoin, string tableAlias)
        {
            // Exactly one of a table or a non-blank table name is required. Neither throws
            // ArgumentNullException, both throws ArgumentException.
            bool dtNameIsEmpty = dataTableName == null || dataTableName.Trim() == "";

            if (dataTable == null)
            {
                if (dtNameIsEmpty)
                {
                    throw new ArgumentNullException();
                }
            }

            if (dataTable != null && !dtNameIsEmpty)
                throw new ArgumentException();

            // The join collection must exist before the alias setter runs, because that setter
            // triggers a model refresh.
            _joins = new ViewJoinCollection(this);
            _dataTable = dataTable;
            _dataTableName = dataTableName;
            _parentJoin = parentJoin;

            TableAlias = tableAlias;
        }

        /// <summary>
        /// Walks up through parent joins until a node that roots a model is found. A subtree
        /// detached from any model returns null.
        /// </summary>
        internal C1ViewModel GetRootViewModel()
        {
            C1ViewModel rootViewModel = RootOfViewModel;
            ViewNode nextNode = (ParentJoin != null) ? ParentJoin.ParentNode : null;

            while (rootViewModel == null && nextNode != null)
            {
                rootViewModel = nextNode.RootOfViewModel;
                nextNode = (nextNode.ParentJoin != null) ? nextNode.ParentJoin.ParentNode : null;
            }

            return rootViewModel;
        }

        internal JoinSemanticsEnum NodeSemantics
        {
            get
            {
                if (ParentJoin == null)
                    return JoinSemanticsEnum.Main;
                else
                    return ParentJoin.JoinSemantics;
            }
        }

        internal bool HasAlias
        {
            get
            {
                // The comparison is case-insensitive and uses the invariant culture: alias
                // "ORDERS" on table "Orders" counts as no alias.
                return !(String.Compare(TableName, TableAlias, true, CultureInfo.InvariantCulture) == 0);
            }
        }

        internal void RefreshViewModel()
        {
            C1ViewModel viewModel = GetRootViewModel();
            if (viewModel != null)
                viewModel.Rebuild();
        }

        internal void InvalidateViewModel()
        {
            C1ViewModel viewModel = GetRootViewModel();
            if (viewModel != null)
                viewModel.RebuildEffective();
        }

        /// <summary>
        /// Removes this node's columns from the root model, if one is reachable. Callers must
        /// invoke it while the node is still linked to its parent.
        /// </summary>
        internal void RegisterNode()
        {
            C1ViewModel viewModel = GetRootViewModel();
            if (viewModel != null)
                viewModel.RemoveColumnsOf(this);
        }

        internal bool BindTable(DataSet dataSet)
        {
            // Rebinds by name, so a node built from a DataTable uses the cached name of that
            // table. The name indexer of the tables collection returns null when no table has that
            // name, which makes the result false.
            _dataTable = this.TableName != null ? dataSet.Tables[this.TableName] : null;
            return _dataTable != null;
        }
        #endregion

        #endregion
    }
}
