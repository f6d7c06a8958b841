using C1.Win.Accessibility.Items.BaseInterfaces;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a table item for accessibility clients.
    /// </summary>
    public class UiaTable : UiaTableBase, ITableItemProvider, IGridItemProvider
    {
        /// <summary>
        /// <see cref="IUiaTableItemProvider"/>
        /// </summary>
        private IUiaTableItemProvider tableItemProvider;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.Table.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaTable"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        /// <param name="table">Source table</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="tableItem">TableItem</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        public UiaTable(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaTableProvider table, Control rootControl = null, UiaItem uiaParent = null, IUiaTableItemProvider tableItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, sourceContainer, table, uiaParent, rootControl, uiaName, itemControl, objectToCache)
        {
            // The table item source is optional, and without it the table item pattern is not
            // offered.
            tableItemProvider = tableItem;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // The table item pattern is served here, and only when its source is set. Other
            // patterns, such as table and grid, come from the base class.
            if (tableItemProvider != null && patternId == TableItemPattern.Pattern.Id)
            {
                return this;
            }
            return base.GetPatternProvider(patternId);
        }

        /// <inheritdoc cref="ITableItemProvider.Column"/>
        public int Column => tableItemProvider.Column;

        /// <inheritdoc cref="ITableItemProvider.ColumnSpan"/>
        public int ColumnSpan => tableItemProvider.ColumnSpan;

        /// <inheritdoc cref="ITableItemProvider.ContainingGrid"/>
        public IRawElementProviderSimple ContainingGrid => tableItemProvider.ContainingGrid;

        /// <inheritdoc cref="ITableItemProvider.Row"/>
        public int Row => tableItemProvider.Row;

        /// <inheritdoc cref="ITableItemProvider.RowSpan"/>
        public int RowSpan => tableItemProvider.RowSpan;

        /// <inheritdoc cref="ITableItemProvider.GetColumnHeaderItems()"/>
        public IRawElementProviderSimple[] GetColumnHeaderItems()
        {
            // This assumes a table item source, which holds whenever the pattern was handed out
            // above.
            return tableItemProvider.GetColumnHeaderItems();
        }

        /// <inheritdoc cref="ITableItemProvider.GetRowHeaderItems()"/>
        public IRawElementProviderSimple[] GetRowHeaderItems()
        {
            // Like the column headers, this needs a table item source to be set.
            return tableItemProvider.GetRowHeaderItems();
        }
    }
}
