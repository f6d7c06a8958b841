using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Gauge
{
	/// <summary>
	/// Represents a decorator that displays a tick.
	/// </summary>
	public class C1GaugeMark : C1GaugeDecorator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeMark"/> class.
		/// </summary>
		public C1GaugeMark()
		{
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Identifies the <see cref="Template"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TemplateProperty = DependencyProperty.Register(
			"Template",
			typeof(DataTemplate),
			typeof(C1GaugeMark),
			new PropertyMetadata(null, OnTemplatePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Interval"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
			"Interval",
			typeof(double),
			typeof(C1GaugeMark),
			new PropertyMetadata(0.0d, OnIntervalPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Alignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register(
			"Alignment",
			typeof(C1GaugeAlignment),
			typeof(C1GaugeMark),
			new PropertyMetadata(C1GaugeAlignment.Center, OnAlignmentPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="AlignmentOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AlignmentOffsetProperty = DependencyProperty.Register(
			"AlignmentOffset",
			typeof(double),
			typeof(C1GaugeMark),
			new PropertyMetadata(0.0d, OnAlignmentOffsetPropertyChanged));

		/// <summary>
		/// Reused, off-tree host in which a Shape is measured. A Shape is taken out of the
		/// presenter first, because an element can have only one parent.
		/// </summary>
		private Border _measureBorder = new Border();

		private void SetCustomDefaultValues()
		{
			IsRepeater = true;
		}

		private void OnTemplateChanged(DataTemplate oldValue)
		{
			// IsResetting makes ShowVisual rebuild each mark from the new template instead of
			// keeping its existing content. It is cleared after the relayout returns.
			IsResetting = true;
			UpdateLayout(UpdateLayoutReason.TemplateChanged);
			IsResetting = false;
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Alignment"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnAlignmentChanged(C1GaugeAlignment oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="AlignmentOffset"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnAlignmentOffsetChanged(double oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Interval" /> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnIntervalChanged(double oldValue)
		{
			// Negative intervals are clamped to 0. The assignment re-raises the change, so
			// relayout runs twice.
			if (Interval < 0d)
				Interval = 0d;

			UpdateLayout(UpdateLayoutReason.DefinitionChanged);
		}

		private void OnStrokeChanged(Brush oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		private void OnStrokeThicknessChanged(double oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		private void OnFillChanged(Brush oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		protected internal override void UpdateLayout(UpdateLayoutReason reason)
		{
			base.UpdateLayout(reason);
		}

		/// <summary>
		/// Gets the values in which the decorator appears.
		/// </summary>
		protected internal override IList<double> RepeaterValues
		{
			get
			{
				// Tick values from CalculatedFrom to CalculatedTo, stepped by Interval.
				return DecoratorUtils.GenerateValues(CalculatedFrom, CalculatedTo, Interval);
			}
		}

		/// <summary>
		/// Determines whether the decorator is visible for the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// <c>True</c> if the decorator is visible for the specified value; otherwise, <c>false</c>.
		/// </returns>
		protected internal override bool IsVisible(double value)
		{
			if (Context == null)
				return false;

			// Ticks outside the gauge's Minimum..Maximum are not shown.
			return DecoratorUtils.IsInRange(value, Context.Gauge.Minimum, Context.Gauge.Maximum);
		}

		/// <summary>
		/// Visualizes the decorator.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="value">The value.</param>
		protected internal override void ShowVisual(GaugeDrawingContext context, double value)
		{
			base.ShowVisual(context, value);

			var presenter = GetPresenter(context, value);

			// Content is built only on a reset or a first show, and only once the drawing area has
			// a non-zero width and height. Otherwise the old or empty content is kept, and
			// building is tried again on the next show.
			if (IsResetting || presenter.Content == null)
			{
				if (context.ActualSize.Width != 0 && context.ActualSize.Height != 0)
				{
					DataTemplate smallTemplate = null;
					// The detected default is only handed to LoadTemplate next to Template. It is
					// looked up only when the gauge enables auto-detection.
					if (context.Gauge.AutoDetectMarkTemplates)
						smallTemplate = OnDetectMarkTemplate();
					presenter.Content = DecoratorUtils.LoadTemplate(Template, smallTemplate);
				}
			}

			presenter.Opacity = Opacity;
			presenter.Visibility = Visibility;

			var shape = presenter.Content as FrameworkElement;
			if (shape != null) 
			{
				// The tick value becomes the DataContext, so bindings inside the template can use
				// it.
				shape.DataContext = value;

				TransformGroup transformGroup = DecoratorUtils.TransformGroup(presenter, 2);
				Size size;

				if (shape is Shape)
				{
					// Detach from the presenter before hosting the shape in the measuring border.
					presenter.Content = null;
					_measureBorder.Child = shape;
					_measureBorder.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
					size = shape.DesiredSize;
					_measureBorder.Child = null;
					presenter.Content = shape;
				}
				else
				{
					shape.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
					size = shape.DesiredSize;
				}

				// Uses the measured height so that Alignment places the mark against its location.
				var alignmentOffset = Context.Gauge.GetAlignedOffset(CalculatedLocation, size.Height, Alignment, AlignmentOffset);

				// Slot 1 of the two-entry group. Marks always rotate with their tick.
				transformGroup.Children[1] = context.Gauge.GetTransform(value, alignmentOffset, true);
				// Negative left and top half-sizes centre the mark on the transform origin. For
				// example, a 4x12 mark gets a margin of -2,-6,2,6.
				shape.Margin = new Thickness(-size.Width / 2, -size.Height / 2, size.Width / 2, size.Height / 2);
			}
		}

		/// <summary>
		/// Occurs when smaller mark needs mark template if it isn't given.
		/// </summary>
		protected virtual DataTemplate OnDetectMarkTemplate()
		{
			DataTemplate smallTemplate = null;
			// Only marks without their own Template take part, in decorator order. The first gets
			// the big default, the second the middle one, and all later ones the small one. A mark
			// with its own Template gets null.
			var marks = Context.Gauge.Decorators.OfType<C1GaugeMark>().Where(m => m.Template == null).ToList();
			if (marks.Contains(this))
			{
				if (marks.Count > 0 && marks[0] == this)
					smallTemplate = Context.Gauge.DefaultBigMarkTemplate;
				else if (marks.Count > 1 && marks[1] == this)
					smallTemplate = Context.Gauge.DefaultMiddleMarkTemplate;
				else
					smallTemplate = Context.Gauge.DefaultSmallMarkTemplate;
			}
			return smallTemplate;
		}

		#region C1GaugeMark
		/// <summary>
		/// Gets or sets the template used to define the visual representation of the mark.
		/// </summary>
		public DataTemplate Template
		{
			get { return (DataTemplate)GetValue(TemplateProperty); }
			set { SetValue(TemplateProperty, value); }
		}

		private static void OnTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mark = d as C1GaugeMark;
			var oldValue = e.OldValue as DataTemplate;
			mark.OnTemplateChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the increment between two ticks.
		/// </summary>
		public double Interval
		{
			get { return (double)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mark = d as C1GaugeMark;
			var oldValue = (double)e.OldValue;
			mark.OnIntervalChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the relative location of the marks.
		/// </summary>
		public C1GaugeAlignment Alignment
		{
			get { return (C1GaugeAlignment)GetValue(AlignmentProperty); }
			set { SetValue(AlignmentProperty, value); }
		}

		private static void OnAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mark = d as C1GaugeMark;
			var oldValue = (C1GaugeAlignment)e.OldValue;
			mark.OnAlignmentChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the additional offset for the marks.
		/// </summary>
		public double AlignmentOffset
		{
			get { return (double)GetValue(AlignmentOffsetProperty); }
			set { SetValue(AlignmentOffsetProperty, value); }
		}

		private static void OnAlignmentOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var mark = d as C1GaugeMark;
			var oldValue = (double)e.OldValue;
			mark.OnAlignmentOffsetChanged(oldValue);
		}
		#endregion

	}
}
