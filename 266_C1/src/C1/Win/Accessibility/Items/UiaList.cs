/*
 * Builds the UI Automation list element, which always offers the Selection pattern and returns
 * null for any other pattern. Whether several items may be selected, whether a selection is
 * required, and the current selection all come from the selection source given to the constructor.
 * UiaTree reuses this class unchanged apart from its control type.
 */
using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using System.Runtime.Versioning;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    public class UiaList : UiaItem, ISelectionProvider
    {
        private IUiaSelectionProvider _selectItem;

        protected override int UiaControlType => ControlType.List.Id;

        public UiaList(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSelectionProvider selectItem,
            UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _selectItem = selectItem;
        }
        public override object GetPatternProvider(int patternId)
        {
            // The pattern is offered without checking the selection source, whose members below
            // are read without a null check.
            if (patternId == SelectionPattern.Pattern.Id)
                return this;

            return null;
        }

        #region ISelectionProvider
        public bool CanSelectMultiple => _selectItem.CanSelectMultiple;

        public bool IsSelectionRequired => _selectItem.IsSelectionRequired;

        public IRawElementProviderSimple[] GetSelection() => _selectItem.GetSelection();

        #endregion
    }
}
