/*
 * Builds the UI Automation data grid element on top of UiaTableBase, optionally adding the Scroll
 * and Selection patterns. Each pattern is answered by forwarding to a source object handed in at
 * construction, and GetPatternProvider offers a pattern only when its source was given. For any
 * other pattern it falls back to the base table. The scroll members also cope with a missing
 * scroll source: they report false or -1 and ignore scroll requests.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaDataGrid : UiaTableBase, IScrollProvider, ISelectionProvider
    {
        /// <summary>
        /// Scroll source; when null, the scroll members below return false or -1 and Scroll and
        /// SetScrollPercent do nothing.
        /// </summary>
        private IUiaScrollProvider _scrollItem;
        /// <summary>
        /// Selection source; the selection members read it without a null check, and
        /// GetPatternProvider offers the Selection pattern only when it is set.
        /// </summary>
        private IUiaSelectionProvider _selectionItem;

        protected override int UiaControlType => ControlType.DataGrid.Id;

        public UiaDataGrid(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaTableProvider table, UiaItem uiaParent = null, Control rootControl = null,
            IUiaScrollProvider scrollItem = null, IUiaSelectionProvider selectionItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, sourceContainer, table, uiaParent, rootControl, uiaName, itemControl, objectToCache)
        {
            _scrollItem = scrollItem;
            _selectionItem = selectionItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Both checks return this element itself, since it implements the pattern interfaces.
            // Any pattern not matched here, including the table patterns, is left to UiaTableBase.
            if (_scrollItem != null && patternId == ScrollPattern.Pattern.Id)
                return this;
            if (_selectionItem != null && patternId == SelectionPattern.Pattern.Id)
                return this;

            return base.GetPatternProvider(patternId);
        }
        #region ISelectionProvider
        public bool CanSelectMultiple => _selectionItem.CanSelectMultiple;

        public bool IsSelectionRequired => _selectionItem.IsSelectionRequired;

        public IRawElementProviderSimple[] GetSelection() => _selectionItem.GetSelection();

        #endregion

        #region IScrollProvider
        public bool HorizontallyScrollable => _scrollItem == null ? false : _scrollItem.HorizontallyScrollable;

        /// <summary>
        /// -1 stands in for a percent when there is no scroll source, matching the view-size
        /// properties below.
        /// </summary>
        public double HorizontalScrollPercent => _scrollItem == null ? -1 : _scrollItem.HorizontalScrollPercent;

        public double HorizontalViewSize => _scrollItem == null ? -1 : _scrollItem.HorizontalViewSize;

        public bool VerticallyScrollable => _scrollItem == null ? false : _scrollItem.VerticallyScrollable;

        public double VerticalScrollPercent => _scrollItem == null ? -1 : _scrollItem.VerticalScrollPercent;

        public double VerticalViewSize => _scrollItem == null ? -1 : _scrollItem.VerticalViewSize;

        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            if (_scrollItem != null)
                _scrollItem.Scroll(horizontalAmount, verticalAmount);
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            if (_scrollItem != null)
                _scrollItem.SetScrollPercent(horizontalPercent, verticalPercent);
        }
        #endregion

    }
}
