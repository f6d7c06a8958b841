/*
 * Shared base for table-like UI Automation elements, forwarding the Table and Grid pattern members
 * to one table provider. When the provider is present, both patterns are answered by this object,
 * because ITableProvider extends IGridProvider and the same members satisfy both. Subclasses can
 * override GetPatternProvider and call this version for anything they do not handle.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public abstract class UiaTableBase : UiaItem, ITableProvider, IGridProvider
    {
        /// <summary>
        /// May be null; when it is, neither pattern is offered, and the forwarding members, which
        /// have no null checks, are not meant to be reached.
        /// </summary>
        IUiaTableProvider mTable;
        
        protected UiaTableBase(ISupportUia sourceItem,
                               ISupportUiaContainer sourceContainer,
                               IUiaTableProvider table,
                               UiaItem uiaParent = null,
                               Control rootControl = null,
                               string uiaName = null,
                               Control itemControl = null,
                               object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mTable = table;
        }

        /// <summary>
        /// Returns null for every other pattern id, which leaves subclasses to handle their own
        /// patterns before calling here.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if ((mTable != null) && (patternId == TablePattern.Pattern.Id))
            {
                return this;
            }
            if ((mTable != null) && (patternId == GridPattern.Pattern.Id))
            {
                return this;
            }
            return null;
        }

        #region ITableProvider Members

        public RowOrColumnMajor RowOrColumnMajor
        {
            get { return mTable.RowOrColumnMajor; }
        }

        public int ColumnCount
        {
            get { return mTable.ColumnCount; }
        }

        public int RowCount
        {
            get { return mTable.RowCount; }
        }

        public IRawElementProviderSimple[] GetColumnHeaders()
        {
            return mTable.GetColumnHeaders();
        }

        public IRawElementProviderSimple GetItem(int row, int column)
        {
            // Lookup and any range checks on row and column are left to the provider.
            return mTable.GetItem(row, column);
        }

        public IRawElementProviderSimple[] GetRowHeaders()
        {
            return mTable.GetRowHeaders();
        }

        #endregion
    }
}
