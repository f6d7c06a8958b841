/*
 * Exposes a progress bar to UI Automation, reporting its value as a percentage in both the
 * RangeValue and Value patterns. probVal maps a raw value from a provider onto the 0 to 100 scale
 * using the range provider's Minimum and Maximum. realVal maps a percentage back before writes are
 * forwarded. Both conversions read the range provider, so the Value pattern depends on it too.
 */
using C1.Win.Accessibility.Items.BaseInterfaces;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Represents a progress bar item 
    /// </summary>
    public class UiaProgressBar : UiaItem, IRangeValueProvider, IValueProvider
    {
        /// <inheritdoc />
        protected override int UiaControlType => ControlType.ProgressBar.Id;

        private IUiaRangeValueProvider _uiaRangeValue;
        private IUiaValueProvider _uiaValue;

        public UiaProgressBar(ISupportUia sourceItem, IUiaRangeValueProvider uiaRangeValue = null, IUiaValueProvider uiaValue = null, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            _uiaRangeValue = uiaRangeValue;
            _uiaValue = uiaValue;
        }

        /// <inheritdoc />
        public override object GetPatternProvider(int patternId)
        {
            if (_uiaRangeValue != null && patternId == RangeValuePatternIdentifiers.Pattern.Id)
                return this;

            if (_uiaValue != null && patternId == ValuePatternIdentifiers.Pattern.Id)
            return this;

            return null;
        }
        
        #region RangeValuePattern

        /// <summary>
        /// Reported as read-only, with a fixed 0 to 100 range and NaN step sizes.
        /// </summary>
        bool IRangeValueProvider.IsReadOnly => true;

        double IRangeValueProvider.LargeChange => double.NaN;

        double IRangeValueProvider.Maximum => 100D;

        double IRangeValueProvider.Minimum => 0D;

        double IRangeValueProvider.SmallChange => double.NaN;

        /// <summary>
        /// probVal(true) reads the raw number from the range provider.
        /// </summary>
        double IRangeValueProvider.Value => probVal(true);

        /// <summary>
        /// The incoming percentage is converted back to the provider's units before being
        /// forwarded.
        /// </summary>
        void IRangeValueProvider.SetValue(double val) => _uiaRangeValue.SetValue(realVal(val));
        #endregion

        #region ValuePattern

        bool IValueProvider.IsReadOnly => true;

        /// <summary>
        /// Formatted by double.ToString using the current culture.
        /// </summary>
        string IValueProvider.Value => probVal(false).ToString();

        void IValueProvider.SetValue(string val) => _uiaValue.SetValue(realVal(Convert.ToDouble(val)).ToString());

        private double probVal(bool range)
        {
            double value;
            
            // The range branch reads a double directly, while the value branch parses the
            // provider's text.
            if (range)
                value = _uiaRangeValue.Value;
            else
                value = Convert.ToDouble(_uiaValue.Value);

            // Worked example: with Minimum 20, Maximum 220 and raw 70, this gives (70 - 20) / 200
            // * 100 = 25. Results are not clamped, and equal Minimum and Maximum make the double
            // division yield NaN or an infinity.
            return ((value - _uiaRangeValue.Minimum) / (_uiaRangeValue.Maximum - _uiaRangeValue.Minimum)) * 100D;
        }

        /// <summary>
        /// Inverse of probVal: with the same range, 25 becomes 0.25 * 200 + 20 = 70.
        /// </summary>
        private double realVal(double val) => (val / 100D) * (_uiaRangeValue.Maximum - _uiaRangeValue.Minimum) + _uiaRangeValue.Minimum;

        #endregion
    }
}
