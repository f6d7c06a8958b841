using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the AnnotationLayer builder.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <seealso cref="C1.Web.Mvc.Fluent.ExtenderBuilder&lt;C1.Web.Mvc.AnnotationLayer&lt;T&gt;, C1.Web.Mvc.Fluent.AnnotationLayerBuilder&lt;T&gt;&gt;" />
    public class AnnotationLayerBuilder<T> : ExtenderBuilder<C1.Web.Mvc.AnnotationLayer<T>, AnnotationLayerBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationLayerBuilder{T}"/> class.
        /// </summary>
        /// <param name="extender">The <see cref="C1.Web.Mvc.AnnotationLayer{T}" /> instance.</param>
        public AnnotationLayerBuilder(C1.Web.Mvc.AnnotationLayer<T> extender) : base(extender)
        {
        }

        /// <summary>
        /// Adds text annotation to current chart and sets the properties of the added annotation by using the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute with Annotation text.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddText(Action<TextBuilder> build = null)
        {
            // Each Add method follows the same order: create the shape, let the optional delegate
            // configure it, then append it, so items render in call order.
            var text = new C1.Web.Mvc.Chart.Text();

            // A null delegate still adds the shape with default settings.
            if (build != null)
            {
                build(new TextBuilder(text));
            }

            // Repeated calls add separate shapes; nothing checks for duplicate ids.
            Object.Items.Add(text);

            return this;
        }

        /// <summary>
        /// Adds circle annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute with circle annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddCircle(Action<CircleBuilder> build = null)
        {
            var circle = new C1.Web.Mvc.Chart.Circle();

            if (build != null)
            {
                build(new CircleBuilder(circle));
            }

            Object.Items.Add(circle);

            return this;
        }

        /// <summary>
        /// Adds ellipse annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute with ellipse annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddEllipse(Action<EllipseBuilder> build = null)
        {
            var ellipse = new C1.Web.Mvc.Chart.Ellipse();

            if (build != null)
            {
                build(new EllipseBuilder(ellipse));
            }

            Object.Items.Add(ellipse);

            return this;
        }

        /// <summary>
        /// Adds rectangle annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to current rectangle annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddRectangle(Action<RectangleBuilder> build = null)
        {
            var rectangle = new C1.Web.Mvc.Chart.Rectangle();

            if (build != null)
            {
                build(new RectangleBuilder(rectangle));
            }

            Object.Items.Add(rectangle);

            return this;
        }

        /// <summary>
        /// Adds image annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute with image annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>

        public AnnotationLayerBuilder<T> AddImage(Action<ImageBuilder> build = null)
        {
            var image = new C1.Web.Mvc.Chart.Image();

            if (build != null)
            {
                build(new ImageBuilder(image));
            }

            Object.Items.Add(image);

            return this;
        }

        /// <summary>
        /// Adds line annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute with current line annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddLine(Action<LineBuilder> build = null)
        {
            var line = new C1.Web.Mvc.Chart.Line();

            if (build != null)
            {
                build(new LineBuilder(line));
            }

            Object.Items.Add(line);

            return this;
        }

        /// <summary>
        /// Adds polygon annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute witht current polygon annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddPolygon(Action<PolygonBuilder> build = null)
        {
            var polygon = new C1.Web.Mvc.Chart.Polygon();

            if (build != null)
            {
                build(new PolygonBuilder(polygon));
            }

            Object.Items.Add(polygon);

            return this;
        }

        /// <summary>
        /// Adds square annotation to current chart and sets the properties of the added annotation with the default parameters of the build delegate.
        /// </summary>
        /// <param name="build">The Action to execute with square annotation.</param>
        /// <returns>The <see cref="C1.Web.Mvc.Fluent.AnnotationLayerBuilder{T}" />.</returns>
        public AnnotationLayerBuilder<T> AddSquare(Action<SquareBuilder> build = null)
        {
            var square = new C1.Web.Mvc.Chart.Square();

            if (build != null)
            {
                build(new SquareBuilder(square));
            }

            Object.Items.Add(square);

            return this;
        }
    }
}
