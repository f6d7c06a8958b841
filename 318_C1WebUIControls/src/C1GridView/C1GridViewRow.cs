namespace C1.Web.UI.Controls.C1GridView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Data;
    using System.Security.Permissions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

	using C1.Web.UI.Controls.C1GridView.Data;

    /// <summary>
    /// Represents a single row within a <see cref="C1GridView"/> control and enables setting additional options for a row.
    /// </summary>
    [PersistChildren(false)]
    [DefaultProperty("Cells")]
    [ParseChildren(true, "Cells")]
    [ToolboxItem(false)]
    public class C1GridViewRow : TableRow, IDataItemContainer, INamingContainer
    {
        #region ** fields

        /// <summary>
        /// Indicates whether attributes should be cleared or no.
        /// </summary>
        private bool _clearAttributes;
        /// <summary>
        /// Holds custom style for the row.
        /// </summary>
        private TableItemStyle _customStyle;
        /// <summary>
        /// Holds data item object associated with the row.
        /// </summary>
        private object _dataItem;
        /// <summary>
        /// Holds the index of the row's data item.
        /// </summary>
        private int _dataItemIndex;
        /// <summary>
        /// Holds the index of the row.
        /// </summary>
        private int _rowIndex;
        /// <summary>
        /// Holds the type of the row.
        /// </summary>
        private C1GridViewRowType _rowType;
        /// <summary>
        /// Holds the state of the row.
        /// </summary>
        private C1GridViewRowState _rowState;
        /// <summary>
        /// An arbitrary integer that is not used internally.
        /// </summary>
        private int _tag;

        /// <summary>
        /// Provides a reference to the owner C1GridView.
        /// </summary>
        internal C1GridView _owner;

        #endregion

        #region ** constructor

        /// <summary>
        /// Style created through CreateControlStyle; it suppresses all style attributes when the
        /// owning row has ClearAttributes set.
        /// </summary>
        private class C1GridItemControlStyle : TableItemStyle
        {
            public C1GridItemControlStyle(StateBag bag)
                : base(bag)
            { }

            public override void AddAttributesToRender(System.Web.UI.HtmlTextWriter writer, System.Web.UI.WebControls.WebControl owner)
            {
                // The owner is cast to C1GridViewRow without a check, so this style may only be
                // attached to rows of this type.
                if (!((C1GridViewRow)owner).ClearAttributes)
                    base.AddAttributesToRender(writer, owner);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GridViewRow"/> class using the specified row index, data-item index, and
        /// type of row plus the <see cref="C1GridViewRowState"/>.
        /// </summary>
        /// <param name="rowIndex">
        /// The row index of the new <see cref="C1GridViewRow"/> in the <see cref="C1GridView"/> control.
        /// </param>
        /// <param name="dataItemIndex">
        /// The index of the new <see cref="C1GridViewRow"/> in the <see cref="IDataSource"/> control.
        /// </param>
        /// <param name="rowType">
        /// One of the <see cref="C1GridViewRowType"/> values, 
        ///  indicating the type of row to create.
        /// </param>
        /// <param name="rowState">
        /// A bitwise combination of the values of the <see cref="C1GridViewRowState"/> enumeration, indicating the state of the new row.
        /// </param>
        public C1GridViewRow(int rowIndex, int dataItemIndex, C1GridViewRowType rowType, C1GridViewRowState rowState)
            :
            this(rowIndex, dataItemIndex, rowType, rowState, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1GridViewRow"/> class using the specified row index, data-item index, and
        /// type of row plus the <see cref="C1GridViewRowState"/> passed the custom style of the row to create.
        /// </summary>
        /// <param name="rowIndex">
        /// The row index of the new <see cref="C1GridViewRow"/> in the <see cref="C1GridView"/> control.
        /// </param>
        /// <param name="dataItemIndex">
        /// The index of the new <see cref="C1GridViewRow"/> in the <see cref="IDataSource"/> control.
        /// </param>
        /// <param name="rowType">One of the <see cref="C1GridViewRowType"/> values, 
        /// indicating the type of row to create.</param>
        /// <param name="rowState">A bitwise combination of the values of the 
        /// <see cref="C1GridViewRowState"/> enumeration, indicating the state of the new row.</param>
        /// <param name="customStyle"></param>
        internal C1GridViewRow(int rowIndex, int dataItemIndex, C1GridViewRowType rowType, C1GridViewRowState rowState, TableItemStyle customStyle)
        {
            // RowState and RowType may be replaced later through SetRowState and SetRowType; the
            // index fields have no setter after construction.
            _rowIndex = rowIndex;
            _dataItemIndex = dataItemIndex;
            _rowType = rowType;
            _rowState = rowState;
            _customStyle = customStyle;

			// Only group header and footer rows get a fixed ID, built by makeID, such as "GH5" for
			// a group header at row index 5; other rows keep the ID assigned by the control tree.
			if (rowType == C1GridViewRowType.GroupFooter || rowType == C1GridViewRowType.GroupHeader)
				this.ID = makeID(rowIndex, rowType);
        }

        /// <summary>
        /// Creates a copy of the given object.
        /// </summary>
        /// <param name="row"></param>
        internal C1GridViewRow(C1GridViewRow row):
            this(row.RowIndex, row.DataItemIndex, row.RowType, row.RowState, row.CustomStyle)
        {

        }

        /// <summary>
        /// Minus one until a level is assigned.
        /// </summary>
        internal int _nodeLevel = -1;

        #endregion

        #region ** properties

		/// <summary>
		/// This property is <b>obsolete</b> and should not be used any more.<br/>Please, define the <b>AllowAutoResize</b> property of C1GridView for the same purposes.
		/// </summary>
		[Obsolete("There is no need to use this property anymore. The autosizing feature is used by C1GridView automatically in scrolling mode.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool AllowAutoSize
		{
			get
			{
				// Always reports true and the setter discards the value; kept only so existing
				// markup that sets it still compiles.
				return true;
			}
			set
			{

			}
		}

        /// <summary>
        /// Gets the underlying data item associated with a row of a 
        /// <see cref="C1GridView" /> control.
        /// </summary>
        /// <value></value>
        /// <returns>The underlying data item associated with a row of a 
        /// <see cref="C1GridView"/> control.</returns>
        public virtual object DataItem
        {
            get
            {
                // Any exception during the lookup yields null, so a failed data-source lookup is
                // indistinguishable from a missing item.
                try
                {
                    // An item set explicitly wins over the lookup through data keys.
                    if (_dataItem != null)
                        return _dataItem;
                    if (_owner == null)
                        return null;
                    if (_owner.DataKeys == null)
                        return null;

                    // The data key is looked up by row index, not by DataItemIndex; rows outside
                    // the DataKeys range have no item.
                    if (_rowIndex < 0 || _rowIndex >= _owner.DataKeys.Count)
                        return null;

                    IList dataSource = _owner.GetDataSourceList() as IList;
                    if (dataSource == null)
                        return null;

                    DataSourceHelper dataHelper = new DataSourceHelper(dataSource);

                    // The row's data key is used to locate the record by position; when no record
                    // matches, null is returned.
                    if (!dataHelper.SetKeyValue(_owner.DataKeyNames, _owner.DataKeys[_rowIndex]))
                        return null;

                    // The located position is checked against the list bounds before indexing.
                    if (dataHelper.Position < 0 || dataHelper.Position >= dataSource.Count)
                        return null;

                    return dataSource[dataHelper.Position];
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                _dataItem = value;
            }
        }

        /// <summary>
        /// Gets the data source index associated with a row in 
        /// a <see cref="C1GridView"/> control.
        /// </summary>
        /// <value></value>
        /// <returns>The data source index associated with a row in 
        /// a <see cref="C1GridView"/> control. If inserting, there will
        /// be a -1 returned.</returns>
        public virtual int DataItemIndex
        {
            get
            {
                return _dataItemIndex;
            }
        }

        /// <summary>
        /// Gets the index of the row in a <see cref="C1GridView"/> control.
        /// </summary>
        /// <value></value>
        /// <returns>The index of this row in a <see cref="C1GridView"/> control.</returns>
        public virtual int RowIndex
        {
            get
            {
                return _rowIndex;
            }
        }

        /// <summary>
        /// Gets the type of row (rows within the header, pager, footer, and data row).
        /// </summary>
        /// <value></value>
        /// <returns>One of the <see cref="C1GridViewRowType"/> values.</returns>
        public virtual C1GridViewRowType RowType
        {
            get
            {
                return _rowType;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1GridViewRowState"/> value describing the row state or states.
        /// </summary>
        /// <value></value>
        /// <returns>One or more of the <see cref="C1GridViewRowState"/> values.</returns>
        public virtual C1GridViewRowState RowState
        {
            get
            {
                return _rowState;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this row is fixed.
        /// </summary>
        /// <value></value>
        /// <returns>True if this row is fixed.</returns>
        [DefaultValue(false)]
        public bool Fixed
        {
            // A value never set reads as false without writing anything into view state.
            get { return (bool)(ViewState["Fixed"] ?? false); }
            set { ViewState["Fixed"] = value; }
        }

        #endregion

        #region ** methods

        /// <summary>
        /// Creates the view state object that stores the style and attributes of a row.
        /// </summary>
        /// <returns>A <see cref="Style"/> that contains the view state and styles of a row.</returns>
        protected override Style CreateControlStyle()
        {
            return new C1GridItemControlStyle(ViewState);
        }

        /// <summary>
        /// Bubbles the event from a child control (such as a button) to the <see cref="C1GridView"/> control and raises a 
        /// <see cref="C1GridView.RowCommand"/> event.
        /// </summary>
        /// <param name="source">The source of the bubbled event.</param>
        /// <param name="args">
        /// An <see cref="EventArgs"/> that contains the information about the bubbled event.
        /// </param>
        /// <returns></returns>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            // Command events are wrapped as grid command events and bubbled once; the source check
            // keeps a row from rewrapping an event another row already raised.
            if (args is CommandEventArgs && !(source is C1GridViewRow))
            {
                C1GridViewCommandEventArgs eceArgs = new C1GridViewCommandEventArgs(this, source, (CommandEventArgs)args);
                RaiseBubbleEvent(this, eceArgs);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Renders the <see cref="C1GridViewRow"/> control to the specified 
        /// HTML writer object.
        /// </summary>
        /// <param name="writer">An <see cref="HtmlTextWriter"/> that represents the output stream to render HTML into on the client.</param>
        protected override void Render(HtmlTextWriter writer)
        {
			List<string> cssClasses = new List<string>();
			// Filter, header, footer and pager rows do not get the shared C1Row class; every other
			// row type does.
			if (RowType != C1GridViewRowType.Filter && RowType != C1GridViewRowType.Header && RowType != C1GridViewRowType.Footer && RowType != C1GridViewRowType.Pager)
				cssClasses.Add("C1Row");
			switch (RowType)
			{
				case C1GridViewRowType.DataRow:
					if ((RowState & C1GridViewRowState.Alternate) > 0)
						cssClasses.Add("C1AlternatingItems");
					if ((RowState & C1GridViewRowState.Selected) > 0)
						cssClasses.Add("C1Selected");
					if ((RowState & C1GridViewRowState.Edit) > 0)
						cssClasses.Add("C1EditRow");
					// For data rows the user CssClass is added here and again after the switch, so
					// it appears twice in the output.
					if (!string.IsNullOrEmpty(this.CssClass))
						cssClasses.Add(this.CssClass);
					break;
				case C1GridViewRowType.EmptyDataRow:
					cssClasses.Add("C1EmptyRow");
					break;
				case C1GridViewRowType.Filter:
					cssClasses.Add("C1FilterRow");
					break;
				case C1GridViewRowType.Footer:
					cssClasses.Add("C1FooterRow");
					break;
				case C1GridViewRowType.GroupFooter:
					cssClasses.Add("C1GroupFooterRow");
					break;
				case C1GridViewRowType.GroupHeader:
					cssClasses.Add("C1GroupHeaderRow");
					break;
				case C1GridViewRowType.Header:
					cssClasses.Add("C1Heading");
					break;
				case C1GridViewRowType.Pager:
					cssClasses.Add("C1PagerRow");
					break;
				default:
					// An unlisted row type renders no built-in class at all, only the user
					// CssClass added below.
					cssClasses.Clear();
					break;
			}
			if (!string.IsNullOrEmpty(this.CssClass))
				cssClasses.Add(this.CssClass);
			// CssClass is overwritten with the combined list, so each call to Render adds the
			// built-in classes on top of what the previous call wrote.
			this.CssClass = string.Join(" ", cssClasses.ToArray());
            base.Render(writer);
        }
        
        /// <summary>
        /// Gets a vaue that indicates whether attributes should be cleared or no.
        /// </summary>
        internal bool ClearAttributes
        {
            get
            {
                return _clearAttributes;
            }
        }

        /// <summary>
        /// Gets the custom style for the row.
        /// </summary>
        internal TableItemStyle CustomStyle
        {
            get
            {
                return _customStyle;
            }
        }

        /// <summary>
        /// An arbitrary integer that is not used internally.
        /// </summary>
        internal int Tag
        {
            get
            {
                return _tag;
            }

            set
            {
                _tag = value;
            }
        }

        /// <summary>
        /// Adds the level after a dash, for example makeID(3, GroupHeader, 2) gives "GH3-2".
        /// </summary>
        internal static string makeID(int itemIndex, C1GridViewRowType rowType, int level)
        {
            return string.Format("{0}-{1}", makeID(itemIndex, rowType), level);
        }

        internal static string makeID(int itemIndex, C1GridViewRowType rowType)
        {
            // Row types other than group header and group footer yield an empty string.
            string id = string.Empty;
            switch (rowType)
            {
                case C1GridViewRowType.GroupFooter:
                    id = "GF" + itemIndex.ToString();
                    break;
                case C1GridViewRowType.GroupHeader:
                    id = "GH" + itemIndex.ToString();
                    break;
            }
            return id;
        }

        internal void SetRowState(C1GridViewRowState rowState)
        {
            _rowState = rowState;
        }

		internal void SetRowType(C1GridViewRowType rowType)
		{
			_rowType = rowType;
		}

        internal void setOwner(C1GridView owner)
        {
            _owner = owner;
        }

        #region IDataItemContainer Members

        /// <summary>
        /// Explicit IDataItemContainer members let data-binding expressions reach the row;
        /// DisplayIndex maps to RowIndex.
        /// </summary>
        object System.Web.UI.IDataItemContainer.DataItem
        {
            get { return DataItem; }
        }

        int System.Web.UI.IDataItemContainer.DataItemIndex
        {
            get { return DataItemIndex; }
        }

        int System.Web.UI.IDataItemContainer.DisplayIndex
        {
            get { return RowIndex; }
        }

        #endregion

        #endregion

    }

    #region C1GridViewRowCollection

    /// <summary>
    /// Represents the collection of <see cref="C1GridViewRow"/> objects in a <see cref="C1GridView"/> control.
    /// </summary>
    public class C1GridViewRowCollection: ICollection
    {
        /// <summary>
        /// Private list of rows managed by this collection.
        /// </summary>
        private ArrayList List = new ArrayList();

        /// <summary>
        /// Gets the row at the specified index in the collection.
        /// </summary>
        /// <value></value>
        /// <returns>The <see cref="C1GridViewRow"/> object at the specified index of 
        /// the collection.</returns>
        public C1GridViewRow this[int index]
        {
            get
            {
                // The cast throws if a non-row object was stored through the indexer's setter.
                return (C1GridViewRow)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Copies the entire <see cref="C1GridViewRowCollection"/> collection to an 
        /// <see cref="Array"/> starting at the specified index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> to receive the items
        /// in the collection.</param>
        /// <param name="index">The zero-based index in the destination <see cref="Array"/> to begin placing the items.</param>
        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        /// <value></value>
        /// <returns>The number of rows contained in the collection.</returns>
        public int Count
        {
            get
            {
                return List.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized (thread safe).
        /// </summary>
        /// <value></value>
        /// <returns>True, if access to collection is synchronized (thread safe) otherwise, false.</returns>
        public bool IsSynchronized
        {
            get
            {
                return List.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// An <see cref="Object"/> that can be used to synchronize access to the collection.
        /// </returns>
        public object SyncRoot
        {
            get
            {
                return List.SyncRoot;
            }
        }

        /// <summary>
        /// Gets an <see cref="IEnumerator"/> object that can be used to iterate the collection.
        /// </summary>
        /// <returns>
        /// An <see cref="IEnumerator"/> for the collection.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        /// <summary>
        /// Adds a new row to the collection.
        /// </summary>
        /// <param name="item">
        /// A <see cref="C1GridViewRow"/> that represents the new row to add to the collection.
        /// </param>
        internal void Add(C1GridViewRow item)
        {
            List.Add(item);
        }

        /// <summary>
        /// Clears all entries in the collection.
        /// </summary>
        internal void Clear()
        {
            List.Clear();
        }
    }
    #endregion
}
