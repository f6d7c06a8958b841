namespace C1.C1DataExtender
{
    using System;
    using System.Data;
    using System.ComponentModel;
    using System.Collections;

    /// <summary>
    /// Represents the <see cref="ViewModelColumn"/> object.
    /// </summary>
    /// <remarks>
    /// <para>This class represents the <see cref="ViewModelColumn"/> object.</para>
    /// </remarks>
    public class ViewModelColumn
    {
        #region Internal data

        private DataColumn _dataColumn;
        private string _dataColumnName;
        private string _columnAlias;
        private ViewNode _viewNode;

        private C1ViewModel _viewModel;

        private ViewModelColumnResolver _expressionTransformer;

        #endregion

        #region Public API

        #region Common Methods

        /// <summary>
        /// Clones this instance of the <see cref="ViewModelColumn"/> object.
        /// </summary>
        /// <returns>A clone of the column.</returns>
        public ViewModelColumn Clone()
        {
            // MemberwiseClone copies references, so the clone shares the view node, data column
            // and view model with this column. Only the expression resolver is replaced. Because
            // ViewModel is copied too, OnInsert in a column collection rejects the clone until
            // SetViewModel(null) has been called on it.
            ViewModelColumn newColumn = (ViewModelColumn)this.MemberwiseClone();

            // column expression is mutable so clone it
            if (_expressionTransformer != null)
                newColumn._expressionTransformer = (ViewModelColumnResolver)_expressionTransformer.CloneBuilder();

            return newColumn;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="ViewModelColumn"/> class.
        /// </summary>
        /// <param name="viewNode">
        /// The <see cref="ViewNode"/> to which this column belongs.
        /// </param>
        public ViewModelColumn(ViewNode viewNode) :
            this(viewNode, null, null, null) { }

        /// <summary>
        /// Constructs a new instance of the <see cref="ViewModelColumn"/> class.
        /// </summary>
        /// <param name="viewNode">
        /// The <see cref="ViewNode"/> to which this column belongs.
        /// </param>
        /// <param name="dataColumn">
        /// The <see cref="DataColumn"/> from which this column is drawn.
        /// </param>
        public ViewModelColumn(ViewNode viewNode, DataColumn dataColumn) :
            this(viewNode, dataColumn, null, null) { }

        /// <summary>
        /// Constructs a new instance of the <see cref="ViewModelColumn"/> class.
        /// </summary>
        /// <param name="viewNode">
        /// The <see cref="ViewNode"/> to which this column belongs.
        /// </param>
        /// <param name="dataColumnName">
        /// The name of the <see cref="DataColumn"/> from which this column is drawn.
        /// </param>
        public ViewModelColumn(ViewNode viewNode, string dataColumnName) :
            this(viewNode, null, dataColumnName, null) { }

        /// <summary>
        /// Constructs a new instance of the <see cref="ViewModelColumn"/> class.
        /// </summary>
        /// <param name="viewNode">
        /// The <see cref="ViewNode"/> to which this column belongs.
        /// </param>
        /// <param name="dataColumn">
        /// The <see cref="DataColumn"/> from which this column is drawn.
        /// </param>
        /// <param name="columnAlias">
        /// The alias under which the column is known in the <see cref="ViewModel"/> 
        /// and in a view that is built from it.
        /// </param>
        public ViewModelColumn(ViewNode viewNode, DataColumn dataColumn, string columnAlias) :
            this(viewNode, dataColumn, null, columnAlias) { }

        /// <summary>
        /// Constructs a new instance of the <see cref="ViewModelColumn"/> class.
        /// </summary>
        /// <param name="viewNode">
        /// The <see cref="ViewNode"/> to which this column belongs.
        /// </param>
        /// <param name="dataColumnName">
        /// The name of the <see cref="DataColumn"/> from which this column is drawn.
        /// </param>
        /// <param name="columnAlias">
        /// The alias under which the column is known in the <see cref="ViewModel"/> 
        /// and in a view that is built from it.
        /// </param>
        public ViewModelColumn(ViewNode viewNode, string dataColumnName, string columnAlias) :
            this(viewNode, null, dataColumnName, columnAlias) { }

        /// <summary>
        /// Constructs a new instance of the <see cref="ViewModelColumn"/> class.
        /// </summary>
        /// <param name="columnExpression">
        /// The SQL expression to which the column value is bound.
        /// </param>
        /// <param name="columnAlias">
        /// The alias under which the column is known in the <see cref="ViewModel"/> 
        /// and in a view that is built from it.
        /// </param>
        public ViewModelColumn(string columnExpression, string columnAlias) :
            this((EomOperandElement)null, columnExpression, columnAlias) { }
     

        /// <summary>
        /// Binds a column to a table node. The node is required. The column object and the column
        /// name are alternatives: either may be given, or neither, as the single-argument
        /// constructor does. TryBindColumn resolves whichever one is missing later.
        /// </summary>
        internal ViewModelColumn(ViewNode viewNode, DataColumn dataColumn, string dataColumnName, string columnAlias)
        {
            if (viewNode == null)
                throw new ArgumentNullException();

            // Giving both a DataColumn and a non-empty name is rejected, so binding never has to
            // choose between two sources that might disagree.
            if (dataColumn != null && NullHelper.IsNullOrEmpty(dataColumnName) == false)
                throw new ArgumentException();

            _viewNode = viewNode;
            _dataColumn = dataColumn;
            _dataColumnName = dataColumnName;
            _columnAlias = columnAlias;
        }

        /// <summary>
        /// A calculated column has no view node (_viewNode stays null). Its alias is the only name
        /// it has, so the alias is mandatory. The expression tree may be null; the public
        /// constructor always passes null for it.
        /// </summary>
        internal ViewModelColumn(EomOperandElement expressionTree, string columnExpression, string columnAlias)
        {
            if (NullHelper.IsNullOrEmpty(columnAlias))
                throw new ArgumentNullException();

            // A non-null resolver is what marks the column as calculated. IsCalculated,
            // ColumnExpression and ExpressionTree all depend only on this field.
            _expressionTransformer = new ViewModelColumnResolver();
            _expressionTransformer.ExpressionText = columnExpression;
            _expressionTransformer.OperandTree2 = expressionTree;

            _columnAlias = columnAlias;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the <see cref="System.Data.DataColumn"/> 
        /// object for this column.
        /// </summary>
        [Browsable(false)]
        public DataColumn DataColumn
        {
            get { return _dataColumn; }
        }

        /// <summary>
        /// Gets the data column in the <see cref="ViewNode"/> to 
        /// which this column belongs.
        /// </summary>
        public string DataColumnName
        {
            get { return NullHelper.GetNonNull(_dataColumnName); }
        }

        /// <summary>
        /// Gets the alias of the column from the parent view model.
        /// </summary>
        public string ColumnAlias
        {
            get { return NullHelper.GetNonNull(_columnAlias); }
        }

        /// <summary>
        /// Returns a reference to the parent <see cref="ViewNode"/> object.
        /// </summary>
        [Browsable(false)]
        public ViewNode ViewNode
        {
            get { return _viewNode; }
        }

        /// <summary>
        /// Gets the SQL for this column.
        /// </summary>
        [Browsable(false)]
        public string ColumnExpression
        {
            get
            {
                if (ExpressionTransformer == null)
                    return null;

                return ExpressionTransformer.ExpressionText;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value of this column 
        /// is calculated from an expression.
        /// </summary>
        public bool IsCalculated
        {
            get { return _expressionTransformer != null; }
        }

        #endregion

        #region Internal

        internal EomOperandElement ExpressionTree
        {
            get 
            {
                if (ExpressionTransformer != null)
                    return ExpressionTransformer.OperandTree2;
                else
                    return null;
            }
        }

        internal C1ViewModel ViewModel
        {
            get { return _viewModel; }
        }

        internal ViewModelColumnResolver ExpressionTransformer
        {
            get { return _expressionTransformer; }
        }

        /// <summary>
        /// Passes the owner on to the resolver so the expression resolves against the same model.
        /// Collections call this with null when the column is removed.
        /// </summary>
        internal void SetViewModel(C1ViewModel viewModel)
        {
            _viewModel = viewModel;
            if (ExpressionTransformer != null)
                ExpressionTransformer.SetViewModel(viewModel);
        }

        internal void SetColumnAlias(string colAlias)
        {
            _columnAlias = colAlias;
        }

        /// <summary>
        /// Returns whether the column can be used in the current model. A calculated column needs
        /// only a non-empty alias and never touches a table.
        /// </summary>
        internal bool TryBindColumn()
        {
            if (IsCalculated)
                return (NullHelper.IsNullOrEmpty(_columnAlias) == false);

            // Table stays null until the node is bound to a data set, so an unbound node fails
            // binding instead of throwing.
            if (this.ViewNode == null || this.ViewNode.Table == null)
                return false;

            // A stored name takes precedence and is looked up again on every call, so a column
            // rebinds after its table is replaced. The name indexer of the columns collection
            // returns null for an unknown name, which makes the result false. Without a name, the
            // object's current name is cached.
            if (!NullHelper.IsNullOrEmpty(_dataColumnName))
                _dataColumn = this.ViewNode.Table.Columns[_dataColumnName];
            else if (_dataColumn != null)
                _dataColumnName = _dataColumn.ColumnName;

            // The table check rejects a DataColumn that belongs to another table or has been
            // removed from its table, since its Table then differs from the node's table.
            return (_dataColumn != null &&
                NullHelper.IsNullOrEmpty(_dataColumnName) == false &&
                _dataColumn.Table == this.ViewNode.Table);
        }

        /// <summary>
        /// Prefers the live column's name, so a rename of the bound DataColumn shows here even
        /// while _dataColumnName still holds the old name.
        /// </summary>
        internal string GetColumnName()
        {
            if (DataColumn != null)
                return DataColumn.ColumnName;
            return DataColumnName;
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Represents a collection of <see cref="ViewModelColumn"/> objects.
    /// </summary>
    public class ViewModelColumnCollectionBase : CollectionBase
    {
        #region Internal data

        /// <summary>
        /// The owning model is fixed at construction and never null; inserted columns are attached
        /// to it.
        /// </summary>
        private readonly C1ViewModel _viewModel;

        #endregion

        #region Internal API

        internal ViewModelColumnCollectionBase(C1ViewModel viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException();

            _viewModel = viewModel;
        }

        #endregion

        #region Public API

        #region Properties

        /// <summary>
        /// Returns a reference to the individual 
        /// <see cref="ViewModelColumn"/> in the collection
        /// by index.
        /// </summary>
        /// <param name="index">
        /// An integer indicating the index of the 
        /// <see cref="ViewModelColumn"/> in the collection to 
        /// retrieve.
        /// </param>
        [Browsable(false)]
        public ViewModelColumn this[int index]
        {
            get
            {
                return (ViewModelColumn)InnerList[index];
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Intercepts changes to the list.  The 
        /// <see cref="ViewModelColumnCollectionBase"/> class does 
        /// not support setting new items at specified index.
        /// </summary>
        /// <param name="index">
        /// The index to check and possibly change the item in.
        /// </param>
        /// <param name="oldValue">
        /// The value that the item was set from, or null if the 
        /// value is new.
        /// </param>
        /// <param name="newValue">
        /// The value that the item is set to, or null if this
        /// operation will remove the value.
        /// </param>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            // Index assignment is refused, so every entry arrives through OnInsert and
            // OnInsertComplete and ownership stays consistent.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Validates the value to be inserted into the collection.
        /// </summary>
        /// <param name="value">
        /// The value to validate.
        /// </param>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);

            if (!(value is ViewModelColumn))
                throw new ArgumentException();
        }

        /// <summary>
        /// Processes the insertion of the column into this 
        /// collection.
        /// </summary>
        /// <param name="index">
        /// An integer indicating the index in the collection 
        /// the column is being added to.
        /// </param>
        /// <param name="value">
        /// The <see cref="ViewModelColumn"/> object being added.
        /// </param>
        protected override void OnInsert(int index, object value)
        {
            base.OnInsert(index, value);
            ViewModelColumn mc = (ViewModelColumn)value;

            // A column can belong to only one model at a time. This runs before the item is added,
            // so a rejected column leaves the list unchanged.
            if (mc.ViewModel != null)
                throw new ArgumentException();
        }

        /// <summary>
        /// Processes completed insertion of a column 
        /// into the collection.  
        /// </summary>
        /// <param name="index">
        /// An integer indicating the index of the column 
        /// being added.
        /// </param>
        /// <param name="value">
        /// The column being added.
        /// </param>
        protected override void OnInsertComplete(int index, object value)
        {
            // The owner is assigned only after the insert has succeeded, so a failed insert never
            // leaves the column attached.
            base.OnInsertComplete(index, value);
            ((ViewModelColumn)value).SetViewModel(this.ViewModel);
        }

        /// <summary>
        /// Processes completed removal of the column 
        /// into the collection.  
        /// </summary>
        /// <param name="index">
        /// An integer indicating the index of the column 
        /// being removed.
        /// </param>
        /// <param name="value">
        /// The column being removed.
        /// </param>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            ((ViewModelColumn)value).SetViewModel(null);
        }


        /// <summary>
        /// Detaches all columns before the collection is cleared.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();
            foreach (ViewModelColumn mc in InnerList)
                mc.SetViewModel(null);
        }

        #endregion

        #endregion

        #region protected members

        /// <summary>
        /// Gets <see cref="C1ViewModel"/> which owns this collection.
        /// </summary>
        protected C1ViewModel ViewModel
        {
            get { return _viewModel; }
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of user-defined columns available in the <see cref="C1ViewModel"/>.
    /// </summary>
    public class ViewModelColumnDefinitionCollection :
        ViewModelColumnCollectionBase
    {
        #region Internal

        internal ViewModelColumnDefinitionCollection(C1ViewModel viewModel) :
            base(viewModel)
        {
        }

        #endregion

        #region Public API

        #region Methods


        /// <summary>  
        /// Adds a new <see cref="ViewModelColumn"/>
        /// to the end of the currently defined collection.
        /// </summary>
        /// <param name="viewColumn">
        /// A <see cref="ViewModelColumn"/> object that you wish to add to the collection.
        /// </param>
        /// <returns>
        /// The index of the <see cref="ViewModelColumn"/> in the list.
        /// </returns>
        public int Add(ViewModelColumn viewColumn)
        {
            return List.Add(viewColumn);
        }

        /// <summary>  
        /// Inserts a new <see cref="ViewModelColumn"/> into the 
        /// collection at a specified index.
        /// </summary>
        /// <param name="index">The 0-based position at which the column is inserted.</param>
        /// <param name="viewColumn">The <see cref="ViewModelColumn"/> to insert.</param>
        public void Insert(int index, ViewModelColumn viewColumn)
        {
            List.Insert(index, viewColumn);
        }

        /// <summary>
        /// Removes the specified <see cref="ViewModelColumn"/> from the collection.
        /// </summary>
        /// <param name="viewColumn">
        /// The <see cref="ViewModelColumn"/> that you wish to remove.
        /// </param>
        public void Remove(ViewModelColumn viewColumn)
        {
            List.Remove(viewColumn);
        }

        /// <summary>
        /// Determines the index number of a specific <see cref="ViewModelColumn"/>
        /// that exists in the collection.
        /// </summary>
        /// <param name="viewColumn">
        /// The <see cref="ViewModelColumn"/> to search for.
        /// </param>
        /// <returns>
        /// An integer indicating the index of the <see cref="ViewModelColumn"/>.
        /// </returns>
        public int IndexOf(ViewModelColumn viewColumn)
        {
            return List.IndexOf(viewColumn);
        }

        #endregion

        #region Events

        /// <summary>
        /// Processes completed insertion of a new 
        /// <see cref="ViewModelColumn"/>.
        /// </summary>
        /// <param name="index">
        /// The 0-based postion at which the new 
        /// <see cref="ViewModelColumn"/> was inserted.
        /// </param>
        /// <param name="value">
        /// The newly inserted <see cref="ViewModelColumn"/>.
        /// </param>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // Every change to the user-defined columns rebuilds the effective set. The base call
            // runs first, so the added column is already attached, or the removed one already
            // detached, when the rebuild reads it.
            ViewModel.RebuildEffective();
        }

        /// <summary>
        /// Processes completed removal of an existing 
        /// <see cref="ViewModelColumn"/>.
        /// </summary>
        /// <param name="index">
        /// The 0-based postion where the 
        /// <see cref="ViewModelColumn"/> was removed.
        /// </param>
        /// <param name="value">
        /// The removed <see cref="ViewModelColumn"/>.
        /// </param>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            ViewModel.RebuildEffective();
        }

        /// <summary>
        /// Processes the completion of clearing all items from the collection.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            ViewModel.RebuildEffective();
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Represents a collection of columns currently in effect for a C1 ViewModel.
    /// </summary>
    public class ViewModelColumnEffectiveCollection :
        ViewModelColumnCollectionBase, IList
    {
        #region Internal api

        /// <summary>
        /// Set only for the duration of the internal Add, Remove, Clear and RemoveAt calls. Any
        /// other route, including public IList access and CollectionBase's own Clear, hits
        /// OnInsert, OnRemove or OnClear with the flag off and throws. The finally blocks reset the
        /// flag even when an insert is rejected.
        /// </summary>
        private bool _inInternalChange;

        internal ViewModelColumnEffectiveCollection(C1ViewModel viewModel) :
            base(viewModel)
        {
        }

        internal int Add(ViewModelColumn viewColumn)
        {
            _inInternalChange = true;
            try
            {
                // Still passes through the base OnInsert, so a column already attached to a model
                // is rejected here as well.
                return List.Add(viewColumn);
            }
            finally
            {
                _inInternalChange = false;
            }
        }

        internal void Remove(ViewModelColumn viewColumn)
        {
            _inInternalChange = true;
            try
            {
                List.Remove(viewColumn);
            }
            finally
            {
                _inInternalChange = false;
            }
        }

        /// <summary>
        /// Clears all columns asociated with a column effective collection.
        /// </summary>
        internal void Clear()
        {
            _inInternalChange = true;
            try
            {
                base.Clear();
            }
            finally
            {
                _inInternalChange = false;
            }
        }

        internal void RemoveAt(int index)
        {
            _inInternalChange = true;
            try
            {
                base.RemoveAt(index);
            }
            finally
            {
                _inInternalChange = false;
            }
        }

        #endregion

        #region Overrides

        protected override void OnInsert(int index, object value)
        {
            if (!_inInternalChange) 
                throw new InvalidOperationException("Readonly collection can't be modified.");
            
            base.OnInsert(index, value);
        }

        protected override void OnRemove(int index, object value)
        {
            if (!_inInternalChange) 
                throw new InvalidOperationException("Readonly collection can't be modified.");

            base.OnRemove(index, value);
        }


        protected override void OnClear()
        {
            if (!_inInternalChange) 
                throw new InvalidOperationException("Readonly collection can't be modified.");

            base.OnClear();
        }

        /// <summary>
        /// IList consumers see a fixed-size, read-only list because nothing public can change it,
        /// even though the model's internal calls still add and remove columns.
        /// </summary>
        bool IList.IsFixedSize
        {
            get { return true; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        #endregion
    }
}
