using System.Web.UI;
using System.Web.UI.WebControls;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    public class BulletGraph : LinearGaugeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BulletGraph"/> class.
        /// </summary>
        public BulletGraph()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the number that defines the "bad" value of the gauge.
        /// </summary>
        [C1Ignore]
        public double Bad { get; set; }

        /// <summary>
        /// Gets or sets the number that defines the "good" value of the gauge. 
        /// </summary>
        [C1Ignore]
        public double Good { get; set; }

        /// <summary>
        /// Gets or sets the number that defines the "target" value of the gauge. The "target" value is not constrained to the minimum and maximum values of the bullet graph.
        /// </summary>
        [C1Ignore]
        public double Target { get; set; }
    }
}
