/*
 * Defines the abstract base for every C1GridView column. Simple settings live in private fields,
 * and each setter calls OnColumnChanged only when the value actually changes. The four cell styles
 * are created only when first read, and their view state is saved alongside the base state in a
 * five-slot array. InnerState and RestoreStateFromJson carry that view state, plus the column's
 * traversal indices, to and from the client as a hashtable. At render time the grid calls
 * InitializeCell to fill a cell and then PrepareCell to style it. GridOwner climbs the owner chain
 * to reach the grid.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace C1.Web.UI.Controls.C1GridView
{

    /// <summary>
    /// This is the base class for all column types used in the C1GridView control.
    /// 
    /// This class provides basic column definition and behavior properties.
    /// 
    /// You must inherit from this class to implement a custom field type that 
    /// can used with the C1GridView control.
    /// </summary>
    public abstract class C1BaseField : ViewStateClass, IOwnerable, IC1GridViewOwnerable, ICloneable, System.Web.UI.IDataSourceViewSchemaAccessor, IJsonRestore, ICreateable
    {
		#region fields
        /// <summary>
        /// These defaults are used in three places: the DefaultValue and Json attributes, the field
        /// initializers, and RestoreStateFromJson when a key is missing or the state is null.
        /// </summary>
        private const bool DEF_ALLOWMOVE = true;
        private const bool DEF_ALLOWSIZING = true;
        private const bool DEF_FIXED = false;
        private const bool DEF_VISIBLE = true;
        private const string DEF_ACCESSIBLEHEADERTEXT = "";
        private const string DEF_FOOTERTEXT = "";
        private const string DEF_HEADERIMAGEURL = "";
        private const string DEF_HEADERTEXT = "";

        /// <summary>
        /// These are null until their property getter first runs. SaveViewState, TrackViewState,
        /// SetDirty and GetCompoundStyle all treat null as "no style set".
        /// </summary>
        internal TableItemStyle _footerStyle;
        internal TableItemStyle _headerStyle;
        internal TableItemStyle _itemStyle;
        internal TableItemStyle _controlStyle;

        private string _accessibleHeaderText = DEF_ACCESSIBLEHEADERTEXT;
        private bool _allowMove = DEF_ALLOWMOVE;
        private bool _allowSizing = DEF_ALLOWSIZING;
        private bool _fixed = DEF_FIXED;
        private string _footerText = DEF_FOOTERTEXT;
        private string _headerImageUrl = DEF_HEADERIMAGEURL;
        private string _headerText = DEF_HEADERTEXT;
        private bool _visible = DEF_VISIBLE;
        /// <summary>
        /// Stores only the parent's part of visibility. The ParentVisibility getter combines it
        /// with Visible.
        /// </summary>
        private bool _parentVisibility = true;

        /// <summary>
        /// -1 means the index has not been captured yet. It is set the first time InnerState is
        /// read, or restored from the "oti" key.
        /// </summary>
        private int _originalTravIdx = -1;

        private int _colTagIdx = -1;

        /// <summary>
        /// Holds at most one handler, because the ColumnChanged add accessor ignores any later
        /// subscriber.
        /// </summary>
        private EventHandler _columnChanged;

        private ColumnState _columnState;
        private bool _isLeaf;
        private int _linearIndex = -1;
        private C1BaseFieldCollection _owner;
        private IOwnerable _topmostOwner;
        private object _dataSourceViewSchema;
		#endregion

        public C1BaseField()
        {
        }

        /// <summary>
        /// Derived classes return a new, empty instance of their own concrete type. Clone and
        /// ICreateable.CreateInstance rely on it to produce the right subclass.
        /// </summary>
        protected abstract C1BaseField CreateColumn();

        #region public
        [Json(true, true, DEF_ACCESSIBLEHEADERTEXT), DefaultValue(DEF_ACCESSIBLEHEADERTEXT), NotifyParentProperty(true)]
        public virtual string AccessibleHeaderText
        {
            get { return _accessibleHeaderText; }
            set
            {
                // Comparing first means that assigning the same value again does not raise
                // ColumnChanged. Every simple setter below follows this pattern.
                if (_accessibleHeaderText != value)
                {
                    _accessibleHeaderText = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Determines whether the column will be auto-Sizing (in scrolling mode).
        /// </summary>
        [Obsolete("There is no need to use this property anymore. The autosizing feature is used by C1GridView automatically in scrolling mode.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual bool AllowAutoSize
        {
            // Always reports true, and the setter discards the value, so setting this has no
            // effect.
            get{ return true; }
            set {  }
        }

        /// <summary>
        /// Indicates whether the column's position can be changed by the end user.
        /// </summary>
        [Json(true, true, DEF_ALLOWMOVE), DefaultValue(DEF_ALLOWMOVE), NotifyParentProperty(true)]
        public virtual bool AllowMove
        {
            get { return _allowMove; }
            set
            {
                if (_allowMove != value)
                {
                    _allowMove = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Indicates whether the column can be resized by the end user.
        /// </summary>
        [Json(true, true, DEF_ALLOWSIZING), DefaultValue(DEF_ALLOWSIZING), NotifyParentProperty(true)]
        public virtual bool AllowSizing
        {
            get { return _allowSizing; }
            set
            {
                if (_allowSizing != value)
                {
                    _allowSizing = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Indicates the client type corresponding to this column
        /// </summary>
        [JsonAttribute(true), Layout(LayoutType.None), EditorBrowsable(EditorBrowsableState.Never),
            Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ClientType
        {
            get
            {
                // Builds "KnownName:" when the concrete type is in the collection's known-type
                // list. Otherwise it builds "KnownAncestorName:AssemblyQualifiedName", so the
                // client can use a known base while the full type identifies the subclass.
                Type t = this.GetType();

                string knownTypeName = t.Name;
                string unknownTypeName = String.Empty;

                if (C1BaseFieldCollection._knownStringTypes.IndexOf(knownTypeName) < 0)
                {
                    // find a known ancestor type
                    knownTypeName = String.Empty;
                    unknownTypeName = t.AssemblyQualifiedName;

                    // Walks up the base types, stopping before object. The first ancestor found in
                    // the known list wins.
                    while ((t = t.BaseType) != typeof(object))
                    {
                        if ((C1BaseFieldCollection._knownStringTypes.IndexOf(t.Name) >= 0))
                        {
                            knownTypeName = t.Name;
                            break;
                        }
                    }
                    // Throws when no ancestor is known, because the client would have no type to
                    // build.
                    if (knownTypeName.Length == 0)
                        throw new InvalidOperationException( // this way, it's easier to troubleshoot
                            String.Format("{0}: can't find appropriate base type.", unknownTypeName));
                }
                return String.Format("{0}:{1}", knownTypeName, unknownTypeName);
            }
        }
        /// <summary>
        /// Indicates the style properties of the Web server control when it is rendered.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true), Browsable(false)]
        public TableItemStyle ControlStyle
        {
            get
            {
                // Created lazily. If view state is already being tracked, the new style starts
                // tracking at once, so changes made to it are saved. The other style getters
                // follow the same pattern.
                if (_controlStyle == null)
                {
                    _controlStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)_controlStyle).TrackViewState();
                }
                return _controlStyle;
            }
        }
        /// <summary>
        /// Indicates whether the column is frozen.
        /// </summary>
        [Json(true, true, DEF_FIXED), DefaultValue(DEF_FIXED), NotifyParentProperty(true)]
        public virtual bool Fixed
        {
            get { return _fixed; }
            set
            {
                if (_fixed != value)
                {
                    _fixed = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Indicates the style properties of the column footer.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true), Browsable(false)]
        public virtual TableItemStyle FooterStyle
        {
            get
            {
                if (_footerStyle == null)
                {
                    _footerStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)_footerStyle).TrackViewState();
                }
                return _footerStyle;
            }
        }
        /// <summary>
        /// Indicates the text to display in the footer item of a column.
        /// </summary>
        [Json(true, true, DEF_FOOTERTEXT), DefaultValue(DEF_FOOTERTEXT), NotifyParentProperty(true)]
        public virtual string FooterText
        {
            get { return _footerText; }
            set
            {
                if (_footerText != value)
                {
                    _footerText = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Indicates the URL for the image to display in the header item of the column.
        /// </summary>
        [Json(true, true, DEF_HEADERIMAGEURL), DefaultValue(DEF_HEADERIMAGEURL), NotifyParentProperty(true)]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public virtual string HeaderImageUrl
        {
            get { return _headerImageUrl; }
            set
            {
                if (_headerImageUrl != value)
                {
                    _headerImageUrl = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Gets the style properties of the column header.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true), Browsable(false)]
        public virtual TableItemStyle HeaderStyle
        {
            get
            {
                if (_headerStyle == null)
                {
                    _headerStyle = new TableItemStyle();
                    if (IsTrackingViewState) 
                        ((IStateManager)_headerStyle).TrackViewState();
                }
                return _headerStyle;
            }
        }
        /// <summary>
        /// Indicates the text displayed in the header item of a column.
        /// </summary>
        [Json(true, true, DEF_HEADERTEXT), DefaultValue(DEF_HEADERTEXT), NotifyParentProperty(true)]
        public virtual string HeaderText
        {
            get { return _headerText; }
            set
            {
                if (_headerText != value)
                {
                    _headerText = value;
                    OnColumnChanged();
                }
            }
        }
        /// <summary>
        /// Indicates the Style properties of the cells in the column.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty),
        NotifyParentProperty(true), Browsable(false)]
        public virtual TableItemStyle ItemStyle
        {
            get
            {
                if (_itemStyle == null)
                {
                    _itemStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)_itemStyle).TrackViewState();
                }
                return _itemStyle;
            }
        }

        /// <summary>
        /// Returns true only when both the parent flag and this column's own Visible are true. The
        /// setter writes only the parent flag, so Visible stays untouched.
        /// </summary>
        internal bool ParentVisibility
        {
            get { return _parentVisibility && Visible; }
            set { _parentVisibility = value; }
        }

        /// <summary>
        /// Indicates whether the column is rendered
        /// </summary>
        [Json(true, true, DEF_VISIBLE), DefaultValue(DEF_VISIBLE)]
        public virtual bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnColumnChanged();
                }
            }
        }

        #region IDataKeysControl Members

        /// <summary>
        /// Retrieve the editable and read-only fields from the cell parameter, and populates the specified
        /// the dictionary.
        /// </summary>
        /// <param name="cell"><see cref="T:System.Web.UI.WebControls.TableCell"></see> that represents a cell in a row data-bound control.</param>
        /// <param name="rowType"><see cref="C1GridViewRowType"></see> enumeration that specifies the type of row the cell that contains the specified field is contained in.</param>
        public virtual void ExtractValuesFromCell(TableCell cell, IOrderedDictionary values,
            C1GridViewRowType rowType, C1GridViewRowState rowState, bool includeReadonly)
        {
        }

        #endregion

        public override string ToString()
        {
            return HeaderText;
        }

        #endregion

        /// <summary>
        /// An empty array also yields true, since TrueForAll holds vacuously.
        /// </summary>
        internal static bool AllIsNull(object[] values)
        {
            return Array.TrueForAll<object>(values, value => value == null);
        }

        #region protected
        /// <summary>
        /// Copies the properties of the specified <see cref="C1BaseField"></see> object.
        /// </summary>
        /// <param name="other">A <see cref="C1BaseField"></see> object.</param>
        protected virtual void CopyPropertiesFrom(C1BaseField other)
        {
            // Each assignment goes through a property setter, so ColumnChanged fires for every
            // value that actually differs. Derived classes extend this and call the base version.
            AccessibleHeaderText = other.AccessibleHeaderText;
            AllowMove = other.AllowMove;
            AllowSizing = other.AllowSizing;
            // CopyFrom copies only the properties that are set on the source style. Resetting
            // first makes the target match the source exactly instead of keeping leftover values.
            // Reading other's style properties also creates those styles on the source.
            ControlStyle.Reset();
            ControlStyle.CopyFrom(other.ControlStyle);
            Fixed = other.Fixed;
            FooterStyle.Reset();
            FooterStyle.CopyFrom(other.FooterStyle);
            FooterText = other.FooterText;
            HeaderImageUrl = other.HeaderImageUrl;
            HeaderStyle.Reset();
            HeaderStyle.CopyFrom(other.HeaderStyle);
            HeaderText = other.HeaderText;
            ItemStyle.Reset();
            ItemStyle.CopyFrom(other.ItemStyle);
            Visible = other.Visible;
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeHeader(TableCell cell)
        {
            // A header image takes precedence over header text. When an image URL is set,
            // HeaderText is not rendered at all.
            if (!string.IsNullOrEmpty(HeaderImageUrl))
            {
                Image headerImage = new Image();
                // Emits an empty alt attribute rather than leaving the attribute out.
                headerImage.GenerateEmptyAlternateText = true;
                headerImage.ImageUrl = HeaderImageUrl;

                cell.Controls.Add(headerImage);
            }
            else
            {
                // An empty header gets a non-breaking space so the cell still renders with
                // content.
                cell.Text = HeaderText.Length == 0 ? "&nbsp;" : HeaderText;
            }
        }

        protected virtual void OnColumnChanged()
        {
            if (this._columnChanged != null) this._columnChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marks only the styles that already exist. Styles that were never created have nothing to
        /// save.
        /// </summary>
        protected internal override void SetDirty()
        {
            base.SetDirty();

            if (_controlStyle != null) _controlStyle.SetDirty();
            if (_footerStyle != null) _footerStyle.SetDirty();
            if (_headerStyle != null) _headerStyle.SetDirty();
            if (_itemStyle != null) _itemStyle.SetDirty();
        }

        protected virtual Unit GetDefaultScrollWidth()
        {
            // Fallback width used by Width in split mode. Derived columns can override it to
            // supply their own default.
            return GridOwner.DefaultColumnWidth;
        }

        #region ViewState
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] states = (object[])savedState;
                // Each slot is read only if the array is long enough, so a shorter saved array
                // simply leaves the later styles alone. The slot order (base, footer, header,
                // item, control) must match SaveViewState.
                int baseStateLength = states.Length;

                if (baseStateLength > 0 && states[0] != null)
                    base.LoadViewState(states[0]);
                if (baseStateLength > 1 && states[1] != null)
                    ((IStateManager)FooterStyle).LoadViewState(states[1]);
                if (baseStateLength > 2 && states[2] != null)
                    ((IStateManager)HeaderStyle).LoadViewState(states[2]);
                if (baseStateLength > 3 && states[3] != null)
                    ((IStateManager)ItemStyle).LoadViewState(states[3]);
                if (baseStateLength > 4 && states[4] != null)
                    ((IStateManager)ControlStyle).LoadViewState(states[4]);
            }
        }

        protected override object SaveViewState()
        {
            // Keep this slot order in step with LoadViewState. A style that was never created
            // contributes null.
            object[] state = new object[] {
                base.SaveViewState(),
                (_footerStyle == null) ? null : ((IStateManager)_footerStyle).SaveViewState(),
                (_headerStyle == null) ? null : ((IStateManager)_headerStyle).SaveViewState(),
                (_itemStyle == null) ? null : ((IStateManager)_itemStyle).SaveViewState(),
                (_controlStyle == null) ? null : ((IStateManager)_controlStyle).SaveViewState()
            };

            // Returns null when all five slots are null, so an unchanged column adds nothing to
            // view state and InnerState omits its "vs" entry.
            return (AllIsNull(state)) ? null : state;
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();

            // Only styles that already exist are tracked here. Styles created later start tracking
            // inside their getters.
            if (_controlStyle != null) ((IStateManager)_controlStyle).TrackViewState();
            if (_footerStyle != null) ((IStateManager)_footerStyle).TrackViewState();
            if (_headerStyle != null) ((IStateManager)_headerStyle).TrackViewState();
            if (_itemStyle != null) ((IStateManager)_itemStyle).TrackViewState();
        }
        #endregion
        #endregion

        #region internal
        internal C1BaseField Clone()
        {
            // CreateColumn supplies an instance of the concrete subclass, and CopyPropertiesFrom
            // then fills it, so derived overrides of both carry their own settings over.
            C1BaseField newColumn = CreateColumn();
            newColumn.CopyPropertiesFrom(this);

            return newColumn;
        }
        internal virtual TableItemStyle GetCompoundStyle(CompoundStyle style)
        {
            // Always returns a new, independent style, never null, so callers may merge it without
            // checking. A style that was never created yields an empty result.
            TableItemStyle result = new TableItemStyle();
            // Filter has no case here, so the base class returns an empty style for it. Derived
            // classes may override this to supply one.
            switch (style)
            {
                case CompoundStyle.Footer:
                    if (this._footerStyle != null)
                        result.CopyFrom(this._footerStyle);
                    break;
                case CompoundStyle.Header:
                    if (this._headerStyle != null)
                        result.CopyFrom(this._headerStyle);
                    break;
                case CompoundStyle.Item:
                    if (this._itemStyle != null)
                        result.CopyFrom(this._itemStyle);
                    break;
                case CompoundStyle.Control:
                    if (this._controlStyle != null)
                        result.CopyFrom(this._controlStyle);
                    break;
            }
            return result;
        }

        internal enum CompoundStyle { Footer, Header, Item, Control, Filter }

        protected internal virtual void InitializeCell(TableCell cell, int columnIndex, C1GridViewRowType rowType,
            C1GridViewRowState rowState)
        {
            // Runs the derived column's per-cell setup hook before the content is written for each
            // row type. Data rows fall through without content here, leaving them to derived
            // overrides.
            this.Initialize();

            switch (rowType)
            {
                case C1GridViewRowType.Header:
                case C1GridViewRowType.GroupColumn:
                    this.InitializeHeader(cell);
                    break;
                case C1GridViewRowType.Filter:
                    cell.Text = "&nbsp";
                    break;
                case C1GridViewRowType.Footer:
                    // An empty or null footer text becomes a non-breaking space.
                    cell.Text = String.IsNullOrEmpty(this.FooterText) ? "&nbsp;" : this.FooterText;
                    break;
                case C1GridViewRowType.GroupArea:
                    break;
            }
        }
        protected internal virtual void PrepareCell(TableCell cell, int columnIndex, C1GridViewRow row, 
            C1GridViewRowType rowType, C1GridViewRowState rowState)
        {
            // Split (scrolling) mode needs explicit cell heights and tab order. Cells use the
            // row's height, or the grid's default when the row height is empty.
            if (this.GridOwner.IsSpliting)
            {
                if (cell is C1TableCell || cell is C1TableHeaderCell)
                {
                    cell.Height = (row.Height.IsEmpty) ? this.GridOwner.DefaultRowHeight : row.Height;
                    ((C1TableCell)cell).InSplitMode = true;
                }

                // Embedded web controls whose TabIndex is still 0, other than plain Labels, get a
                // tab index from C1GridView.TabIndices for this grid's ID. The index is applied
                // only when it is positive.
                for (int idx = 0; idx < cell.Controls.Count; idx++)
                {
                    WebControl embCtl = cell.Controls[idx] as WebControl;
                    if (embCtl != null && embCtl.TabIndex == 0 && embCtl.GetType() != typeof(Label))
                    {
                        short tabIndex = C1GridView.TabIndices.GetTabIndex(this.GridOwner.ID);
                        if (tabIndex > 0)
                            embCtl.TabIndex = tabIndex;
                    }
                }
            }

            TableItemStyle style = null;
            switch (rowType)
            {
                case C1GridViewRowType.DataRow:

                    // For data rows, the column's control style is copied onto every child web
                    // control, and then the item style is merged into the cell.
                    TableItemStyle controlStyle = this.GetCompoundStyle(CompoundStyle.Control);
                    foreach(Control c in cell.Controls)
                    {
                        WebControl wc = c as WebControl;

                        if (wc != null && controlStyle != null)
                        {
                            wc.ControlStyle.CopyFrom(controlStyle);
                        }
                    }

                    style = this.GetCompoundStyle(CompoundStyle.Item);

                    break;

                case C1GridViewRowType.Header:

                    // A header cell that carries its own Owner takes the header style from that
                    // owner rather than from this column.
                    var c0 = cell as C1TableCell;
                    if (c0 != null && c0.Owner != null)
                        style = c0.Owner.GetCompoundStyle(CompoundStyle.Header);
                    else
                        style = this.GetCompoundStyle(CompoundStyle.Header);

                    break;

                case C1GridViewRowType.Filter:

                    style = this.GetCompoundStyle(CompoundStyle.Filter);

                    break;

                case C1GridViewRowType.Footer:

                    style = this.GetCompoundStyle(CompoundStyle.Footer);
                    break;

                // Group header and footer rows get no column style here.
                case C1GridViewRowType.GroupHeader:
                case C1GridViewRowType.GroupFooter:
                    break;

                default:

                    style = this.GetCompoundStyle(CompoundStyle.Item);
                    break;
            }

            // MergeStyle keeps values already set on the cell and only fills in what is still
            // empty.
            if (style != null)
                cell.MergeStyle(style);

            if ((rowType == C1GridViewRowType.Header) || (rowType == C1GridViewRowType.GroupColumn))
            {
                this.PrepareHeaderCell(cell, columnIndex);
            }
            else if ((rowType == C1GridViewRowType.DataRow) && (String.IsNullOrEmpty(cell.Text) && (cell.Controls.Count == 0)))
            {
                cell.Text = "&nbsp;";
            }
        }
        protected virtual void PrepareHeaderCell(TableCell cell, int columnIndex)
        {
        }

        /// <summary>
        /// Sets the backing field directly, so unlike the Fixed setter it raises no ColumnChanged.
        /// </summary>
        internal void SetFixed(bool value)
        {
            this._fixed = value;
        }

        #endregion

        #region extra memebers for ViewStateClass
        /// <summary>
        /// By default a column has no extra data kept outside view state. Derived columns override
        /// this trio together.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual bool HasUnviewstatedData
        {
            get { return false; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void LoadUnviewstatedData(object data)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual object SaveUnviewstatedData()
        {
            return null;
        }
        #endregion

        internal ColumnState ColumnState
        {
            get { return _columnState; }
            set { _columnState = value; }
        }
        /// <summary>
        /// Sorts columns by the traversal index captured in OriginalTraverseIndex, in ascending
        /// order. For example, indices 3 and 5 compare as -2, so the column with index 3 comes
        /// first.
        /// </summary>
        internal static IComparer<C1BaseField> OrigTravIdxComparer = new OTIComparer();
        class OTIComparer : IComparer<C1BaseField>
        {
            #region IComparer Members

            public int Compare(C1BaseField x, C1BaseField y)
            {
                return x.OriginalTraverseIndex - y.OriginalTraverseIndex;
            }

            #endregion
        }
        internal int OriginalTraverseIndex
        {
            get
            {
                return this._originalTravIdx;
            }
        }

        /// <summary>
        /// Only the first subscriber is kept. While a handler is attached, further add calls are
        /// ignored, and a new one can subscribe only after a remove.
        /// </summary>
        internal event EventHandler ColumnChanged
        {
            add
            {
                if (this._columnChanged == null) this._columnChanged += value;
            }
            remove
            {
                this._columnChanged -= value;
            }
        }

        protected bool DesignMode
        {
            // Asks the grid, so it requires the column to already belong to a grid.
            get { return this.GridOwner.GetDesignMode(); }
        }

        internal C1GridView GridOwner
        {
            get
            {
                // The topmost owner is found once and cached. Assigning Owner clears the cache so
                // the next read walks the chain again.
                if (_topmostOwner == null)
                {
                    _topmostOwner = this;
                    while (_topmostOwner.Owner != null)
                        _topmostOwner = _topmostOwner.Owner;
                }

                // The chain must end at a C1GridView. A column whose chain ends elsewhere,
                // including one with no owner (which ends at itself), makes this cast throw.
                return (C1GridView)_topmostOwner;
            }
        }
        internal virtual bool IsLeaf
        {
            get { return this._isLeaf; }
            set { this._isLeaf = value; }
        }
        internal int LinearIndex
        {
            get { return this._linearIndex; }
            set{ this._linearIndex = value; }
        } 
        /// <summary>
        /// Changing the owner invalidates the cached topmost owner used by GridOwner.
        /// </summary>
        internal C1BaseFieldCollection Owner
        {
            get { return this._owner; }
            set
            {
                if ((this._owner != value))
                {
                    this._owner = value;
                    this._topmostOwner = null;
                }
            }
        }

        IOwnerable IOwnerable.Owner
        {
            get { return this.Owner; }
            // The cast requires the new owner to be a C1BaseFieldCollection or null.
            set { this.Owner = (C1BaseFieldCollection) value; }
        }
        C1GridView IC1GridViewOwnerable.Owner 
        {
          get { return this.GridOwner; }
        }
        internal Unit Width
        {
            get
            {
                // Reading ItemStyle creates it if needed. A width of zero or less is replaced by
                // GetDefaultScrollWidth only while the grid is in split mode.
                Unit result = this.ItemStyle.Width;

                if (this.GridOwner != null && result.Value <= 0 && this.GridOwner.IsSpliting)
                {
                    result = GetDefaultScrollWidth();
                }
                return result;
            }
        }

        internal int TravIdx
        {
            get
            {
                // Returns this column's 0-based position in the sequence from the grid's
                // Columns.Traverse(), or -1 if the column is not found. It walks the sequence on
                // every read. For example, the third column yielded gives 2.
                int idx = -1;
                foreach (C1BaseField col in this.GridOwner.Columns.Traverse())
                {
                    idx++;
                    if (col == this)
                        return idx;
                }
                return -1;
            }
        }

        internal int ColTagIdx
        {
            get { return _colTagIdx; }
            set { _colTagIdx = value; }
        }
        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
        #region IDataSourceViewSchemaAccessor Members

        /// <summary>
        /// Stored for data source schema access and not used by the other members shown here.
        /// </summary>
        object IDataSourceViewSchemaAccessor.DataSourceViewSchema
        {
            get
            {
                return _dataSourceViewSchema;
            }
            set
            {
                _dataSourceViewSchema = value;
            }
        }

        #endregion
        #region IJsonRestore Members
        [Json(true, true, null), LayoutAttribute(LayoutType.None), EditorBrowsable(EditorBrowsableState.Never),
            Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Hashtable InnerState
        {
            get 
            {
                // Keys written: "cti" is ColTagIdx, "ti" is the current traversal index, "oti" is
                // the original index, "pv" is written only when ParentVisibility is false, and
                // "vs" is the serialized view state when there is any.
                Hashtable res = new JsonEmptiableHashtable();

                res["cti"] = this.ColTagIdx;

                int ti = this.TravIdx;
                res["ti"] = ti;
                // The original index is captured on the first read and then kept, unless
                // RestoreStateFromJson overwrites it from "oti".
                if (_originalTravIdx < 0) 
                    _originalTravIdx = ti;
                res["oti"] = _originalTravIdx;
                if (!this.ParentVisibility)
                    res["pv"] = this.ParentVisibility;

                object vs = SaveViewState();
                if (vs != null)
                {
                    StringWriter writer = new StringWriter();
                    // The saved view state object graph is turned into a string with LosFormatter,
                    // and RestoreStateFromJson reverses this with the same formatter.
                    CreateStateFormatter().Serialize(writer, vs);
                    res["vs"] = writer.ToString();
                }

                return res;
            }
        }

        private static LosFormatter CreateStateFormatter()
        {
            return new LosFormatter(true, (string)null);
        }

        protected virtual void RestoreStateFromJson(object state)
        {
            // Throws if the state is not a Hashtable. The nested "InnerState" table holds the view
            // state and original index written by InnerState. "oti" must be a boxed int.
            Hashtable sState = (Hashtable)state;
            if (sState != null)
            {
                object s;
                if ((s = sState["InnerState"]) != null)
                {
                    Hashtable s1 = (Hashtable)s;
                    if ((s = s1["vs"]) != null)
                        this.LoadViewState(CreateStateFormatter().Deserialize((string)s));
                    if ((s = s1["oti"]) != null)
                       this._originalTravIdx = (int)s;
                }

            }

            // The simple fields are assigned directly, so no ColumnChanged fires. A null state
            // resets them all to their defaults but leaves the styles as they are.
            if (sState == null)
            {
                this._accessibleHeaderText = DEF_ACCESSIBLEHEADERTEXT;
                this._allowMove = DEF_ALLOWMOVE;
                this._allowSizing = DEF_ALLOWSIZING;
                this._fixed = DEF_FIXED;
                this._footerText = DEF_FOOTERTEXT;
                this._headerImageUrl = DEF_HEADERIMAGEURL;
                this._headerText = DEF_HEADERTEXT;
                this._visible = DEF_VISIBLE;
            }
            else
            {
                object s;
                // Each key that is missing or null falls back to its default. A value of the wrong
                // type makes its cast throw.
                this._accessibleHeaderText = (string)((s = sState["AccessibleHeaderText"]) == null ? DEF_ACCESSIBLEHEADERTEXT : s);
                this._allowMove = (bool)((s = sState["AllowMove"]) == null ? DEF_ALLOWMOVE : s);
                this._allowSizing = (bool)((s = sState["AllowSizing"]) == null ? DEF_ALLOWSIZING : s);
                this._fixed = (bool)((s = sState["Fixed"]) == null ? DEF_FIXED : s);
                this._footerText = (string)((s = sState["FooterText"]) == null ? DEF_FOOTERTEXT : s);
                this._headerImageUrl = (string)((s = sState["HeaderImageUrl"]) == null ? DEF_HEADERIMAGEURL : s);
                this._headerText = (string)((s = sState["HeaderText"]) == null ? DEF_HEADERTEXT : s);
                this._visible = (bool)((s = sState["Visible"]) == null ? DEF_VISIBLE : s);
            }
        }
        void IJsonRestore.RestoreStateFromJson(object state)
        {
            this.RestoreStateFromJson(state);
        }
        #endregion
        #region ICreateable Members

        /// <summary>
        /// Together with CopyFrom, this gives a create-then-copy pair equivalent to Clone.
        /// </summary>
        object ICreateable.CreateInstance()
        {
            return CreateColumn();
        }

        void ICreateable.CopyFrom(object other)
        {
            // Throws if other is not a C1BaseField.
            CopyPropertiesFrom((C1BaseField)other);
        }
        #endregion
    }
}
