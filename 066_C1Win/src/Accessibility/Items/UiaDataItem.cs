using System;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;

namespace C1.Win.Accessibility.Items {
    /// <summary>
    /// Represents Accessibility information for the inner item of the C1DataGrid control.
    /// </summary>
    public class UiaDataItem : UiaItem, IExpandCollapseProvider, IGridItemProvider, IScrollItemProvider, ISelectionItemProvider, ITableItemProvider, IToggleProvider, IValueProvider {
        #region Fields (7) 

        /// <summary>
        /// Each provider is optional unless enforced below; a null one keeps its pattern out of
        /// GetPatternProvider.
        /// </summary>
        private IUiaSelectionItemProvider selectionItem;
        private IUiaExpandCollapseProvider expandCollapseItem;
        private IUiaTableItemProvider tableItem;
        private IUiaGridItemProvider gridItem;
        private IUiaScrollItemProvider scrollItem;
        private IUiaToggleProvider toggleItem;
        private IUiaValueProvider valueItem;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaDataItem" /> class.
        /// </summary>
        /// <param name="sourceItem">The item implementing the ISupportUia interface that represents the inner item of C1DataGrid.</param>
        /// <param name="selectionItem">Selection interface.</param>
        /// <param name="uiaParent"><see cref="UiaItem" /> that is the Accessibility parent of the UiaDataItem.</param>
        /// <param name="expandCollapseItem">ExpandCollapse interface.</param>
        /// <param name="tableItem">Interface with table information.</param>
        /// <param name="gridItem">Grid interface.</param>
        /// <param name="scrollItem">Scroll interface.</param>
        /// <param name="toggleItem">Toggle interface.</param>
        /// <param name="valueItem">Value interface.</param>
        public UiaDataItem(ISupportUia sourceItem, IUiaSelectionItemProvider selectionItem, UiaItem uiaParent = null, System.Windows.Forms.Control rootControl = null, ISupportUiaContainer sourceContainer = null, IUiaExpandCollapseProvider expandCollapseItem = null, IUiaTableItemProvider tableItem = null, IUiaGridItemProvider gridItem = null, IUiaScrollItemProvider scrollItem = null, IUiaToggleProvider toggleItem = null, IUiaValueProvider valueItem = null, string uiaName = null, System.Windows.Forms.Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache) {
            // Runs after the base constructor but before the fields are stored; a UiaDataGrid
            // parent, including UiaCalendar, requires tableItem, otherwise ArgumentException.
            isTableItemValid(uiaParent, tableItem);
            this.selectionItem = selectionItem;
            this.expandCollapseItem = expandCollapseItem;
            this.tableItem = tableItem;
            this.gridItem = gridItem;
            this.scrollItem = scrollItem;
            this.toggleItem = toggleItem;
            this.valueItem = valueItem;
        }
        private void isTableItemValid(UiaItem uiaItem, IUiaTableItemProvider tableItem) {
            // Any other parent, or a null parent, accepts a null tableItem.
            if(uiaItem is UiaDataGrid && tableItem==null) {
                throw new ArgumentException("Argument 'tableItem' must be provided for Data Grid control.");
            }
        }
        #endregion Constructors 

        #region Protected Properties (1) 

        /// <summary>
        /// Gets the UiaDataItem Accessibility control identifier.
        /// </summary>
        protected override int UiaControlType {
            get { return ControlType.DataItem.Id; }
        }

        #endregion Protected Properties 

        #region Public Methods (10) 

