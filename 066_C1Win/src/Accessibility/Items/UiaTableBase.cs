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
    public abstract class UiaTableBase : UiaItem, ITableProvider, IGridProvider
    {
        /// <summary>
        /// <see cref="IUiaTableProvider"/>
        /// </summary>
        private IUiaTableProvider tableProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaTableBase"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        /// <param name="table">Source table</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        protected UiaTableBase(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaTableProvider table, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // The table source may be null, and then neither the table nor the grid pattern is
            // offered.
            tableProvider = table;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Both checks guard on the source, so members below are reached only when it exists.
            if (tableProvider != null && patternId == TablePattern.Pattern.Id)
            {
                return this;
            }
            // The grid pattern shares the same table source as the table pattern.
            if (tableProvider != null && patternId == GridPattern.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="ITableProvider.RowOrColumnMajor"/>
        public RowOrColumnMajor RowOrColumnMajor => tableProvider.RowOrColumnMajor;

        /// <inheritdoc cref="IGridProvider.ColumnCount"/>
        public int ColumnCount => tableProvider.ColumnCount;

        /// <inheritdoc cref="IGridProvider.RowCount"/>
        public int RowCount => tableProvider.RowCount;

        /// <inheritdoc cref="ITableProvider.GetColumnHeaders"/>
        public IRawElementProviderSimple[] GetColumnHeaders()
        {
            return tableProvider.GetColumnHeaders();
        }

        /// <inheritdoc cref="IGridProvider.GetItem(int, int)"/>
        public IRawElementProviderSimple GetItem(int row, int column)
        {
            // Row and column go to the table source unchanged, so range checks rest with it.
            return tableProvider.GetItem(row, column);
        }

        /// <inheritdoc cref="ITableProvider.GetRowHeaders"/>
        public IRawElementProviderSimple[] GetRowHeaders()
        {
            return tableProvider.GetRowHeaders();
        }
    }
}
