using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Drawing;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Shared base for chart annotation tags. Values are stored in InnerHelper's property bag, and
    /// each getter supplies the default returned when the attribute is absent.
    /// </summary>
    public abstract class AnnotationBaseTagHelper<TControl> : SettingTagHelper<TControl>
        where TControl : AnnotationBase
    {
        /// <summary>
        /// Annotations are added to the parent's "Items" collection, which for these tags is the
        /// annotation layer.
        /// </summary>
        private string _collectionName = "Items";
        /// <summary>
        /// Gets a string containing the name of the collection that contains
        /// the child options associated with the control.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Gets or sets where to position the annotation.
        /// </summary>
        public AnnotationAttachment Attachment
        {
            get
            {
                // Defaults to DataIndex, the mode in which PointIndex and SeriesIndex are used.
                return InnerHelper.GetPropertyValue<AnnotationAttachment>("Attachment", AnnotationAttachment.DataIndex);
            }
            set
            {
                InnerHelper.SetPropertyValue("Attachment", value);
            }
        }
        /// <summary>
        /// Gets or sets whether the annotation is visible or not.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("IsVisible", true);
            }
            set
            {
                InnerHelper.SetPropertyValue("IsVisible", value);
            }
        }
        /// <summary>
        /// Gets or sets the name of the annotation.
        /// </summary>
        public string Name
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("Name", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Name", value);
            }
        }
        /// <summary>
        /// Gets or sets the SVG offset of the annotation.
        /// </summary>
        public PointF Offset
        {
            get
            {
                // When unset this returns an empty PointF, that is (0,0).
                return InnerHelper.GetPropertyValue<PointF>("Offset", new PointF());
            }
            set
            {
                InnerHelper.SetPropertyValue("Offset", value);
            }
        }
        /// <summary>
        /// Gets or sets the data point to which the annotation is attached.
        /// </summary>
        /// <remarks>
        /// Can be set if Attachment property is set to DataCoordinate value.
        /// </remarks>
        public DataPoint Point
        {
            get
            {
                // Only meaningful when Attachment is DataCoordinate; otherwise the value is
                // ignored by the rules in the remarks.
                return InnerHelper.GetPropertyValue<DataPoint>("Point", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Point", value);
            }
        }
        /// <summary>
        /// Gets or sets the index of the data point in a series to which the annotation is attached.
        /// </summary>
        /// <remarks>
        /// Can be set if Attachment property is set to DataIndex value.
        /// </remarks>
        public int PointIndex
        {
            get
            {
                // Defaults to 0, the first point of the series chosen by SeriesIndex.
                return InnerHelper.GetPropertyValue<int>("PointIndex", 0);
            }
            set
            {
                InnerHelper.SetPropertyValue("PointIndex", value);
            }
        }
        /// <summary>
        /// Gets or sets the relative position of the annotation regardless of its attachment point.
        /// </summary>
        public AnnotationPosition Position
        {
            get
            {
                return InnerHelper.GetPropertyValue<AnnotationPosition>("Position", AnnotationPosition.Center);
            }
            set
            {
                InnerHelper.SetPropertyValue("Position", value);
            }
        }
        /// <summary>
        /// Gets or sets the index of the series to which the annotation is attached.
        /// </summary>
        /// <remarks>
        /// Can be set if Attachment property is set to AxisCoordinate or DataIndex value.
        /// </remarks>
        public int SeriesIndex
        {
            get
            {
                return InnerHelper.GetPropertyValue<int>("SeriesIndex", 0);
            }
            set
            {
                InnerHelper.SetPropertyValue("SeriesIndex", value);
            }
        }
        /// <summary>
        /// Gets or sets the SVG style of the control.
        /// </summary>
        /// <remarks>
        /// Can be used to set the control's fill and stroke color, opacity, line width etc.
        /// </remarks>
        public SVGStyle Style
        {
            get
            {
                return InnerHelper.GetPropertyValue<SVGStyle>("Style", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Style", value);
            }
        }
        /// <summary>
        /// Gets or sets the tooltip to display when the pointer hovers over the annotation element.
        /// </summary>
        public string Tooltip
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("Tooltip", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Tooltip", value);
            }
        }
    }
}
