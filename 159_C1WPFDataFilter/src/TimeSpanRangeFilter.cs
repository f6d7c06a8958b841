/*
 * Adds a Placeholder string to the TimeSpan range filter, with changes going through SetField like
 * the filters' other properties.
 */
using System;

namespace C1.WPF.DataFilter
{
    public partial class TimeSpanRangeFilter : RangeFilterBase<TimeSpan>
    {
        #region Properties
        private string _placeholder;

        public string Placeholder
        {
            get => _placeholder;

            set
            {
                SetField(ref _placeholder, value, nameof(Placeholder));
            }
        }

        #endregion
    }
}
