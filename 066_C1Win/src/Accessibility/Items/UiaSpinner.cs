/*
 * Exposes a spinner to UI Automation with the Spinner control type and the RangeValue pattern. Its
 * members pass straight through to the provider, with no rescaling and no null fallbacks.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a spinner item
    /// </summary>
    public class UiaSpinner : UiaItem, IRangeValueProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.Spinner.Id;

        /// <summary>
        /// Required; every RangeValue member dereferences it directly.
        /// </summary>
        private IUiaRangeValueProvider _rangeValueItem;

        /// <summary>
        /// sourceContainer and rangeValueItem are required positional arguments that come ahead of
        /// the optional ones.
        /// </summary>
        public UiaSpinner(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaRangeValueProvider rangeValueItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _rangeValueItem = rangeValueItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // RangeValue is always advertised, relying on the required provider; other ids give
            // null.
            if (patternId == RangeValuePatternIdentifiers.Pattern.Id)
                return this;

            return null;
        }

        #region RangeValuePattern

        /// <inheritdoc />
        public bool IsReadOnly => _rangeValueItem.IsReadOnly;

        /// <inheritdoc />
        public double Value => _rangeValueItem.Value;

        /// <inheritdoc />
        public double LargeChange => _rangeValueItem.LargeChange;

        /// <inheritdoc />
        public double Maximum => _rangeValueItem.Maximum;

        /// <inheritdoc />
        public double Minimum => _rangeValueItem.Minimum;

        /// <inheritdoc />
        public double SmallChange => _rangeValueItem.SmallChange;

        /// <inheritdoc />
        public void SetValue(double value) => _rangeValueItem.SetValue(value);

        #endregion
    }
}
