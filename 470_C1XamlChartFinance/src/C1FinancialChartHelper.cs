/*
 * Defines a mutable record for one price period (date text, open, high, low, close and volume) and
 * an observable list of such records; both types are hidden from editor member lists by the
 * EditorBrowsable attribute.
 */
using DorviRo;
using DorviRo.Finance;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// This <c>class</c> is hidden for UWP.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class Quote
    {
        /// <summary>
        /// Leaves every price and volume at 0 and Date null, so items can be filled through
        /// property setters.
        /// </summary>
        public Quote()
        {
        }

        /// <summary>
        /// Stores the arguments as given: Date stays text, and no check is made that high is at
        /// least low.
        /// </summary>
        public Quote(string date, double open, double high, double low, double close, double volume)
        {
            Date = date;
            Open = open;
            High = high;
            Low = low;
            Close = close;
            Volume = volume;
        }

        public string Date { get; set; }

        public double High { get; set; }

        public double Low { get; set; }

        public double Open { get; set; }

        public double Close { get; set; }

        public double Volume { get; set; }
    }

    /// <summary>
    /// This <c>class</c> is hidden for UWP.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class QuoteCollection : System.Collections.ObjectModel.ObservableCollection<Quote>
    {
        public QuoteCollection()
        {
        }
    }
}
