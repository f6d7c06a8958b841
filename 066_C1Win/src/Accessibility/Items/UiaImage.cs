/*
 * Exposes an image element to UI Automation with the Image control type, and can also act as a
 * grid item and a table item. Grid and table data are not computed here: each pattern member
 * forwards to a provider handed to the constructor. GetPatternProvider advertises a pattern only
 * when its provider was supplied, so a client that looks up the pattern first only reaches members
 * backed by a provider.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a image item (in C1TreeView<T>, for example)
    /// </summary>
    public class UiaImage : UiaItem, IGridItemProvider, ITableItemProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Image.Id;

        /// <summary>
        /// Source of Row, Column, RowSpan, ColumnSpan and ContainingGrid; when null, the integer
        /// members report 0 and ContainingGrid is null.
        /// </summary>
        private IUiaGridItemProvider _gridItem;
        /// <summary>
        /// Source of the header items; when null, both header getters return null.
        /// </summary>
        private IUiaTableItemProvider _tableItem;

        /// <summary>
        /// Every argument except the two providers goes to the base constructor, reordered to its
        /// order: parent, root, container, name, control, cache.
        /// </summary>
        public UiaImage(ISupportUia sourceItem,
            IUiaGridItemProvider gridItem = null,
            IUiaTableItemProvider tableItem = null,
            UiaItem uiaParent = null,
            Control rootControl = null,
            string uiaName = null,
            Control itemControl = null,
            object objectToCache = null,
            ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _gridItem = gridItem;
            _tableItem = tableItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Returning this rather than the provider makes this object the pattern object, so UI
            // Automation calls the interface members below, which then delegate.
            if (patternId == GridItemPattern.Pattern.Id && _gridItem != null)
                return this;

            if (patternId == TableItemPattern.Pattern.Id && _tableItem != null)
                return this;

            // Null tells UI Automation the pattern is unsupported, for example Invoke, or a grid
            // pattern whose provider was not passed in.
            return null;
        }

        #region GridItemPattern

        /// <inheritdoc />
        public int Column => _gridItem?.Column ?? 0;

        /// <inheritdoc />
        public int ColumnSpan => _gridItem?.ColumnSpan ?? 0;

        /// <inheritdoc />
        public IRawElementProviderSimple ContainingGrid => _gridItem?.ContainingGrid;

        /// <inheritdoc />
        public int Row => _gridItem?.Row ?? 0;

        /// <inheritdoc />
        public int RowSpan => _gridItem?.RowSpan ?? 0;

        #endregion

        #region TableItemPattern

        /// <inheritdoc />
        public IRawElementProviderSimple[] GetColumnHeaderItems() => _tableItem?.GetColumnHeaderItems();

        /// <inheritdoc />
        public IRawElementProviderSimple[] GetRowHeaderItems() => _tableItem?.GetRowHeaderItems();

        #endregion
    }
}
