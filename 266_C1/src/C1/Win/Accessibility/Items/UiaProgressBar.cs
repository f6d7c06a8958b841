/*
 * Presents a progress indicator to UI Automation on a fixed 0 to 100 scale, whatever range the
 * source control uses. Reads go through GetCalcedValue, which maps the source value onto percent.
 * Writes go through GetUnCalcedValue, which maps a percent back into the source range. Both the
 * range-value and the string-value views depend on the range helper for Minimum and Maximum. Both
 * views always report themselves as read-only.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaProgressBar : UiaItem, IRangeValueProvider, IValueProvider
    {
        /// <summary>
        /// Supplies the source Minimum, Maximum and numeric Value; every percent conversion reads
        /// it.
        /// </summary>
        IUiaRangeValueProvider mRangeValueItem;
        /// <summary>
        /// Supplies the value as a string, which is parsed as a number before it is converted.
        /// </summary>
        IUiaValueProvider mValueItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.ProgressBar.Id;
            }
        }

        public UiaProgressBar(ISupportUia sourceItem,
                              IUiaRangeValueProvider uiaRangeValue = null,
                              IUiaValueProvider uiaValue = null,
                              UiaItem uiaParent = null,
                              Control rootControl = null,
                              string uiaName = null,
                              Control itemControl = null,
                              object objectToCache = null,
                              ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mRangeValueItem = uiaRangeValue;
            mValueItem = uiaValue;
        }

        /// <summary>
        /// The Value pattern is offered only when both helpers exist, because its conversion also
        /// reads Minimum and Maximum from the range helper.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if ((mRangeValueItem != null) && (patternId == RangeValuePatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            if ((mValueItem != null) && (mRangeValueItem != null) && (patternId == ValuePatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            return null;
        }

        #region IRangeValueProvider Members

        /// <summary>
        /// The members are implemented explicitly because IRangeValueProvider and IValueProvider
        /// both declare IsReadOnly, Value and SetValue, and Value and SetValue differ in type
        /// between the two interfaces.
        /// </summary>
        bool IRangeValueProvider.IsReadOnly
        {
            get { return true; }
        }

        double IRangeValueProvider.LargeChange
        {
            // NaN is reported for both change steps, so no step size is offered.
            get { return double.NaN; }
        }

        /// <summary>
        /// The reported range is always 0 to 100, whatever the source range, because Value is
        /// returned as a percent.
        /// </summary>
        double IRangeValueProvider.Maximum
        {
            get { return 100.0; }
        }

        double IRangeValueProvider.Minimum
        {
            get { return 0.0; }
        }

        double IRangeValueProvider.SmallChange
        {
            get { return double.NaN; }
        }

        double IRangeValueProvider.Value
        {
            get
            {
                return GetCalcedValue(true);
            }
        }

        void IRangeValueProvider.SetValue(double val)
        {
            // Converts the incoming percent back into the source range first; for example, with a
            // source range of 20 to 220, a value of 25 is stored as 70.
            mRangeValueItem.SetValue(GetUnCalcedValue(val));
        }

        #endregion

        #region IValueProvider Members

        bool IValueProvider.IsReadOnly
        {
            get { return true; }
        }

        string IValueProvider.Value
        {
            get
            {
                // The percent is turned back into a string with the default ToString, so a result
                // such as 25 is returned as the text 25.
                return GetCalcedValue(false).ToString();
            }
        }

        void IValueProvider.SetValue(string val)
        {
            mValueItem.SetValue(GetUnCalcedValue(Convert.ToDouble(val)).ToString());
        }

        #endregion

        /// <summary>
        /// For a source range of 20 to 220 and a source value of 70, the result is (70 - 20) / 200
        /// * 100 = 25. Under double arithmetic, when Maximum equals Minimum the division yields NaN
        /// or an infinity rather than throwing an exception.
        /// </summary>
        private double GetCalcedValue(bool isRange)
        {
            double d;
            if (isRange)
            {
                d = mRangeValueItem.Value;
            }
            else
            {
                d = Convert.ToDouble(mValueItem.Value);
            }
            return (d - mRangeValueItem.Minimum) / (mRangeValueItem.Maximum - mRangeValueItem.Minimum) * 100.0;
        }

        /// <summary>
        /// This is the inverse of GetCalcedValue: 25 / 100 * (220 - 20) + 20 gives 70 again.
        /// </summary>
        private double GetUnCalcedValue(double val)
        {
            return val / 100.0 * (mRangeValueItem.Maximum - mRangeValueItem.Minimum) + mRangeValueItem.Minimum;
        }
    }
}
