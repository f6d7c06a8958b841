/*
 * Presents a split button to UI Automation with both the Invoke and ExpandCollapse patterns,
 * served by one required source object. GetPatternProvider always offers both patterns. The
 * actions pass this element to the source so it knows which item is acting, while the
 * ExpandCollapseState read is forwarded directly.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaSplitButton : UiaItem, IInvokeProvider, IExpandCollapseProvider
    {
        /// <summary>
        /// One object carries both the invoke and the expand/collapse behaviour; it is required and
        /// read without a null check.
        /// </summary>
        private IUiaSplitButton mSourceSplitButton;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.SplitButton.Id;
            }
        }

        public UiaSplitButton(ISupportUia sourceItem,
                              ISupportUiaContainer sourceContainer,
                              IUiaSplitButton sourceSplitButton,
                              UiaItem uiaParent = null,
                              Control rootControl = null,
                              string uiaName = null,
                              Control itemControl = null,
                              object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mSourceSplitButton = sourceSplitButton;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Both patterns are offered without any null check; any other pattern id gives null.
            if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if (patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        #region IInvokeProvider
        public void Invoke()
        {
            // Passes this element to the source, as Expand and Collapse do below.
            mSourceSplitButton.InvokeExt(this);
        }
        #endregion

        #region IExpandCollapseProvider
        public ExpandCollapseState ExpandCollapseState
        {
            get
            {
                return mSourceSplitButton.ExpandCollapseState;
            }
        }

        public void Expand()
        {
            mSourceSplitButton.ExpandExt(this);
        }

        public void Collapse()
        {
            mSourceSplitButton.CollapseExt(this);
        }
        #endregion
    }
}
