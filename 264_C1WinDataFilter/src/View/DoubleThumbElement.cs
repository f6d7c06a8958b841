#if !ASPNET
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System;

namespace C1.Win.DataFilter.View
{
    class DoubleThumbElement : ThumbElement
    {
        private readonly RangeFilter _filter;
        public DoubleThumbElement(RangeFilter filter, bool upper = false) : base(upper) 
        {
            _filter = filter;
        }
        public override object GetThumbValue()
        {
            return Math.Round(Value, _filter.Digits);
        }
    }
}
#endif
