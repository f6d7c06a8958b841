namespace C1.Web.Mvc.Fluent
{
    using System;

    /// <summary>
    /// Defines fluent interface for <see cref="AnnotationLayer{T}"/>.
    /// </summary>
	public class AnnotationLayerBuilder<T> : ExtenderBuilder<AnnotationLayer<T>, AnnotationLayerBuilder<T>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AnnotationLayerBuilder{T}" /> class.
		/// </summary>
		/// <param name="extender">The extender.</param>
		public AnnotationLayerBuilder(AnnotationLayer<T> extender)
            : base(extender)
        {
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Text"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddText(Action<TextBuilder> build = null)
        {
            // The annotation is configured before it joins Items, so a build action that throws
            // leaves the layer unchanged.
            var annotation = new Text();
            // When build is null, a default Text annotation is still added.
            if (build != null)
            {
                build(new TextBuilder(annotation));
            }

            // Every call appends a new annotation, and nothing removes duplicates.
            Object.Items.Add(annotation);
            return this;
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Circle"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddCircle(Action<CircleBuilder> build = null)
        {
            // This follows the same order as AddText: create, configure, then append.
            var annotation = new Circle();
            if (build != null)
            {
                build(new CircleBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Ellipse"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddEllipse(Action<EllipseBuilder> build = null)
        {
            // A null build adds an ellipse with default settings.
            var annotation = new Ellipse();
            if (build != null)
            {
                build(new EllipseBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Rectangle"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddRectangle(Action<RectangleBuilder> build = null)
        {
            // The rectangle joins Items only after configuration.
            var annotation = new Rectangle();
            if (build != null)
            {
                build(new RectangleBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }
        
        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Image"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddImage(Action<ImageBuilder> build = null)
        {
            // Each call adds a separate Image annotation.
            var annotation = new Image();
            if (build != null)
            {
                build(new ImageBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Line"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddLine(Action<LineBuilder> build = null)
        {
            // A null build still adds a default line.
            var annotation = new Line();
            if (build != null)
            {
                build(new LineBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Polygon"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddPolygon(Action<PolygonBuilder> build = null)
        {
            // Points and other settings come only from the build action, so a null action adds a
            // default polygon.
            var annotation = new Polygon();
            if (build != null)
            {
                build(new PolygonBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }

        /// <summary>
        /// Adds annotation with <see cref="AnnotationType.Square"/>.
        /// </summary>
        /// <param name="build">Another function to config more details of annotation instance.</param>
        /// <returns>the builder of <see cref="AnnotationLayer{T}"/>.</returns>
        public AnnotationLayerBuilder<T> AddSquare(Action<SquareBuilder> build = null)
        {
            // This follows the same pattern as the other Add methods.
            var annotation = new Square();
            if (build != null)
            {
                build(new SquareBuilder(annotation));
            }

            Object.Items.Add(annotation);
            return this;
        }
    }
}
