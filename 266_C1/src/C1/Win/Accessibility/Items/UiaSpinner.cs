/*
 * Presents a spin control to UI Automation as a Spinner whose range state comes from a required
 * helper. GetPatternProvider always offers the RangeValue pattern. Every member forwards its read
 * or SetValue to the helper unchanged, without null checks or scaling.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaSpinner : UiaItem, IRangeValueProvider
    {
        /// <summary>
        /// Set from a required constructor argument and read by every member without a null check.
        /// </summary>
        private IUiaRangeValueProvider mRangeValueItem;
        protected override int UiaControlType
        {
            get
            {
                return ControlType.Spinner.Id;
            }
        }

        public UiaSpinner(ISupportUia sourceItem,
                          ISupportUiaContainer sourceContainer,
                          IUiaRangeValueProvider rangeValueItem,
                          UiaItem uiaParent = null,
                          Control rootControl = null,
                          string uiaName = null,
                          Control itemControl = null,
                          object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mRangeValueItem = rangeValueItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Offered without checking the helper, unlike the optional-helper classes; any other
            // pattern id gives null.
            if (patternId == RangeValuePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        #region IRangeValueProvider
        public bool IsReadOnly
        {
            get
            {
                return mRangeValueItem.IsReadOnly;
            }
        }

        public double Value
        {
            get
            {
                return mRangeValueItem.Value;
            }
        }

        public double LargeChange
        {
            get
            {
                return mRangeValueItem.LargeChange;
            }
        }

        public double Maximum
        {
            get
            {
                return mRangeValueItem.Maximum;
            }
        }

        public double Minimum
        {
            get
            {
                return mRangeValueItem.Minimum;
            }
        }

        public double SmallChange
        {
            get
            {
                return mRangeValueItem.SmallChange;
            }
        }

        public void SetValue(double value)
        {
            // The value is passed through as given; any range checks are left to the helper.
            mRangeValueItem.SetValue(value);
        }
        #endregion
    }
}
