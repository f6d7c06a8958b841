using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Chart.Annotation
{
    public partial class Line : Shape, DorviRo.Annotation.ILine
    {
        #region Dependency Property Handling
        public Point Start
        {
            get { return (Point)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        /// <summary>
        /// StartProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Start"/>
        /// </summary>
        // Using a DependencyProperty as the backing store for StartProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StartProperty =
          DependencyProperty.Register("Start", typeof(Point), typeof(C1.Xaml.Chart.Annotation.Line), new PropertyMetadata(default(Point)));

        public Point End
        {
            get { return (Point)GetValue(EndProperty); }
            set { SetValue(EndProperty, value); }
        }

        /// <summary>
        /// EndProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="End"/>
        /// </summary>
        // Using a DependencyProperty as the backing store for EndProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty EndProperty =
          DependencyProperty.Register("End", typeof(Point), typeof(C1.Xaml.Chart.Annotation.Line), new PropertyMetadata(default(Point)));
        #endregion Dependency Property Handling
        public Line() : base()
        {
            
        }
        public Line(string value) : base(value)
        {
        }
        /// <summary>
        /// Calls the content constructor first so that Content is set before the points.
        /// </summary>
        public Line(string value, Point start, Point end) : this(value)
        {
            this.Start = start;
            this.End = end;
        }

        #region ILine Members
        DorviRo._Point DorviRo.Annotation.ILine.Start
        {
            get
            {
                return new DorviRo._Point(Start.X, Start.Y);
            }
            // The interface setters do nothing; Start and End change only through the dependency
            // properties.
            set
            {
            }
        }
        DorviRo._Point DorviRo.Annotation.ILine.End
        {
            get
            {
                return new DorviRo._Point(End.X, End.Y);
            }
            set
            {
            }
        }
        #endregion ILine Members
        protected override DorviRo._Size GetSize()
        {
            // The size is the bounding box of the two points whatever their order, so a line from
            // (10,40) to (30,5) gives 20x35.
            return new DorviRo._Size(Math.Abs(Start.X - End.X), Math.Abs(Start.Y - End.Y));
        }
    }
}
