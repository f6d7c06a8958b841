/*
 * Binds the c1-flex-pie-datalabel element to a pie data label stored under PieDataLabels, with a
 * Position attribute whose default argument is None.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-flex-pie-datalabel")]
    public class PieDataLabelTagHelper : DataLabelBaseTagHelper<PieDataLabel>
    {
        private string _collectionName = "PieDataLabels";
        protected override string CollectionName => _collectionName;

        public PieLabelPosition Position
        {
            get { return InnerHelper.GetPropertyValue<PieLabelPosition>("Position", C1.Web.Mvc.Chart.PieLabelPosition.None); }
            set { InnerHelper.SetPropertyValue("Position", value); }
        }

        /// <summary>
        /// Supplies DataLabel as the custom default property name, replacing whatever the base
        /// class yields.
        /// </summary>
        protected override string CustomDefaultPropertyName => "DataLabel";
    }
}
