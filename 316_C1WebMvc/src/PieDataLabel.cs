using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using C1.Util.Licensing;
#if (MODEL)
using C1.Web.Mvc.Services.Design;
using System.Drawing.Design;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Extends the <see cref="DataLabelBase"/> class to represent the label associated with the pie.
    /// </summary>
    [C1TagHelperName("c1-flex-pie-datalabel")]
    public class PieDataLabel : DataLabelBase
    {
        internal PieDataLabel()
        {
            Initialize();
        }
        
        private void Initialize()
        {
            Position = C1.Web.Mvc.Chart.PieLabelPosition.Center;
        }

        /// <summary>
        /// Gets or sets the pie's data label position.
        /// </summary>
        [DefaultValue(C1.Web.Mvc.Chart.PieLabelPosition.Center)]
        public C1.Web.Mvc.Chart.PieLabelPosition Position { get; set; }

    }
}
