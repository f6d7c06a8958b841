using C1.Web.Mvc.Chart;
using System;
using System.Drawing;
using System.Linq;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents an abstract binding to use in creating annotation base builder.
    /// You should never try to instantiate this class. Instances of 
    /// this type are provided for you by extender.
    /// </summary>
    /// <typeparam name="TControl">The type of Annotation control.</typeparam>
    /// <typeparam name="TBuilder">The type of AnnotationBaseBuilder.</typeparam>
    public abstract class AnnotationBaseBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder> 
        where TControl : AnnotationBase
        where TBuilder : AnnotationBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Sets the container's Style.
        /// </summary>
        /// <param name="style">The Style value.</param>
        public TBuilder Style(C1.Web.Mvc.SVGStyle style)
        {
            // This overload replaces the whole Style object, which discards any earlier edits made
            // through the delegate overload.
            this.Object.Style = style;
            return this as TBuilder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationBaseBuilder&lt;TControl, TBuilder&gt;"/> class.
        /// </summary>
        /// <param name="obj">The container instance.</param>
        protected AnnotationBaseBuilder(TControl obj) : base(obj)
        {
        }

        /// <summary>
        /// Configures the  <see cref="AnnotationLayer{T}"/> attachment.
        /// </summary>
        /// <param name="value">A valid AnnotationAttachment value.</param>
        public TBuilder Attachment(C1.Web.Mvc.AnnotationAttachment value)
        {
            Object.Attachment = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Configures the  <see cref="AnnotationLayer{T}"/> IsVisible.
        /// </summary>
        /// <param name="value">A bool value.</param>
        public TBuilder IsVisible(bool value)
        {
            Object.IsVisible = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Configures the  <see cref="AnnotationLayer{T}"/> Name.
        /// </summary>
        /// <param name="value">A string value.</param>
        public TBuilder Name(string value)
        {
            Object.Name = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the x, y delta used to position annotation relative to its calculated position(as defined by Position and Point mixin properties)
        /// </summary>
        /// <param name="value">The pixel offset from the calculated position.</param>
        public TBuilder Offset(PointF value)
        {
            Object.Offset = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the point position of the annotation.
        /// </summary>
        /// <param name="value">The point position of the annotation.</param>
        public TBuilder Point(C1.Web.Mvc.DataPoint value)
        {
            Object.Point = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the index of the point within the Series to which annotation will be anchored to.
        /// </summary>
        /// <param name="value">The index of point.</param>
        public TBuilder PointIndex(int value)
        {
            Object.PointIndex = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets where to position the annotation relative to its anchor point(as defined by Point, SeriesIndex and PointIndex mixin properties)
        /// </summary>
        /// <param name="value">The AnnotationPosition value.</param>
        public TBuilder Position(AnnotationPosition value)
        {
            Object.Position = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the index of the series to which annotation will be attached.
        /// </summary>
        /// <param name="value">The index of series.</param>
        public TBuilder SeriesIndex(int value)
        {
            Object.SeriesIndex = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the container's Style.
        /// </summary>
        /// <param name="build">The style builder action.</param>
        public TBuilder Style(Action<SVGStyleBuilder> build)
        {
            // The delegate edits the existing Style object in place, so it must not be null when
            // this overload is called.
            build(new SVGStyleBuilder(this.Object.Style));
            return this as TBuilder;
        }

        /// <summary>
        /// Configures the  <see cref="AnnotationLayer{T}"/> Tooltip.
        /// </summary>
        /// <param name="value">A string value.</param>
        public TBuilder Tooltip(string value)
        {
            Object.Tooltip = value;
            return this as TBuilder;
        }
    }
}
