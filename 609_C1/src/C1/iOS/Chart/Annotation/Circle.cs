using System;
using CoreGraphics;
using C1.iOS.Core;
using System.Linq.Expressions;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Represents the <see cref="Shape"/> object that presents a circle.
    /// </summary>
    /// <example>
    /// The following code create a red <see cref="Circle"/>, place the top-left corner of Circle in (0,0).
    /// <code language="c#">
    /// var circle = new Circle();
    /// circle.Location = new CGPoint(0, 0);
    /// circle.Attachment = AnnotationAttachment.DataCoordinate;
    /// circle.Position = AnnotationPosition.Center;
    /// circle.Radius = 10;
    /// circle.AnnotationStyle = new ChartStyle()
    /// { 
    /// Stroke = ColorEx.ColorFromArgb(255, 255, 0, 0),
    /// Fill = ColorEx.ColorFromArgb(255, 255, 0, 0) 
    /// };
    /// circle.Content = "Circle";
    /// 
    /// layer.Annotations.Add(circle);
    /// </code>
    /// </example>
    public class Circle : Shape, ICircle
    {
        #region Ctor 
        /// <summary>
		/// Initialize a new instance of the <see cref="Circle"/> class.
		/// </summary>
        public Circle() : base() { }

		/// <summary>
		/// Initialize a new instance of the <see cref="Circle"/> class with the content.
		/// </summary>
        public Circle(String value) : base(value) { }

        /// <summary>
        /// Initialize a new instance of the <see cref="Circle"/> class with the content and the circle's radius.
        /// </summary>

        public Circle(String value, int radius) : this(value) { Radius = radius; }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Radius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyPropertyEx.Register<Circle, double>(p => p.Radius, 0);
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the radius of the circle.
        /// </summary>
        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        #endregion

        #region Protected

        /// <summary>
        /// The size is the diameter on both sides. For example, Radius 10 gives 20 by 20, which the
        /// renderer uses to place the shape and fit its content.
        /// </summary>
        protected override _Size GetSize()
        {
            return new _Size(Radius*2, Radius*2);
        }
        #endregion
    }
}
