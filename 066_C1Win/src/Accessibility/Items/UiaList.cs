/*
 * Exposes a list container to UI Automation with the List control type and the Selection pattern;
 * its three members are read straight from the selection provider passed to the constructor.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a list item (in C1ComboBox, for example)
    /// </summary>
    public class UiaList : UiaItem, ISelectionProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.List.Id;

        /// <summary>
        /// Required constructor argument; CanSelectMultiple, IsSelectionRequired and GetSelection
        /// dereference it directly.
        /// </summary>
        private IUiaSelectionProvider _selectItem;

        /// <summary>
        /// UiaTree reuses this constructor and passes its arguments through unchanged.
        /// </summary>
        public UiaList(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSelectionProvider selectItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _selectItem = selectItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Selection is advertised unconditionally, matching the required provider; every other
            // pattern id falls through to null.
            if (patternId == SelectionPattern.Pattern.Id)
                return this;

            return null;
        }

        #region SelectionPattern

        /// <inheritdoc />
        public bool CanSelectMultiple => _selectItem.CanSelectMultiple;

        /// <inheritdoc />
        public bool IsSelectionRequired => _selectItem.IsSelectionRequired;

        /// <inheritdoc />
        public IRawElementProviderSimple[] GetSelection() => _selectItem.GetSelection();

        #endregion
    }
}
