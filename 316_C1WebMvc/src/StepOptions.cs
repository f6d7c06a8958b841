using C1.Web.Mvc.Chart;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;


namespace C1.Web.Mvc
{
    /// <summary>
    /// This class includes properties which specific to each step type in the chart.
    /// </summary>
    public class StepOptions
    {
        /// <summary>
        /// Initialize
        /// </summary>
        internal StepOptions()
        {
            // Position keeps the default value of the StepPosition enum, because Initialize
            // assigns nothing.
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating the position of the step in the x direction in a stepped area or bar chart.
        /// </summary>
        public StepPosition Position { get; set; }

    }
}
