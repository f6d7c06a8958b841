/*
 * Builds the UI Automation image element, which can also act as a grid or table cell, for example
 * an image shown inside a grid. The grid item and table item sources are both optional, and
 * GetPatternProvider offers each pattern only when its source is set. If a source is missing the
 * members still answer: position and span read 0, and the containing grid and header lists read
 * null.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaImage : UiaItem, IGridItemProvider, ITableItemProvider
    {
        private IUiaGridItemProvider _gridItem;
        private IUiaTableItemProvider _tableItem;

        protected override int UiaControlType => ControlType.Image.Id;

        public UiaImage(ISupportUia sourceItem, IUiaGridItemProvider gridItem = null, IUiaTableItemProvider tableItem = null, UiaItem uiaParent = null, Control rootControl = null,
            string uiaName = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _gridItem = gridItem;
            _tableItem = tableItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            if (patternId == GridItemPattern.Pattern.Id && _gridItem != null)
                return this;
            if (patternId == TableItemPattern.Pattern.Id && _tableItem != null)
                return this;

            return null;
        }

        #region IGridItemProvider
        /// <summary>
        /// Without a grid source, position and span all read 0 and ContainingGrid reads null.
        /// </summary>
        public int Column => _gridItem == null ? 0 : _gridItem.Column;

        public int ColumnSpan => _gridItem == null ? 0 : _gridItem.ColumnSpan;

        public IRawElementProviderSimple ContainingGrid => _gridItem == null ? null : _gridItem.ContainingGrid;

        public int Row => _gridItem == null ? 0 : _gridItem.Row;

        public int RowSpan => _gridItem == null ? 0 : _gridItem.RowSpan;

        #endregion

        #region ITableItemProvider
        /// <summary>
        /// Header lookups use only the table source; without it they return null.
        /// </summary>
        public IRawElementProviderSimple[] GetColumnHeaderItems() => _tableItem == null ? null : _tableItem.GetColumnHeaderItems();

        public IRawElementProviderSimple[] GetRowHeaderItems() => _tableItem == null ? null : _tableItem.GetRowHeaderItems();
        #endregion
    }
}
