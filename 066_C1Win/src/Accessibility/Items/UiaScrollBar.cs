/*
 * Exposes a scroll bar to UI Automation with the ScrollBar control type and an optional RangeValue
 * pattern. Each RangeValue member passes straight through to the provider with no rescaling.
 * Minimum, Maximum, the step sizes and Value are therefore in the provider's own units, unlike
 * UiaProgressBar, which converts to percentages.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a scrollbar item 
    /// </summary>
    public class UiaScrollBar : UiaItem, IRangeValueProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.ScrollBar.Id;

        /// <summary>
        /// Optional in the constructor, but the RangeValue members dereference it directly; the
        /// pattern is advertised only when it is non-null.
        /// </summary>
        private IUiaRangeValueProvider _rangeValueItem;

        /// <summary>
        /// The provider sits between rootControl and uiaName in this constructor's parameter order,
        /// so pass it by name or position carefully.
        /// </summary>
        public UiaScrollBar(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, IUiaRangeValueProvider rangeValueItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _rangeValueItem = rangeValueItem;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            // Without a provider the scroll bar exposes no patterns at all.
            if (_rangeValueItem != null && patternId == RangeValuePatternIdentifiers.Pattern.Id)
                return this;

            return null;
        }

        #region RangeValuePattern

        /// <inheritdoc />
        public bool IsReadOnly => _rangeValueItem.IsReadOnly;

        /// <inheritdoc />
        public double LargeChange => _rangeValueItem.LargeChange;

        /// <inheritdoc />
        public double Maximum => _rangeValueItem.Maximum;

        /// <inheritdoc />
        public double Minimum => _rangeValueItem.Minimum;

        /// <inheritdoc />
        public double SmallChange => _rangeValueItem.SmallChange;

        /// <inheritdoc />
        public double Value => _rangeValueItem.Value;

        /// <inheritdoc />
        public void SetValue(double value) => _rangeValueItem.SetValue(value);

        #endregion
    }
}
