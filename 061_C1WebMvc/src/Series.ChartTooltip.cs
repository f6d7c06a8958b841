using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;



namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the charts <see cref="FlexChart{T}" /> tooltip.
    /// </summary>
    public class ChartTooltip:TooltipBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartTooltip"/> class. 
        /// </summary>
        internal ChartTooltip()
        {
            Initialize();
        }





        /// <summary>
        /// Initialize is empty: Content starts null and Threshold starts 0.
        /// </summary>
        void Initialize()
        {
            
        }

        /// <summary>
        /// Gets or sets the content of the tooltip.
        /// The content may contain the following keywords, which are replaced by their corresponding values 
        /// when the tooltip contents are generated: x,y, value, name and unit.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// threshold tooltip settings, for multiple series charts only
        /// show item tooltip if mouse is within threshold pixels of the item
        /// otherwise show series tooltip
        /// </summary>
        public int Threshold { get; set; }
    }
}
