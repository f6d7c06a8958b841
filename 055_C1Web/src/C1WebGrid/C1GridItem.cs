/*
 * A grid table row that takes its ID from its index and type, wraps itself in a thead or tfoot
 * section while rendering, finds its bound data item from the owner grid's data keys, reports a
 * height from its custom style or the grid default, and passes command events from its cells up as
 * CalviNixEventArgs. SetGrid must be called before Height is read, because Height uses the owner
 * grid without checking it for null, while Render and DataItem also work with no owner.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;

namespace C1.Web.C1WebGrid
{
    /// <summary>
    /// Represents a row of C1WebGrid
    /// </summary>
    [Intellisense(false)]
    [ParseChildren(true, "Cells")]
    [PersistChildren(false)]
    [DefaultProperty("Cells")]
    public class C1GridItem : TableRow, System.Web.UI.INamingContainer
    {
        private C1ListItemType mItemType;
        private object item;
        private TableItemStyle itemCustomStyle;
        int _itemIndex;
        private C1WebGrid _ownerGrid;
        internal int LastRenderedIndex = -1;

        public C1GridItem(int itemIndex, C1ListItemType itemType)
        {
            _itemIndex = itemIndex;
            mItemType = itemType;
            this.itemCustomStyle = null;
            AssignId();
        }

        internal C1GridItem(int itemIndex, C1ListItemType itemType, TableItemStyle customStyle)
        {
            _itemIndex = itemIndex;
            mItemType = itemType;
            this.itemCustomStyle = customStyle;
            AssignId();
        }

        /// <summary>
        /// Builds an ID from a type prefix and the index, e.g. index 5 as GroupHeader gives "GH5"
        /// and index 5 as any non-group type gives "R5", so rows of different group types with the
        /// same index still get distinct IDs.
        /// </summary>
        internal static string BuildItemId(int index, C1ListItemType itemType)
        {
            string itemID = index.ToString();

            // Group items have their own prefixes,
            // all other items are prefixed with "R"
            switch (itemType)
            {
                case C1ListItemType.GroupArea:
                    itemID = "GA" + itemID;
                    break;
                case C1ListItemType.GroupColumn:
                    itemID = "GC" + itemID;
                    break;
                case C1ListItemType.GroupHeader:
                    itemID = "GH" + itemID;
                    break;
                case C1ListItemType.GroupFooter:
                    itemID = "GF" + itemID;
                    break;
                default:
                    itemID = "R" + itemID;
                    break;
            }

            return itemID;
        }

        /// <summary>
        /// Call this again after SetItemType, since changing the type alone leaves the old prefix
        /// in ID.
        /// </summary>
        internal void AssignId()
        {
            this.ID = BuildItemId(_itemIndex, mItemType);
        }

        internal void SetGrid(C1WebGrid ownerGrid)
        {
            _ownerGrid = ownerGrid;
        }

        /// <summary>
        /// Handles the rendering for each row.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // A frozen layout exists when the grid has a fixed visible column; then only
            // ShowHeader and ShowFooter decide the sections.
            bool frozenLayout = _ownerGrid != null && _ownerGrid.LastFixedVisibleIndex >= 0;

            // Without frozen columns, the header opens thead unless a visible bottom pager is
            // enabled on a paged grid; in that case the pager row with index -3 opens it instead,
            // when ShowHeader is set.
            bool renderTHEAD = frozenLayout ? mItemType == C1ListItemType.Header && _ownerGrid.ShowHeader :
                (mItemType == C1ListItemType.Header && (_ownerGrid == null || !_ownerGrid.AllowPaging || !_ownerGrid.PagerStyle.Visible || !_ownerGrid.PagerStyle.ShowsBottom)) ||
                (mItemType == C1ListItemType.Pager && _ownerGrid != null && _ownerGrid.PagerStyle.Visible && _ownerGrid.AllowPaging &&
                _ownerGrid.PagerStyle.ShowsBottom && ItemIndex == -3 && _ownerGrid.ShowHeader);

            if (renderTHEAD)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Thead);
            }
            else if (mItemType == C1ListItemType.Footer)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tfoot);
            }

            // Rows in a grid with fixed columns get an explicit height, read from the overridden
            // Height below.
            if (_ownerGrid != null && _ownerGrid.HasFixedColumns())
            {
                writer.AddStyleAttribute("Height", this.Height.ToString());
            }

            base.Render(writer);

            bool renderEndTag;

            // The end tag is chosen apart from the start tag: with a visible top pager on a paged
            // grid the footer does not close, and the pager row with index -4 closes it when
            // ShowFooter is set.
            if (frozenLayout)
                renderEndTag = mItemType == C1ListItemType.Header && _ownerGrid.ShowHeader ||
                    mItemType == C1ListItemType.Footer && _ownerGrid.ShowFooter;
            else
                renderEndTag = (_ownerGrid == null && mItemType == C1ListItemType.Header) ||
                    (_ownerGrid != null && mItemType == C1ListItemType.Header && _ownerGrid.ShowHeader) ||
                   (mItemType == C1ListItemType.Footer && !(_ownerGrid != null && _ownerGrid.AllowPaging && _ownerGrid.PagerStyle.Visible && _ownerGrid.PagerStyle.ShowsTop)) ||
                   (mItemType == C1ListItemType.Pager && _ownerGrid != null && _ownerGrid.AllowPaging && _ownerGrid.PagerStyle.Visible && _ownerGrid.PagerStyle.ShowsTop && ItemIndex == -4 && _ownerGrid.ShowFooter);

            if (renderEndTag)
            {
                writer.RenderEndTag();
            }

            writer.WriteLine();
        }

        internal TableItemStyle CustomStyle
        {
            get
            {
                return this.itemCustomStyle;
            }
        }

        /// <summary>
        /// Gets the bound data item used to populate the current item in the control. 
        /// </summary>
        public virtual object DataItem
        {
            get
            {
                // Any exception while resolving the row gives null rather than failing the caller.
                try
                {
                    // A value assigned through the setter wins over the lookup below.
                    if (item != null) return item;

                    // Rows with a negative index or no matching data key, such as header or pager
                    // rows, have no data item.
                    if (_ownerGrid == null || _ownerGrid.DataKeys == null ||
                        this._itemIndex < 0 || this._itemIndex >= _ownerGrid.DataKeys.Count)
                        return null;

                    System.Collections.IList list = _ownerGrid.ResolveDataSource() as System.Collections.IList;
                    if (list == null) return null;

                    // Finds the row in the resolved data source whose key field values equal this
                    // row's entry in DataKeys, splitting DataKeyField into its field names.
                    C1.Web.Data.WebControls.DataRowUpdater binder = new C1.Web.Data.WebControls.DataRowUpdater(list);
                    if (!binder.MatchRow(
                        C1.Web.Data.WebControls.DataKeyHelper.SplitFieldNames(_ownerGrid.DataKeyField),
                        _ownerGrid.DataKeys[_itemIndex]))
                        return null;

                    if (binder.RowIndex < 0 || binder.RowIndex >= list.Count) return null;
                    return list[(int)binder.RowIndex];
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                this.item = value;
            }
        }

        /// <summary>
        /// Gets the position of the current item within the control.
        /// </summary>
        public virtual int ItemIndex
        {
            get
            {
                return _itemIndex;
            }
        }

        /// <summary>
        /// Gets the grid item type of the grid item.
        /// </summary>
        public virtual C1ListItemType ItemType
        {
            get
            {
                return mItemType;
            }
        }

        /// <summary>
        /// Gets or sets whether the item will expand the height due to the external change.
        /// </summary>
        [
         System.ComponentModel.DefaultValue(false)
        ]
        public bool Fixed
        {
            get
            {
                object o = this.ViewState["Fixed"];
                return o == null ? false : (bool)o;
            }
            set
            {
                this.ViewState["Fixed"] = value;
            }
        }

        /// <summary>
        /// Allow popup dropdownlist to adjust the size.
        /// </summary>
        [
         System.ComponentModel.DefaultValue(true)
        ]
        public bool AllowAutoSize
        {
            get
            {
                object o = this.ViewState["AllowAutoSize"];
                return o == null ? true : (bool)o;
            }
            set
            {
                this.ViewState["AllowAutoSize"] = value;
            }
        }

        public override Unit Height
        {
            get
            {
                // Example: with a default of 20px and a custom style height of 0px, the units
                // match and the value is not positive, so 20px is returned; a custom height of
                // 30px is returned as is.
                TableItemStyle tableStyle = CustomStyle;

                if (tableStyle == null)
                    return _ownerGrid.DefaultRowHeight;
                else
                {
                    // A custom height in a different unit type is used even when its value is
                    // zero.
                    if (tableStyle.Height.Type != _ownerGrid.DefaultRowHeight.Type)
                        return tableStyle.Height;
                    else
                    {
                        // When the custom height unit matches the default, the style's Height
                        // decides whether the custom Height is used.
                        if (tableStyle.Height.Value <= 0)
                            return _ownerGrid.DefaultRowHeight;
                        else
                            return tableStyle.Height;
                    }
                }
            }
            set
            {
                // The getter never reads this value, so a height set here does not change what
                // Height returns.
                base.Height = value;
            }
        }

        /// <summary>
        /// Handles the "bump up" of any event raised inside any cell to the grid row event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        protected override bool OnBubbleEvent(object sender, EventArgs e)
        {
            // Convert all command events into ItemCommand events
            // for the grid
            if ((e is CommandEventArgs) && !(sender is C1GridItem))
            {
                // Events sent by a nested C1GridItem are not wrapped again; others are wrapped
                // with this row and the original sender and raised from this row.
                CalviNixEventArgs ce = new CalviNixEventArgs(
                    this,
                    sender,
                    (CommandEventArgs)e);

                this.RaiseBubbleEvent(this, ce);
                // Returning true stops the original command event from bubbling further.
                return true;
            }

            return false;
        }

        internal void SetItemType(C1ListItemType type)
        {
            this.mItemType = type;
        }
    }
}
