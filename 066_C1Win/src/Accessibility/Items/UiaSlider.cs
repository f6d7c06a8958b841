/*
 * Exposes a slider to UI Automation with optional RangeValue, Selection and Value patterns, each
 * forwarded to its own provider. GetPatternProvider advertises only the patterns whose providers
 * exist. Every member also guards against a missing provider, returning false, 0 or null, or doing
 * nothing. Because IRangeValueProvider and IValueProvider share member names, the text Value is
 * implemented explicitly and the two SetValue methods are overloads.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a slider item
    /// </summary>
    public class UiaSlider : UiaItem, IRangeValueProvider, ISelectionProvider, IValueProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Slider.Id;

        /// <summary>
        /// When null, the range getters report 0, IsReadOnly reports false, and SetValue(double)
        /// does nothing.
        /// </summary>
        private IUiaRangeValueProvider _rangeValueItem;
        /// <summary>
        /// When null, both selection flags are false and GetSelection returns null.
        /// </summary>
        private IUiaSelectionProvider _selectItem;
        /// <summary>
        /// When null, the text Value is null and SetValue(string) does nothing.
        /// </summary>
        private IUiaValueProvider _valueItem;

        public UiaSlider(ISupportUia sourceItem, IUiaRangeValueProvider rangeValueItem = null, IUiaSelectionProvider selectItem = null, IUiaValueProvider valueItem = null, ISupportUiaContainer sourceContainer = null, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _rangeValueItem = rangeValueItem;
            _selectItem = selectItem;
            _valueItem = valueItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Each pattern needs its own provider; a slider can offer any combination of the
            // three.
            if (_rangeValueItem != null && patternId == RangeValuePatternIdentifiers.Pattern.Id)
                return this;

            if (_selectItem != null && patternId == SelectionPatternIdentifiers.Pattern.Id)
                return this;

            if (_valueItem != null && patternId == ValuePatternIdentifiers.Pattern.Id)
                return this;

            return null;
        }

        #region RangeValuePattern

        /// <inheritdoc />
        public bool IsReadOnly => _rangeValueItem == null ? false : _rangeValueItem.IsReadOnly;

        /// <inheritdoc />
        public double Value => _rangeValueItem == null ? 0D : _rangeValueItem.Value;

        /// <inheritdoc />
        public double LargeChange => _rangeValueItem == null ? 0D : _rangeValueItem.LargeChange;

        /// <inheritdoc />
        public double Maximum => _rangeValueItem == null ? 0D : _rangeValueItem.Maximum;

        /// <inheritdoc />
        public double Minimum => _rangeValueItem == null ? 0D : _rangeValueItem.Minimum;

        /// <inheritdoc />
        public double SmallChange => _rangeValueItem == null ? 0D : _rangeValueItem.SmallChange;

        /// <inheritdoc />
        public void SetValue(double value) => _rangeValueItem?.SetValue(value);

        #endregion

        #region ValuePattern

        /// <summary>
        /// Implemented explicitly because IRangeValueProvider declares Value as a double.
        /// IValueProvider.IsReadOnly is satisfied by the public IsReadOnly above, so it reports the
        /// range provider's flag, not this provider's.
        /// </summary>
        string IValueProvider.Value => _valueItem?.Value;

        /// <summary>
        /// Overloads SetValue(double): a string argument goes to the value provider, and a double
        /// goes to the range provider.
        /// </summary>
        public void SetValue(string value) => _valueItem?.SetValue(value);

        #endregion

        #region SelectionPattern

        /// <inheritdoc />
        public bool CanSelectMultiple => _selectItem == null ? false : _selectItem.CanSelectMultiple;

        /// <inheritdoc />
        public bool IsSelectionRequired => _selectItem == null ? false : _selectItem.IsSelectionRequired;

        /// <inheritdoc />
        public IRawElementProviderSimple[] GetSelection() => _selectItem?.GetSelection();

        #endregion
    }
}
