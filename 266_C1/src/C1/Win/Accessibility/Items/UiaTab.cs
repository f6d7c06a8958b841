/*
 * Presents a tab strip to UI Automation with a required Selection pattern and an optional Scroll
 * pattern. GetPatternProvider always offers Selection and offers Scroll only when a scroll helper
 * was given. Scroll members check their helper and fall back to not-scrollable and -1. Selection
 * members read their helper directly, except IsSelectionRequired, which is fixed at true.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaTab : UiaItem, ISelectionProvider, IScrollProvider
    {
        /// <summary>
        /// Required and read without a null check by the selection members.
        /// </summary>
        private IUiaSelectionProvider mSelectionItem;
        /// <summary>
        /// Optional; when it is null the Scroll pattern is not offered and the scroll members
        /// return their fallbacks.
        /// </summary>
        private IUiaScrollProvider mScrollItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.Tab.Id;
            }
        }

        public UiaTab(ISupportUia sourceItem,
                      ISupportUiaContainer sourceContainer,
                      IUiaSelectionProvider selectItem,
                      IUiaScrollProvider scrollItem = null,
                      UiaItem uiaParent = null,
                      Control rootControl = null,
                      string uiaName = null,
                      Control itemControl = null,
                      object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mSelectionItem = selectItem;
            mScrollItem = scrollItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Selection is offered with no helper check, because the constructor requires the
            // selection helper.
            if (patternId == SelectionPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if ((mScrollItem != null) && (patternId == ScrollPatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            return null;
        }

        #region IScrollProvider Members

        public bool HorizontallyScrollable
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.HorizontallyScrollable : false;
            }
        }

        public double HorizontalScrollPercent
        {
            get
            {
                // -1 matches the UI Automation NoScroll value for a direction that cannot scroll;
                // the view sizes and the vertical percent use the same fallback.
                return (mScrollItem != null) ? mScrollItem.HorizontalScrollPercent : -1;
            }
        }

        public double HorizontalViewSize
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.HorizontalViewSize : -1;
            }
        }

        public bool VerticallyScrollable
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.VerticallyScrollable : false;
            }
        }

        public double VerticalScrollPercent
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.VerticalScrollPercent : -1;
            }
        }

        public double VerticalViewSize
        {
            get
            {
                return (mScrollItem != null) ? mScrollItem.VerticalViewSize : -1;
            }
        }

        /// <summary>
        /// Scroll and SetScrollPercent do nothing when no scroll helper exists.
        /// </summary>
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            if (mScrollItem != null)
            {
                mScrollItem.Scroll(horizontalAmount, verticalAmount);
            }
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            if (mScrollItem != null)
            {
                mScrollItem.SetScrollPercent(horizontalPercent, verticalPercent);
            }
        }
        #endregion

        #region ISelectionProvider Members

        public bool CanSelectMultiple
        {
            get { return mSelectionItem.CanSelectMultiple; }
        }

        public bool IsSelectionRequired
        {
            // Always true, whatever the helper would report, so a tab strip is described as always
            // having a selected tab.
            get { return true; }
        }

        public IRawElementProviderSimple[] GetSelection()
        {
            // The returned array comes straight from the helper, so this class decides nothing
            // about which tabs it holds.
            return mSelectionItem.GetSelection();
        }

        #endregion
    }
}
