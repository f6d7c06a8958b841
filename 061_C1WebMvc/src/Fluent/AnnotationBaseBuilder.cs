using System;
using System.Drawing;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a base class for the <see cref="AnnotationBase"/> object.
    /// </summary>
    /// <typeparam name="TControl">The control type of <see cref="AnnotationBase"/>.</typeparam>
    /// <typeparam name="TBuilder">The builder type of <see cref="AnnotationBaseBuilder{TControl, TBuilder}"/>.</typeparam>
    public abstract class AnnotationBaseBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
		where TControl : AnnotationBase
		where TBuilder : AnnotationBaseBuilder<TControl, TBuilder>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="TControl"/> object to be extended.</param>
        protected AnnotationBaseBuilder(TControl obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Attachment"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that specifies how the annotation content is bound within it's container.</param>
        public TBuilder Attachment(AnnotationAttachment value)
		{
			Object.Attachment = value;
			// Casting this to TBuilder keeps the derived builder type in a chain; the constraint
			// on TBuilder guarantees the cast succeeds for correctly declared subclasses.
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.IsVisible"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the annotation is visible.</param>
        public TBuilder IsVisible(bool value)
		{
			Object.IsVisible = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Name"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The name.</param>
        public TBuilder Name(string value)
		{
			Object.Name = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Offset"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The X and Y position of the annotation relative to it's attachment point, in pixels.</param>
        public TBuilder Offset(PointF value)
		{
			// Offset is a System.Drawing PointF, so X and Y are floats in pixels relative to the
			// attachment point.
			Object.Offset = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Point"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The specific point of data that annotation is attached to.</param>
        public TBuilder Point(DataPoint value)
		{
			Object.Point = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.PointIndex"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The index of the item contained in the <see cref="Chart.ChartSeries`1.ItemsSource"/> collection to which
        /// the annotation should be attached.</param>
        public TBuilder PointIndex(int value)
		{
			// Stored as given with no range check against the series items.
			Object.PointIndex = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Position"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the annotation position.</param>
        public TBuilder Position(AnnotationPosition value)
		{
			Object.Position = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.SeriesIndex"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The index of the series to which the annotation should be attached.</param>
        public TBuilder SeriesIndex(int value)
		{
			// Stored as given with no check that the series exists.
			Object.SeriesIndex = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Style"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="build">The <see cref="System.Action"/> to build the <see cref="SVGStyle"/>.</param>
        public TBuilder Style(Action<SVGStyleBuilder> build)
		{
			// The action edits the existing Style object in place rather than replacing it, so
			// settings made earlier on that style are kept.
			build(new SVGStyleBuilder(Object.Style));
			return this as TBuilder;
		}
		
        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Tooltip"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="value">The tooltip.</param>
        public TBuilder Tooltip(string value)
		{
			Object.Tooltip = value;
			return this as TBuilder;
		}

        /// <summary>
        /// Sets the value of the <see cref="AnnotationBaseBuilder{TControl, TBuilder}.Style"/> property for the <see cref="AnnotationBase"/> object being constructed.
        /// </summary>
        /// <param name="style">The <see cref="SVGStyle"/>.</param>
        public new TBuilder Style(SVGStyle style)
        {
            // This overload replaces the Style object outright, so anything configured through the
            // action overload before this call is discarded.
            Object.Style = style;
            return this as TBuilder;
        }
    }
}
