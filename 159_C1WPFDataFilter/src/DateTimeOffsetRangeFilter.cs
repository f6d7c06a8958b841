/*
 * Keeps the range bounds of a DateTimeOffset filter valid after they are shifted to the active
 * offset. That offset is Offset, or the machine's current local offset when Offset is null. The
 * bound getters pass the stored value through CoerceToRespectOffsetShift, and the setters store it
 * unchanged.
 */
using System;

namespace C1.WPF.DataFilter
{
    /// <inheritdoc />
    public partial class DateTimeOffsetRangeFilter
    {
        internal TimeSpan ActualOffset => Offset ?? DateTimeOffset.Now.Offset;

        /// <inheritdoc />
        public override DateTimeOffset Minimum
        {
            get => CoerceToRespectOffsetShift(base.Minimum, ActualOffset); 
            set => base.Minimum = value;
        }

        /// <inheritdoc />
        public override DateTimeOffset Maximum
        {
            get => CoerceToRespectOffsetShift(base.Maximum, ActualOffset);
            set => base.Maximum = value;
        }

        /// <summary>
        /// Ensure that shift caused by applied offset doesn't turn value out of DateTimeOffset min or max.
        /// </summary>
        internal static DateTimeOffset CoerceToRespectOffsetShift(DateTimeOffset value, TimeSpan offset)
        {
            // Example: UtcTicks 0 (MinValue) with offset -5h gives -5h ticks, which is 5h below
            // the minimum; the value is moved up 5h so ToOffset gives local midnight of the first
            // day instead of throwing.
            var offsetedTicks = value.UtcTicks + offset.Ticks;
            
            var overlowed = DateTimeOffset.MinValue.Ticks - offsetedTicks;
            if (overlowed > 0)
            {
                return new DateTimeOffset(value.UtcTicks + overlowed, TimeSpan.Zero).ToOffset(offset);
            }
            // At the other end, MaxValue with offset +3h overflows by 3h, so the value is moved
            // back 3h and lands on the maximum local time.
            overlowed = offsetedTicks - DateTimeOffset.MaxValue.UtcTicks;
            if (overlowed > 0)
            {
                return new DateTimeOffset(value.UtcTicks - overlowed, TimeSpan.Zero).ToOffset(offset);
            }
            // In range, the value comes back with its own offset; only the coerced cases are
            // converted to the given offset.
            return value;
        }
    }
}
