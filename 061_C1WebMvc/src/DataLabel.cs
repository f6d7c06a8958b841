using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Contains options for a data label.
    /// </summary>
    public class DataLabel : DataLabelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataLabel"/> class. 
        /// </summary>
        internal DataLabel()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // Top matches the [DefaultValue]; the other options stay at false, 0 or null.
            Position = Chart.LabelPosition.Top;
        }

        /// <summary>
        /// Gets or sets the position of the data labels.
        /// </summary>
        [DefaultValue(Chart.LabelPosition.Top)]
        public Chart.LabelPosition Position { get; set; }
    }
}
