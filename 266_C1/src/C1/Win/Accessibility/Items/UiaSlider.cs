/*
 * Presents a slider to UI Automation with the RangeValue, Selection and Value patterns, each
 * supplied by its own optional helper. GetPatternProvider offers a pattern only when its helper
 * exists. Every member still checks its helper and falls back to neutral answers when it is null:
 * 0.0, false, or null. One public IsReadOnly serves both the range and the value interfaces, so
 * the Value pattern reports the range helper's read-only flag.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaSlider : UiaItem, IRangeValueProvider, ISelectionProvider, IValueProvider
    {
        /// <summary>
        /// All three helpers are optional; each one that is null leaves its pattern off and its
        /// members on fallback values.
        /// </summary>
        private IUiaRangeValueProvider mRangeValueItem;
        private IUiaSelectionProvider mSelectItem;
        private IUiaValueProvider mValueItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.Slider.Id;
            }
        }

        public UiaSlider(ISupportUia sourceItem,
                         IUiaRangeValueProvider rangeValueItem = null,
                         IUiaSelectionProvider selectItem = null,
                         IUiaValueProvider valueItem = null,
                         ISupportUiaContainer sourceContainer = null,
                         UiaItem uiaParent = null,
                         Control rootControl = null,
                         string uiaName = null,
                         Control itemControl = null, 
                         object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mRangeValueItem = rangeValueItem;
            mSelectItem = selectItem;
            mValueItem = valueItem;
        }

        /// <summary>
        /// The checks run in a fixed order, but each one tests a different pattern id, so at most
        /// one of them can match.
        /// </summary>
        public override object GetPatternProvider(int patternId)
        {
            if ((mRangeValueItem != null) && (patternId == RangeValuePatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            if ((mSelectItem != null) && (patternId == SelectionPatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            if ((mValueItem != null) && (patternId == ValuePatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            return null;
        }

        #region IRangeValueProvider Members

        /// <summary>
        /// As a public member with the signature both interfaces need, this property implements
        /// IsReadOnly for IRangeValueProvider and for IValueProvider. It therefore gives the range
        /// helper's answer to Value pattern clients too, and false when there is no range helper.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (mRangeValueItem != null) ? mRangeValueItem.IsReadOnly : false;
            }
        }

        public double Value
        {
            get
            {
                // The range reads all fall back to 0.0 when no range helper was supplied, so
                // Minimum, Maximum and Value all appear as 0.
                return (mRangeValueItem != null) ? mRangeValueItem.Value : 0.0;
            }
        }

        public double LargeChange
        {
            get
            {
                return (mRangeValueItem != null) ? mRangeValueItem.LargeChange : 0.0;
            }
        }

        public double Maximum
        {
            get
            {
                return (mRangeValueItem != null) ? mRangeValueItem.Maximum : 0.0;
            }
        }

        public double Minimum
        {
            get
            {
                return (mRangeValueItem != null) ? mRangeValueItem.Minimum : 0.0;
            }
        }

        public double SmallChange
        {
            get
            {
                return (mRangeValueItem != null) ? mRangeValueItem.SmallChange : 0.0;
            }
        }

        /// <summary>
        /// The double and string overloads of SetValue serve the two interfaces separately, and
        /// each does nothing when its helper is missing.
        /// </summary>
        public void SetValue(double value)
        {
            if (mRangeValueItem != null)
            {
                mRangeValueItem.SetValue(value);
            }
        }
        #endregion

        #region IValueProvider Members

        /// <summary>
        /// Implemented explicitly because the public Value property already returns the double for
        /// the range interface.
        /// </summary>
        string IValueProvider.Value
        {
            get
            {
                return (mValueItem != null) ? mValueItem.Value : null;
            }
        }

        public void SetValue(string value)
        {
            if (mValueItem != null)
            {
                mValueItem.SetValue(value);
            }
        }

        #endregion

        #region ISelectionProvider Members

        public bool CanSelectMultiple
        {
            get { return (mSelectItem != null) ? mSelectItem.CanSelectMultiple : false; }
        }

        public bool IsSelectionRequired
        {
            get { return (mSelectItem != null) ? mSelectItem.IsSelectionRequired : false; }
        }

        public IRawElementProviderSimple[] GetSelection()
        {
            // Returns null, not an empty array, when no selection helper exists.
            return (mSelectItem != null) ? mSelectItem.GetSelection() : null;
        }

        #endregion
    }
}
