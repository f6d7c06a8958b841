/*
 * Presents a table to UI Automation, adding an optional TableItem role on top of the Table and
 * Grid behaviour from UiaTableBase. GetPatternProvider checks the TableItem helper first and then
 * defers to the base class. The position and header members forward to the TableItem helper
 * without null checks.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaTable : UiaTableBase, ITableItemProvider, IGridItemProvider
    {
        /// <summary>
        /// Optional; when it is null only the base patterns can be offered.
        /// </summary>
        private IUiaTableItemProvider mTableItem;
        
        protected override int UiaControlType
        {
            get
            {
                return ControlType.Table.Id;
            }
        }

        public UiaTable(ISupportUia sourceItem,
                        ISupportUiaContainer sourceContainer,
                        IUiaTableProvider table,
                        Control rootControl = null,
                        UiaItem uiaParent = null,
                        IUiaTableItemProvider tableItem = null,
                        string uiaName = null,
                        Control itemControl = null,
                        object objectToCache = null) : base(sourceItem, sourceContainer, table, uiaParent, rootControl, uiaName, itemControl, objectToCache)
        {
            // The table provider goes to the base constructor, and only the item helper is kept
            // here.
            mTableItem = tableItem;
        }

        /// <summary>
        /// TableItem is checked first; other patterns, including Table and Grid from UiaTableBase,
        /// are provided by base.GetPatternProvider.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if ((mTableItem != null) && (patternId == TableItemPattern.Pattern.Id))
            {
                return this;
            }
            return base.GetPatternProvider(patternId);
        }

        #region ITableItemProvider Members

        /// <summary>
        /// These position members also have the shape IGridItemProvider needs, so one set of
        /// members serves both item interfaces.
        /// </summary>
        public int Column
        {
            get { return mTableItem.Column; }
        }

        public int ColumnSpan
        {
            get { return mTableItem.ColumnSpan; }
        }

        public IRawElementProviderSimple ContainingGrid
        {
            get { return mTableItem.ContainingGrid; }
        }

        public int Row
        {
            get { return mTableItem.Row; }
        }

        public int RowSpan
        {
            get { return mTableItem.RowSpan; }
        }

        public IRawElementProviderSimple[] GetColumnHeaderItems()
        {
            return mTableItem.GetColumnHeaderItems();
        }

        public IRawElementProviderSimple[] GetRowHeaderItems()
        {
            return GetColumnHeaderItems();
        }

        #endregion
    }
}
