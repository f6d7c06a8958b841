using System.Linq.Expressions;
using C1.iOS.Core;
using CoreGraphics;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents the base class for all annotation object.
	/// </summary>
    public abstract class AnnotationBase : IAnnotationBase, IStyleProvider, IDependencyObject
    {
		#region Fields

        /// <summary>
        /// Set by AnnotationLayer when the annotation joins a layer that has a chart; GetStyle
        /// reads it to merge the chart's default style.
        /// </summary>
        ChartBase _chart;
		#endregion
		#region Mehtods
        public AnnotationBase()
        {
            Location = new CGPoint(0, 0);
            // New annotations start at the origin and use the theme background as their fill.
            AnnotationStyle = new ChartStyle() { Fill = C1.iOS.Core.ColorEx.ThemeBackgroundColor };
        }
        #endregion

        #region Dependency Property

		/// <summary>
		/// Identifies the <see cref="Attachment"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty AttachmentProperty =
            DependencyPropertyEx.Register<AnnotationBase, AnnotationAttachment>(p => p.Attachment, AnnotationAttachment.Absolute, null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Identifies the <see cref="Location"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty LocationProperty =
            DependencyPropertyEx.Register<AnnotationBase, CGPoint>(p => p.Location, default(CGPoint), null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Identifies the <see cref="PointIndex"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty PointIndexProperty =
            DependencyPropertyEx.Register<AnnotationBase, int>(p => p.PointIndex, 0, null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Identifies the <see cref="Position"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<AnnotationBase, AnnotationPosition>(p => p.Position, AnnotationPosition.Center, null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Identifies the <see cref="SeriesIndex"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty SeriesIndexProperty =
            DependencyPropertyEx.Register<AnnotationBase, int>(p => p.SeriesIndex, 0, null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Identifies the <see cref="TooltipText"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty TooltipTextProperty =
            DependencyPropertyEx.Register<AnnotationBase, string>(p => p.TooltipText, string.Empty, null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Identifies the <see cref="AnnotationStyle"/> dependency property.
		/// </summary>
        public static readonly DependencyProperty AnnotationStyleProperty =
            DependencyPropertyEx.Register<AnnotationBase, ChartStyle>(p => p.AnnotationStyle, null, null, (s, o, n) => { s.OnPropertyChanged(); });

		/// <summary>
		/// Gets or sets a value of the annotation attachment.
		/// </summary>
        public AnnotationAttachment Attachment
        {
            get { return (AnnotationAttachment)GetValue(AttachmentProperty); }
            set { SetValue(AttachmentProperty, value); }
        }

		/// <summary>
		/// Gets or sets a location coordinate the annotation object.
		/// </summary>
        public CGPoint Location
        {
            get { return (CGPoint)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

		/// <summary>
		/// Gets or sets a PointIndex value which used to specify data point the annotation object attached by default.
		/// </summary>
        public int PointIndex
        {
            get { return (int)GetValue(PointIndexProperty); }
            set { SetValue(PointIndexProperty, value); }
        }

		/// <summary>
		/// Gets or sets a value which specify position relative to the data point to attach the annotation on chart.
		/// </summary>
        public AnnotationPosition Position
        {
            get { return (AnnotationPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

		/// <summary>
		/// Gets or sets a SeriesIndex which value used to specify the series that the annotation should be attached and bind axes by default .
		/// </summary>
        public int SeriesIndex
        {
            get { return (int)GetValue(SeriesIndexProperty); }
            set { SetValue(SeriesIndexProperty, value); }
        }

		/// <summary>
		/// Gets or sets the text to show in a tooltip for the annotation.
		/// </summary>
        public string TooltipText
        {
            get { return (string)GetValue(TooltipTextProperty); }
            set { SetValue(TooltipTextProperty, value); }
        }

		/// <summary>
		/// Gets or sets a <see cref="ChartStyle"/> object of the annotation, which supported: fill, stroke, ..
		/// </summary>
		public ChartStyle AnnotationStyle
		{
			get { return (ChartStyle)GetValue(AnnotationStyleProperty); }
			set { SetValue(AnnotationStyleProperty, value); }
		}
		internal ChartBase Chart
		{
			get { return _chart; }
			set { _chart = value; }
		}

		#endregion

		#region Explicit interface implementations
		_Point IAnnotationBase.Location
        {
            get { return new _Point(Location.X, Location.Y); }
            set { Location = new CGPoint(value.X, value.Y); }
        }

        _Style IStyleProvider.GetStyle(string name)
        {
            // The stroke thickness of 1 applies only when AnnotationStyle is null, since ToStyle
            // replaces the whole object. The name argument is ignored, so "Content" gets the same
            // style.
            _Style s = new _Style() { StrokeThickness = 1 };

            if (AnnotationStyle != null)
            {
                s = AnnotationStyle.ToStyle();
            }

            // Chart is null until the annotation is added to a layer with a chart, so until then
            // only the annotation's own style is returned.
            return _chart == null ? s : s.Combine(((IStyleProvider)_chart).GetStyle(null));
        }
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // Clearing the style with null makes GetStyle fall back to the default of thickness 1.
            AnnotationStyle = style == null ? null : new ChartStyle(style);
        }

        _Size IAnnotationBase.GetSize()
        {
            return GetSize();
        }
        #endregion

        #region DpendencyObject
        /// <summary>
        /// Sets the value of a <see cref="DependencyProperty"/>.
        /// </summary>
        /// <param name="dp">The property to set.</param>
        /// <param name="value">The property value.</param>
        protected void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Gets the value of a <see cref="DependencyProperty"/>.
        /// </summary>
        /// <param name="dp">The property to get the value for.</param>
        /// <returns>The property current value.</returns>
        protected object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion

        #region Private

        /// <summary>
        /// The base type has no extent. Shapes override this, and it feeds both content fitting and
        /// the offset for Position.
        /// </summary>
        protected virtual _Size GetSize()
        {
            return new _Size();
        }

        protected void OnPropertyChanged()
        {
            // Changes only trigger a redraw once the annotation is attached to a FlexChart.
            var chart = Chart as FlexChart;
            chart?.Invalidate();
        }

		#endregion
	}
}
