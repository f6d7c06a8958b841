using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag Helper class for BoxWhisker.
    /// </summary>
    [HtmlTargetElement("c1-flex-chart-boxwhisker")]
    public class BoxWhiskerTagHelper : ExtraSeriesTagHelper<object, BoxWhisker<object>>
    {
        /// <summary>
        /// Name of appropriate FlexChart collection.
        /// </summary>
        /// <value>Value of "Series".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Box-whisker is added to the chart's "Series" collection like an ordinary series.
        /// </summary>
        private string _collectionName = "Series";

        /// <summary>
        /// Gets or sets a number between 0 and 1 that determines the overlap between adjacent points.
        /// </summary>
        public float GapWidth
        {
            get
            {
                // When the attribute is absent the getter reports 0, which may differ from the
                // client default.
                return InnerHelper.GetPropertyValue(nameof(GapWidth), 0f);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(GapWidth), value);
            }
        }

        /// <summary>
        /// Gets or sets a number between 0 and 1 that determines the space between adjacent point groups (in category axes).
        /// </summary>
        public float GroupWidth
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(GroupWidth), 0f);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(GroupWidth), value);
            }
        }

        /// <summary>
        /// Gets or sets a style of lines that show mean for each point.
        /// </summary>
        public SVGStyle MeanLineStyle
        {
            get
            {
                return InnerHelper.GetPropertyValue<SVGStyle>(nameof(MeanLineStyle));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MeanLineStyle), value);
            }
        }

        /// <summary>
        /// Gets or sets a style of marker that shows mean for each point.
        /// </summary>
        public SVGStyle MeanMarkerStyle
        {
            get
            {
                return InnerHelper.GetPropertyValue<SVGStyle>(nameof(MeanMarkerStyle));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MeanMarkerStyle), value);
            }
        }

        /// <summary>
        /// Gets or sets the method of calculating quartiles in the data.
        /// </summary>
        public QuartileCalculation QuartileCalculation
        {
            get
            {
                // InclusiveMedian is what the getter reports when no value has been set.
                return InnerHelper.GetPropertyValue(nameof(QuartileCalculation), QuartileCalculation.InclusiveMedian);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(QuartileCalculation), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show each point in the box or not.
        /// </summary>
        public bool ShowInnerPoints
        {
            get
            {
                // All Show flags read as false until set explicitly.
                return InnerHelper.GetPropertyValue(nameof(ShowInnerPoints), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ShowInnerPoints), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a line for each point mean or not.
        /// </summary>
        public bool ShowMeanLine
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(ShowMeanLine), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ShowMeanLine), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a marker for each point mean or not.
        /// </summary>
        public bool ShowMeanMarker
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(ShowMeanMarker), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ShowMeanMarker), value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show each point as an outlier or not.
        /// </summary>
        public bool ShowOutliers
        {
            get
            {
                return InnerHelper.GetPropertyValue(nameof(ShowOutliers), false);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ShowOutliers), value);
            }
        }
    }
}
