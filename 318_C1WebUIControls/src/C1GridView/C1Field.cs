/*
 * Adds grouping, aggregation, row merging and sorting settings to leaf grid fields, plus a sort
 * button in the header and a sort-direction marker beside it. Setters raise OnColumnChanged only
 * on a real change. GroupPos, where -1 means not grouped, travels in InnerState under "gp" and
 * comes back through RestoreStateFromJson. View state is a Triplet of the base state, the
 * GroupInfo state and the values from getRawValues, which are loaded back into _values.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using C1.Web.UI.Controls.C1GridView.Controls;

namespace C1.Web.UI.Controls.C1GridView
{
    public abstract class C1Field : C1BaseField
    {
        private const AggregateEnum DEF_AGGREGATE = AggregateEnum.None;
        private const bool DEF_ALLOWGROUP = true;
        private const RowMerge DEF_ROWMERGE = RowMerge.None;
        private const C1SortDirection DEF_SORTDIRECTION = C1SortDirection.NotSet;
        private const int DEF_GROUPPOS = -1;
        private const string DEF_SORTEXPRESSION = "";
        AggregateEnum _aggregate;
        private bool _allowGroup = true;
        RowMerge _rowMerge;
        C1SortDirection _sortDirection;
        /// <summary>
        /// -1 marks a column that is not grouped; Grouped tests against it.
        /// </summary>
        private int _groupPos = -1;
        /// <summary>
        /// Created by the GroupInfo getter; while null it is skipped by SetDirty, TrackViewState
        /// and SaveViewState.
        /// </summary>
        internal GroupInfo _groupInfo;
        private string _sortExpression = "";
        /// <summary>
        /// Replaced as a whole by the third view-state slot in LoadViewState.
        /// </summary>
        internal Hashtable _values = new Hashtable();

        [DefaultValue(true)]
        [Json(true, true, true)]
        public virtual bool AllowGroup
        {
            get { return _allowGroup; }
            set
            {
                if (_allowGroup != value)
                {
                    _allowGroup = value;
                    OnColumnChanged();
                }
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [NotifyParentProperty(true)]
        [Json(true, true, null)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public virtual GroupInfo GroupInfo
        {
            // Created on first read with this field as owner. It starts tracking at once if the
            // field already tracks view state, so later edits are saved.
            get
            {
                if (_groupInfo == null)
                {
                    _groupInfo = new GroupInfo();
                    _groupInfo.Owner = this;
                    if (IsTrackingViewState)
                        ((IStateManager)_groupInfo).TrackViewState();
                }
                return _groupInfo;
            }
        }

        [Json(true, true, AggregateEnum.None)]
        [DefaultValue(AggregateEnum.None)]
        public AggregateEnum Aggregate
        {
            get { return _aggregate; }
            set
            {
                if (_aggregate != value)
                {
                    _aggregate = value;
                    OnColumnChanged();
                }
            }
        }

        [Json(true, true, RowMerge.None)]
        [DefaultValue(RowMerge.None)]
        public RowMerge RowMerge
        {
            get { return _rowMerge; }
            set
            {
                if (_rowMerge != value)
                {
                    _rowMerge = value;
                    OnColumnChanged();
                }
            }
        }

        [DefaultValue(C1SortDirection.NotSet)]
        [Json(true, true, C1SortDirection.NotSet)]
        public C1SortDirection SortDirection
        {
            get { return _sortDirection; }
            set
            {
                if (_sortDirection != value)
                {
                    _sortDirection = value;
                    OnColumnChanged();
                }
            }
        }

        [DefaultValue("")]
        [Json(true, true, "")]
        [TypeConverter(typeof(System.Web.UI.Design.DataSourceViewSchemaConverter))]
        public virtual string SortExpression
        {
            get { return _sortExpression; }
            set
            {
                if (_sortExpression != value)
                {
                    _sortExpression = value;
                    OnColumnChanged();
                }
            }
        }

        internal bool Grouped
        {
            get { return GroupPos != -1; }
        }

        /// <summary>
        /// Set directly, with no OnColumnChanged, unlike the public settings.
        /// </summary>
        internal int GroupPos
        {
            get { return _groupPos; }
            set { _groupPos = value; }
        }

        #region Helpers

        /// <summary>
        /// Supplies the third view-state slot; null at this level, so a field stores no values
        /// unless a subclass overrides this.
        /// </summary>
        internal virtual object getRawValues()
        {
            return null;
        }

        #endregion

        #region IC1Field Members

        [LayoutAttribute(LayoutType.Layout)]
        public override Hashtable InnerState
        {
            // Adds "gp" only for grouped columns, e.g. GroupPos 0 gives gp = 0.
            // RestoreStateFromJson reads a missing key as -1.
            get
            {
                Hashtable state = base.InnerState;
                if (_groupPos != -1)
                    state["gp"] = _groupPos;
                return state;
            }
        }

        #endregion
        #region C1BaseField Members

        /// <summary>
        /// Every C1Field is a leaf of the column tree; assignments are ignored.
        /// </summary>
        internal override bool IsLeaf
        {
            get { return true; }
            set { }
        }

        #endregion

        #region Copy/Reset/Restore
        /// <summary>
        /// Copies through the setters, so each value that differs raises OnColumnChanged. GroupInfo
        /// is copied into this field's own instance, which is created if needed. GroupPos is not
        /// copied.
        /// </summary>
        protected override void CopyPropertiesFrom(C1BaseField other)
        {
            base.CopyPropertiesFrom(other);
            C1Field otherField = other as C1Field;
            if (otherField != null)
            {
                this.Aggregate = otherField.Aggregate;
                this.AllowGroup = otherField.AllowGroup;
                this.GroupInfo.CopyFrom(otherField.GroupInfo);
                this.RowMerge = otherField.RowMerge;
                this.SortDirection = otherField.SortDirection;
                this.SortExpression = otherField.SortExpression;
            }
        }

        /// <summary>
        /// A null table resets each setting to its default. Otherwise a missing entry falls back to
        /// its default, except GroupPos, which comes from the nested "InnerState" table and keeps
        /// its current value when that table is absent. Fields are set directly, so no change
        /// events fire.
        /// </summary>
        protected override void RestoreStateFromJson(object state)
        {
            base.RestoreStateFromJson(state);
            Hashtable h = (Hashtable)state;
            if (h == null)
            {
                _aggregate = AggregateEnum.None;
                _allowGroup = true;
                _groupPos = -1;
                _rowMerge = RowMerge.None;
                _sortDirection = C1SortDirection.NotSet;
                _sortExpression = "";
                return;
            }
            _allowGroup = h["AllowGroup"] != null ? (bool)h["AllowGroup"] : true;
            ((IJsonRestore)GroupInfo).RestoreStateFromJson(h["GroupInfo"]);
            _aggregate = h["Aggregate"] != null ? (AggregateEnum)h["Aggregate"] : AggregateEnum.None;
            if (h["InnerState"] != null)
            {
                Hashtable hInner = (Hashtable)h["InnerState"];
                _groupPos = hInner["gp"] != null ? (int)hInner["gp"] : -1;
            }
            _rowMerge = h["RowMerge"] != null ? (RowMerge)h["RowMerge"] : RowMerge.None;
            _sortDirection = h["SortDirection"] != null ? (C1SortDirection)h["SortDirection"] : C1SortDirection.NotSet;
            _sortExpression = h["SortExpression"] != null ? (string)h["SortExpression"] : "";
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Also marks GroupInfo dirty, if it exists, so its full state is saved next time.
        /// </summary>
        protected internal override void SetDirty()
        {
            base.SetDirty();
            if(_groupInfo != null)
                _groupInfo.SetDirty();
        }

        #endregion
        #region Protected Methods

        /// <summary>
        /// When the grid allows sorting, a "Sort" button is added after the base header content.
        /// With a HeaderImageUrl, the cell's last control is removed and an image button with that
        /// URL takes its place; otherwise a link button shows HeaderText.
        /// </summary>
        protected override void InitializeHeader(TableCell cell)
        {
            base.InitializeHeader(cell);
            C1GridView gridView = GridOwner;
            if (gridView != null && gridView.AllowSorting)
            {
                IButtonControl buttonControl;
                if (!string.IsNullOrEmpty(HeaderImageUrl))
                {
                    cell.Controls.RemoveAt(cell.Controls.Count - 1);
                    buttonControl = new C1ImageButton(gridView, gridView, gridView.CallbackSorting);
                    ((Image)buttonControl).ImageUrl = HeaderImageUrl;
                }
                else
                {
                    buttonControl = new C1LinkButton(gridView, gridView, gridView.CallbackSorting);
                    ((LinkButton)buttonControl).Text = HeaderText;
                }
                buttonControl.CausesValidation = false;
                // Pairs TravIdx with SortExpression, e.g. TravIdx 2 and "Name" give "2:Name".
                buttonControl.CommandArgument = string.Format("{0}:{1}", TravIdx, SortExpression);
                buttonControl.CommandName = "Sort";
                cell.Controls.Add((Control)buttonControl);
            }
        }

        /// <summary>
        /// Wraps the header content in a one-row, two-cell table: the left cell gets the existing
        /// content and the right cell a div whose CSS class marks the sort direction. With
        /// SortDirection NotSet the div has no class and no content. The base method runs last, on
        /// the rebuilt cell.
        /// </summary>
        protected override void PrepareHeaderCell(TableCell cell, int columnIndex)
        {
            HtmlGenericControl imgHolder = new HtmlGenericControl("div");
            if (SortDirection != C1.Web.UI.Controls.C1GridView.C1SortDirection.NotSet)
            {
                imgHolder.Attributes.Add("class", SortDirection == C1SortDirection.Ascending ? "C1ImageSortAsc" : "C1ImageSortDesc");
                imgHolder.InnerHtml = "&nbsp";
            }

            Table innerTable = new Table();
            innerTable.Attributes.Add("cellpadding", "0");
            innerTable.Attributes.Add("cellspacing", "0");
            TableRow row = new TableRow();
            innerTable.Rows.Add(row);
            TableCell innerCell = new TableCell();
            row.Cells.Add(innerCell);
            TableCell innerCell2 = new TableCell();
            row.Cells.Add(innerCell2);
            innerCell2.Controls.Add(imgHolder);
            // Adding a control to another collection removes it from the cell, so taking
            // Controls[0] repeatedly empties the cell; a cell without controls has its Text copied
            // instead.
            if (cell.HasControls())
            {
                while (cell.Controls.Count > 0) innerCell.Controls.Add(cell.Controls[0]);
            }
            else
                innerCell.Text = cell.Text;
            cell.Controls.Add(innerTable);
            base.PrepareHeaderCell(cell, columnIndex);
        }

        /// <summary>
        /// A null slot leaves that part untouched. GroupInfo state loads through the getter, which
        /// creates it if needed.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                Triplet triplet = (Triplet)savedState;
                if (triplet.First != null)
                    base.LoadViewState(triplet.First);
                if (triplet.Second != null)
                    ((IStateManager)GroupInfo).LoadViewState(triplet.Second);
                if (triplet.Third != null)
                    this._values = (Hashtable)triplet.Third;
            }
        }

        /// <summary>
        /// Returns null when all three parts are null, so the field adds nothing to view state.
        /// </summary>
        protected override object SaveViewState()
        {
            Triplet triplet = new Triplet();
            triplet.First = base.SaveViewState();
            triplet.Second = _groupInfo != null ? ((IStateManager)_groupInfo).SaveViewState() : null;
            triplet.Third = this.getRawValues();
            if (triplet.First != null || triplet.Second != null || triplet.Third != null)
                return triplet;

            return null;
        }

        /// <summary>
        /// GroupInfo created after this call starts tracking in its getter instead.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            if (_groupInfo != null)
                ((IStateManager)_groupInfo).TrackViewState(); 
        }

        #endregion
    }
}
