using System;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Annotation
{
    /// <summary>
    ///  Represents an annotation of line shape.
    /// </summary>
    public class Line : Shape, ILine
    {
        /// <summary>
        /// Identifies the <see cref="Line.Start"/> dependency property.
        /// </summary>
        public static readonly BindableProperty StartProperty =
            BindablePropertyEx.Register<Line, Point>(nameof(Start), new Point());

        /// <summary>
        /// Identifies the <see cref="Line.End"/> dependency property.
        /// </summary>
        public static readonly BindableProperty EndProperty =
            BindablePropertyEx.Register<Line, Point>(nameof(End), new Point());
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line(string value)
            : base(value)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line(string value, Point start, Point end)
            : this(value)
        {
            // Start and End have no change callback, so moving the line after attachment does not
            // by itself redraw it.
            this.Start = start;
            this.End = end;
        }

        /// <summary>
        /// Gets or sets the start point of the line.
        /// </summary>
        public Point Start
        {
            get => (Point)GetValue(StartProperty);
            set => SetValue(StartProperty, value);
        }
        /// <summary>
        /// Gets or sets the end point of the line.
        /// </summary>
        public Point End
        {
            get => (Point)GetValue(EndProperty);
            set => SetValue(EndProperty, value);
        }
        /// <summary>
        /// The interface setters discard the value. Only the read side reflects Start.
        /// </summary>
        _Point ILine.Start
        {
            get
            {
                return new _Point(this.Start.X, this.Start.Y);
            }
            set
            {
            }
        }
        _Point ILine.End
        {
            get
            {
                return new _Point(this.End.X, this.End.Y);
            }
            set
            {
            }
        }
        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        protected override _Size GetSize()
        {
            // The result is the bounding box of the two points regardless of direction. For
            // example, (10,40) to (30,10) gives 20 x 30.
            return new _Size(Math.Abs(Start.X - End.X), Math.Abs(Start.Y - End.Y));
        }
    }
}
