using System;
using CoreGraphics;
using C1.iOS.Core;
using System.Linq.Expressions;

namespace C1.iOS.Chart.Annotation
{
    /// <summary>
    /// Represents the <see cref="Shape"/> class that presents an ellipse.
    /// </summary>
    /// <example>
    /// The following code create a green <see cref="Ellipse"/>, place the top-left corner of Ellipse in (0,0).
    /// <code language="c#">
    /// var ellipse = new Ellipse();
    /// ellipse.Location = new CGPoint(0, 0);
    /// ellipse.Attachment = AnnotationAttachment.DataCoordinate;
    /// ellipse.Position = AnnotationPosition.Center;
    /// ellipse.Width = 10;
    /// ellipse.Height = 10;
    /// ellipse.AnnotationStyle = new ChartStyle()
    /// { 
    /// Stroke = ColorEx.ColorFromArgb(255, 0, 255, 0),
    /// Fill = ColorEx.ColorFromArgb(255, 0, 255, 0) 
    /// };
    /// ellipse.Content = "Ellipse";
    /// 
    /// layer.Annotations.Add(ellipse);
    /// </code>
    /// </example>
    public class Ellipse : Shape, IEllipse
    {
        #region Ctor 
        /// <summary>
		/// Initialize a new instance of the <see cref="Ellipse"/> class.
		/// </summary>
        public Ellipse() : base() { }

		/// <summary>
		/// Initialize a new instance of the <see cref="Ellipse"/> class with the content.
		/// </summary>
		public Ellipse(String value) : base(value) { }

		/// <summary>
		/// Initialize a new instance of the <see cref="Ellipse"/> class with the content, width and height of ellipes.
		/// </summary>
        public Ellipse(String value, int width, int height) : this(value) { Width = width; Height = height; }
        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Width"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyPropertyEx.Register<Ellipse, double>(p => p.Width, 0);
        
        /// <summary>
        /// Identifies the <see cref="Height"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeightProperty = DependencyPropertyEx.Register<Ellipse, double>(p => p.Height, 0);
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the width of ellipes.
        /// </summary>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of ellipes.
        /// </summary>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }
        #endregion

        /// <summary>
        /// The renderer uses this size to check whether the content text fits and to offset the
        /// ellipse for Position; HitTest reads Width and Height directly.
        /// </summary>
        protected override _Size GetSize()
        {
            return new _Size(Width, Height);
        }
    }
}
