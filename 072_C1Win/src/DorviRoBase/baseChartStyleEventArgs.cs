using System;
using C1.Util.Styles;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Provides data for the events that raises when something happens the <see cref="baseChartStyle"/>.
    /// </summary>
    public class baseChartStyleEventArgs : System.EventArgs
    {
        /// <summary>
        /// The <see cref="baseChartStyle"/> object that raised event call.
        /// </summary>
        public readonly baseChartStyle style;
        /// <summary>
        /// Name of the style attribute that has changed.
        /// </summary>
        public readonly string attributeName = "";
        /// <summary>
        /// Previous object in an style attribute.
        /// </summary>
        public readonly object oldValue = null;
        /// <summary>
        /// New object that has been set in an style attribute.
        /// </summary>
        public readonly object newValue = null;

        /// <summary>
        /// Creates an instance of the <see cref="baseChartStyleEventArgs"/> class that represents the specified <see cref="baseChartStyle"/> object.
        /// </summary>
        public baseChartStyleEventArgs(baseChartStyle s)
        {
            // With this overload, attributeName stays "" and both values stay null.
            this.style = s;
        }
        /// <summary>
        /// Creates an instance of the <see cref="baseChartStyleEventArgs"/> class that represents the specified <see cref="baseChartStyle"/> object and a name of an style attribute.
        /// </summary>
        public baseChartStyleEventArgs(baseChartStyle s, string attname)
        {
            this.style = s;
            this.attributeName = attname;

        }
        /// <summary>
        /// Creates an instance of the <see cref="baseChartStyleEventArgs"/> class that represent the specified <see cref="baseChartStyle"/> object, name of an style attribute and values.
        /// </summary>
        public baseChartStyleEventArgs(baseChartStyle s, StyleEventArgs e)
        {
            this.style = s;
            // Copies the attribute name and the old and new values from the util-level event, so
            // listeners do not need a reference to the C1.Util.Styles types.
            this.attributeName = e.attName;
            this.oldValue = e.oldValue;
            this.newValue = e.newValue;
        }
    }
}
