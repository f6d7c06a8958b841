using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders.C1Gauge
{
    /// <summary>
    /// The representation of
    /// origin point of gauge.
    /// The point used as the origin of the system to position the gauge inside it's element,
    /// {0.0, 0.0} is the top-left corner of the element, {0.5, 0.5} is the center of the element.
    /// </summary>
    public class Origin : Settings, IJsonEmptiable
    {
        /// <summary>
        /// Sets the
        /// x of the origin.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(0.5d)]
        [WidgetOption]
        public double X
        {
            get
            {
                return this.GetPropertyValue("X", 0.5d);
            }
            set
            {
                // Values outside 0 to 1 are stored as 0.5, the centre; for example, 1.2 becomes
                // 0.5. NaN fails both comparisons and is stored unchanged.
                double tmp = value;
                if (tmp < 0 || tmp > 1)
                {
                    tmp = 0.5;
                }
                SetPropertyValue("X", tmp);
            }
        }

        /// <summary>
        /// Sets the
        /// y of the origin.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(0.5d)]
        [WidgetOption]
        public double Y
        {
            get
            {
                return this.GetPropertyValue("Y", 0.5d);
            }
            set
            {
                // Uses the same clamping as X: anything outside 0 to 1 becomes 0.5.
                double tmp = value;
                if (tmp < 0 || tmp > 1)
                {
                    tmp = 0.5;
                }
                SetPropertyValue("Y", tmp);
            }
        }

        /// <summary>
        /// The origin counts as empty only when both X and Y are at the centre, 0.5. An empty
        /// origin is left out of the JSON.
        /// </summary>
        bool IJsonEmptiable.IsEmpty
        {
            get { return X == 0.5 && Y == 0.5; }
        }
    }
}
