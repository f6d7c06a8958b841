/*
 * Builds the UI Automation data item element, such as a grid cell or row, which can carry up to
 * seven patterns. These are selection, expand/collapse, table item, grid item, scroll item, toggle
 * and value. Each pattern is backed by an optional source object passed to the constructor, and
 * GetPatternProvider offers a pattern only when its source is set. It returns null for every other
 * pattern instead of asking the base. Calls are forwarded to the matching source. Select, toggle
 * and expand calls pass this element along, so the source knows which automation element asked.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaDataItem : UiaItem, IExpandCollapseProvider, IGridItemProvider, IScrollItemProvider, ISelectionItemProvider, ITableItemProvider, IToggleProvider, IValueProvider
    {
        private IUiaSelectionItemProvider _selectionItem;
        private IUiaExpandCollapseProvider _expandCollapseItem;
        private IUiaTableItemProvider _tableItem;
        private IUiaGridItemProvider _gridItem;
        private IUiaScrollItemProvider _scrollItem;
        private IUiaToggleProvider _toggleItem;
        private IUiaValueProvider _valueItem;

        protected override int UiaControlType => ControlType.DataItem.Id;

        public UiaDataItem(ISupportUia sourceItem, IUiaSelectionItemProvider selectionItem, UiaItem uiaParent = null, Control rootControl = null, ISupportUiaContainer sourceContainer = null,
            IUiaExpandCollapseProvider expandCollapseItem = null, IUiaTableItemProvider tableItem = null, IUiaGridItemProvider gridItem = null, IUiaScrollItemProvider scrollItem = null, IUiaToggleProvider toggleItem = null, IUiaValueProvider valueItem = null,
            string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base (sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // An item whose parent is a UiaDataGrid must carry a table item source. The row,
            // column and header members below rely on it, and the constructor fails early with
            // ArgumentException if it is missing.
            if (uiaParent is UiaDataGrid && tableItem == null)
                throw new ArgumentException("Argument 'tableItem' must be provided for Data Grid control.");

            _selectionItem = selectionItem;
            _expandCollapseItem = expandCollapseItem;
            _tableItem = tableItem;
            _gridItem = gridItem;
            _scrollItem = scrollItem;
            _toggleItem = toggleItem;
            _valueItem = valueItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // The order of checks does not matter, since each pattern id matches at most one
            // branch. Null is returned rather than base.GetPatternProvider, so the base adds no
            // patterns here.
            if (_selectionItem != null && patternId == SelectionItemPattern.Pattern.Id)
                return this;
            if (_expandCollapseItem != null && patternId == ExpandCollapsePattern.Pattern.Id)
                return this;
            if (_tableItem != null && patternId == TableItemPattern.Pattern.Id)
                return this;
            if (_gridItem != null && patternId == GridItemPattern.Pattern.Id)
                return this;
            if (_scrollItem != null && patternId == ScrollItemPattern.Pattern.Id)
                return this;
            if (_toggleItem != null && patternId == TogglePattern.Pattern.Id)
                return this;
            if (_valueItem != null && patternId == ValuePattern.Pattern.Id)
                return this;

            return null;
        }

        #region IScrollItemProvider
        public void ScrollIntoView()
        {
            if (_scrollItem != null)
                _scrollItem.ScrollIntoView();
        }
        #endregion

        #region IToggleProvider
        public void Toggle()
        {
            // The Ext methods take this element as an argument, so the source can act on the item
            // that received the request.
            _toggleItem.ToggleExt(this);
        }

        public ToggleState ToggleState => _toggleItem.ToggleState;
        #endregion

        #region ISelectionItemProvider
        public bool IsSelected => _selectionItem.IsSelected;

        public IRawElementProviderSimple SelectionContainer => _selectionItem.SelectionContainer;

        public void AddToSelection() => _selectionItem.AddToSelectionExt(this);

        public void RemoveFromSelection() => _selectionItem.RemoveFromSelectionExt(this);

        public void Select() => _selectionItem.SelectExt(this);
        #endregion

        #region IExpandCollapseProvider
        public ExpandCollapseState ExpandCollapseState => _expandCollapseItem.ExpandCollapseState;

        public void Expand() => _expandCollapseItem.ExpandExt(this);

        public void Collapse() => _expandCollapseItem.CollapseExt(this);
        #endregion

        #region IValueProvider
        /// <summary>
        /// Without a value source the item reports a null value and is not read-only, and SetValue
        /// below ignores the call.
        /// </summary>
        public string Value => _valueItem == null ? null : _valueItem.Value;

        public bool IsReadOnly => _valueItem == null ? false : _valueItem.IsReadOnly;

        public void SetValue(string value)
        {
            if (_valueItem != null)
                _valueItem.SetValue(value);
        }
        #endregion

        #region ITableItemProvider
        /// <summary>
        /// Grid position comes from the table item source when there is one, otherwise from the
        /// grid item source. For example, with only a grid item source set, Row and Column read
        /// from it. The header lookups below always use the table item source.
        /// </summary>
        private IUiaGridItemProvider GridItem => _tableItem ?? _gridItem;

        public int Column => GridItem.Column;

        public int ColumnSpan => GridItem.ColumnSpan;

        public IRawElementProviderSimple ContainingGrid => GridItem.ContainingGrid;

        public int Row => GridItem.Row;

        public int RowSpan => GridItem.RowSpan;

        public IRawElementProviderSimple[] GetColumnHeaderItems() => _tableItem.GetColumnHeaderItems();

        public IRawElementProviderSimple[] GetRowHeaderItems() => _tableItem.GetRowHeaderItems();

        #endregion
    }
}
