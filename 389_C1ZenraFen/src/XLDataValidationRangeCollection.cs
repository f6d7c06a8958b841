using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Defines a collection of range changes for the data validation.
    /// </summary>
    public class XLDataValidationRangeCollection : System.Collections.ObjectModel.Collection<XLRange>
    {
        internal XLDataValidationRangeCollection(XLDataValidation dv)
        {
            DataValidation = dv;
        }

        /// <summary>
        /// Gets data validation.
        /// </summary>
        public XLDataValidation DataValidation { get; private set; }

        /// <summary>
        /// Records should always be recalculated when the value is true.
        /// </summary>
        public bool ToughRecalc { get; set; }

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var range in this)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                // Ranges are joined with single spaces, for example "A1:B2 D4".
                sb.Append(range);
            }
            return sb.ToString();
        }
    }
}