        /// <summary>
        /// Gets an object that supports the specified control pattern of the UiaDataItem.
        /// </summary>
        /// <param name="patternId">Specifies the control pattern.</param>
        /// <returns>Object that supports the specified control pattern. The object is null if the control does not support the pattern.</returns>
        public override object GetPatternProvider(int patternId) {
            // One check per pattern, so the item offers exactly the patterns whose providers were
            // supplied and nothing else.
            if (this.selectionItem != null && patternId == SelectionItemPattern.Pattern.Id) {
                return this;
            }
            if (this.expandCollapseItem != null && patternId == ExpandCollapsePattern.Pattern.Id) {
                return this;
            }
            if (this.tableItem != null && patternId == TableItemPattern.Pattern.Id) {
                return this;
            }
            if (this.gridItem != null && patternId == GridItemPattern.Pattern.Id) {
                return this;
            }
            if (this.scrollItem != null && patternId == ScrollItemPattern.Pattern.Id) {
                return this;
            }
            if (this.toggleItem != null && patternId == TogglePattern.Pattern.Id) {
                return this;
            }
            if (this.valueItem != null && patternId == ValuePattern.Pattern.Id) {
                return this;
            }
            return null;
        }

        public void ScrollIntoView() {
            // No-op without a scroll provider.
            this.scrollItem?.ScrollIntoView();
        }

        /// <summary>
        /// Cycles through the toggle states of the UiaDataItem.
        /// </summary>
        public void Toggle() {
            // Raises the ToggleState change event via ToggleExt; reached through the Toggle
            // pattern, which is offered only when toggleItem is set.
            this.toggleItem.ToggleExt(this);
        }

        #endregion Public Methods 

        #region Properties (25) 

        public ToggleState ToggleState {
            get { return this.toggleItem.ToggleState; }
        }

        public bool IsSelected {
            // Like the other pass-through members below, this relies on its provider being set,
            // which the matching pattern check ensures for pattern-based callers.
            get { return this.selectionItem.IsSelected; }
        }

        public IRawElementProviderSimple SelectionContainer {
            get { return this.selectionItem.SelectionContainer; }
        }

        public void AddToSelection() {
            // Each selection call raises its own selection event after the change.
            this.selectionItem.AddToSelectionExt(this);
        }

        public void RemoveFromSelection() {
            this.selectionItem.RemoveFromSelectionExt(this);
        }

        public void Select() {
            this.selectionItem.SelectExt(this);
        }

        public ExpandCollapseState ExpandCollapseState {
            get { return this.expandCollapseItem.ExpandCollapseState; }
        }

        public void Expand() {
            // Ignored, without an event, unless the item is currently Collapsed.
            this.expandCollapseItem.ExpandExt(this);
        }

        public void Collapse() {
            this.expandCollapseItem.CollapseExt(this);
        }

        public string Value {
            // Null without a value provider; IsReadOnly is then false and SetValue does nothing.
            get { return this.valueItem?.Value; }
        }
 
        public bool IsReadOnly {
            get { return this.valueItem != null && this.valueItem.IsReadOnly; }
        }

        public void SetValue(string value) {
            // No value-changed event is raised here.
            this.valueItem?.SetValue(value);
        }
 
        public int Column {
            // Row and column come from the table provider, which a grid parent must supply,
            // or from the grid item provider when no table provider is given.
            get { return this.tableItem != null ? this.tableItem.Column : this.gridItem.Column; }
        }

        public int ColumnSpan {
            get { return this.tableItem != null ? this.tableItem.ColumnSpan : this.gridItem.ColumnSpan; }
        }

        public IRawElementProviderSimple ContainingGrid {
            get { return this.tableItem != null ? this.tableItem.ContainingGrid : this.gridItem.ContainingGrid; }
        }

        public int Row {
            get { return this.tableItem != null ? this.tableItem.Row : this.gridItem.Row; }
        }

        public int RowSpan {
            get { return this.tableItem != null ? this.tableItem.RowSpan : this.gridItem.RowSpan; }
        }

        public IRawElementProviderSimple[] GetColumnHeaderItems() {
            return this.tableItem.GetColumnHeaderItems();
        }

        public IRawElementProviderSimple[] GetRowHeaderItems() {
            return this.tableItem.GetRowHeaderItems();
        }

        #endregion Properties 
    }
}
