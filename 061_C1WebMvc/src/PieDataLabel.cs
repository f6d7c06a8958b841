namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Chart;
    using System.ComponentModel;

    /// <summary>
    /// Defines how the labels are displayed on the Pie.
    /// </summary>
    public class PieDataLabel : DataLabelBase
    {
        internal PieDataLabel()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Assigns the new Position declared here, which hides the base one; code holding a
            // DataLabelBase reference sees the other property.
            Position = C1.Web.Mvc.Chart.PieLabelPosition.Center;
        }

        /// <summary>
        /// Gets or sets a value that determines the position of Pie data label
        /// </summary>
        [DefaultValue(C1.Web.Mvc.Chart.PieLabelPosition.Center)]
        public new PieLabelPosition Position { get; set; }
    }
}
