/*
 * Presents a scroll bar to UI Automation as a ScrollBar whose range state is supplied by an
 * optional helper. The RangeValue pattern is offered only when that helper exists. Its members
 * then forward each read and SetValue to the helper unchanged, with no scaling or clamping here.
 */
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    public class UiaScrollBar : UiaItem, IRangeValueProvider
    {
        /// <summary>
        /// May be null; when it is, the RangeValue pattern is not offered, and the members, which
        /// have no null checks of their own, are not meant to be reached.
        /// </summary>
        private IUiaRangeValueProvider mRangeValueItem;

        protected override int UiaControlType
        {
            get
            {
                return ControlType.ScrollBar.Id;
            }
        }

        public UiaScrollBar(ISupportUia sourceItem,
                            UiaItem uiaParent = null,
                            Control rootControl = null,
                            IUiaRangeValueProvider rangeValueItem = null,
                            string uiaName = null,
                            Control itemControl = null,
                            object objectToCache = null,
                            ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            mRangeValueItem = rangeValueItem;
        }

        public override object GetPatternProvider(int patternId)
        {
            // Any other pattern id, or a missing helper, gives null.
            if ((mRangeValueItem != null) && (patternId == RangeValuePatternIdentifiers.Pattern.Id))
            {
                return this;
            }
            return null;
        }

        #region IRangeValueProvider Members

        public bool IsReadOnly
        {
            get { return mRangeValueItem.IsReadOnly; }
        }

        public double LargeChange
        {
            get { return mRangeValueItem.LargeChange; }
        }

        public double Maximum
        {
            get { return mRangeValueItem.Maximum; }
        }

        public double Minimum
        {
            get { return mRangeValueItem.Minimum; }
        }

        public double SmallChange
        {
            get { return mRangeValueItem.SmallChange; }
        }

        public double Value
        {
            get { return mRangeValueItem.Value; }
        }

        public void SetValue(double value)
        {
            // The value is passed through as given; any range checks are left to the helper.
            mRangeValueItem.SetValue(value);
        }

        #endregion
    }
}
