using C1.CodeGeneration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace C1.WPF.Core
{
	/// <summary>
	/// Border element.
	/// </summary>
	[ContentProperty(nameof(Content))]
	[C1Control(CheckLicense = false)]
	public class C1Border : C1View, IDependencyObject
	{
		/// <summary>
		/// Holds the content element. When CornerRadius is non-zero the content sits inside
		/// _elementContentPresenter so a clip can be set on the presenter. Otherwise the content is
		/// this element's direct visual child. Only one of the two is ever the visual child.
		/// </summary>
		private FrameworkElement _content;
		private ContentPresenter _elementContentPresenter;

		/// <summary>
		/// The static constructor registers this property with a default of Inner and routes
		/// changes to OnBorderAlignmentChanged.
		/// </summary>
		[C1DependencyProperty(OnChangedCallback = "OnBorderAlignmentChanged")]
		public BorderAlignment _borderAlignment;

		/// <summary>
		/// Identifies the <see cref="BorderAlignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BorderAlignmentProperty;

		static C1Border()
		{
			BorderAlignmentProperty = DependencyPropertyEx.Register<C1Border, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner, null, (c, o, n) => c.OnBorderAlignmentChanged(), null, false);
			// Points the default style key at this type so the theme style declared for C1Border
			// is applied.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Border), new FrameworkPropertyMetadata(typeof(C1Border)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Border"/> class.
		/// </summary>
		public C1Border()
		{
			InitializeModel();
		}

		private bool IsUIInitialized { get; set; }

		/// <summary>
		/// Gets or sets the alignment of the border relative to the element bounds.
		/// </summary>
		public BorderAlignment BorderAlignment
		{
			get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
			set { SetValue(BorderAlignmentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the content of border.
		/// </summary>
		public FrameworkElement Content
		{
			get { return _content; }
			set
			{
				// Setting the same instance again is a no-op, so the element is not detached and
				// reattached.
				if (!ReferenceEquals(_content, value))
				{
					// The old content is visually parented either by the presenter or by this
					// element, so it is detached from whichever one holds it.
					if (_elementContentPresenter != null)
						_elementContentPresenter.Content = null;
					else RemoveVisualChild(_content);
					// The logical parent is always this element, whichever visual host is in use.
					RemoveLogicalChild(_content);

					_content = value;

					if (_elementContentPresenter != null)
						_elementContentPresenter.Content = _content;
					else AddVisualChild(_content);
					AddLogicalChild(_content);

					// New content needs a fresh measure. The foreground and font hooks run again
					// so they act on the new element.
					InvalidateMeasure();
					OnForegroundChanged();
					OnFontChanged();
				}
			}
		}

		/// <summary>
		/// Builds the visual tree for the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// A template can be applied more than once, so the previous UI is torn down before it
			// is initialized again.
			if (IsUIInitialized)
				FinalizeUI();
			base.OnApplyTemplate();
			IsUIInitialized = true;
			InitializeUI();
		}

		/// <summary>
		/// Releases the resources used by the element.
		/// </summary>
		/// <param name="disposing"><c>True</c> to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Repeated calls do nothing here, but the base Dispose is still called every time.
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (IsUIInitialized)
					{
						FinalizeUI();
						IsUIInitialized = false;
					}
					FinalizeModel();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeModel()
		{
			// The border is a container and not a keyboard focus stop.
			IsTabStop = false;
		}

		private void FinalizeModel()
		{ }

		private void InitializeUI()
		{ }

		private void FinalizeUI()
		{ }

		/// <summary>
		/// Returns the rectangle traced by the outer edge of the border, relative to the element
		/// bounds. Inner stays within the bounds. Center extends outward by half the thickness.
		/// Outer extends outward by the full thickness. For example, thickness 3 with Center and
		/// layout rounding gives left/top ceil(1.5)=2 and right/bottom floor(1.5)=1, so the rect is
		/// (-2, -2, w+3, h+3).
		/// </summary>
		internal static Rect GetBorderArea(Thickness borderThickness, BorderAlignment alignment, double width, double height, bool useLayoutRounding)
		{
			switch (alignment)
			{
				default:
				case BorderAlignment.Inner:
					return new Rect(0, 0, width, height);
				case BorderAlignment.Center:
					var bl = borderThickness.Left / 2;
					var bt = borderThickness.Top / 2;
					var br = borderThickness.Right / 2;
					var bb = borderThickness.Bottom / 2;
					// Rounding the leading sides up and the trailing sides down keeps both edges
					// on whole pixels while the total still equals the thickness.
					if (useLayoutRounding)
					{
						bl = MathEx.Ceiling(bl);
						bt = MathEx.Ceiling(bt);
						br = MathEx.Floor(br);
						bb = MathEx.Floor(bb);
					}
					return new Rect(
						-bl,
						-bt,
						width + bl + br,
						height + bt + bb);
				case BorderAlignment.Outer:
					return new Rect(
						-borderThickness.Left,
						-borderThickness.Top,
						width + borderThickness.Left + borderThickness.Right,
						height + borderThickness.Top + borderThickness.Bottom);
			}
		}

		/// <summary>
		/// Returns the part of the border that lies inside the element bounds, which layout
		/// reserves around the content. It must round exactly as GetBorderArea does, so that the
		/// inside part plus the outside part equals the thickness. With thickness 3 and Center, the
		/// margin is left 3-2=1 and right 3-1=2.
		/// </summary>
		private static Thickness GetBorderMargin(Thickness borderThickness, BorderAlignment alignment, bool useLayoutRounding)
		{
			switch (alignment)
			{
				default:
				case BorderAlignment.Inner:
					return borderThickness;
				case BorderAlignment.Center:
					var bl = borderThickness.Left / 2;
					var bt = borderThickness.Top / 2;
					var br = borderThickness.Right / 2;
					var bb = borderThickness.Bottom / 2;
					if (useLayoutRounding)
					{
						bl = MathEx.Ceiling(bl);
						bt = MathEx.Ceiling(bt);
						br = MathEx.Floor(br);
						bb = MathEx.Floor(bb);
					}
					return new Thickness(
						borderThickness.Left - bl,
						borderThickness.Top - bt,
						borderThickness.Right - br,
						borderThickness.Bottom - bb
						);
				case BorderAlignment.Outer:
					return new Thickness();
			}
		}

		/// <summary>
		/// A non-zero corner radius means the background is clipped and the content is hosted in
		/// the presenter.
		/// </summary>
		private bool NeedsClippingBackground => CornerRadius != new CornerRadius();

		/// <summary>
		/// Gets the number of visual child elements within this element.
		/// </summary>
		protected override int VisualChildrenCount => _elementContentPresenter == null && _content == null ? 0 : 1;

		/// <summary>
		/// Adds a logical child object to the current instance of <see cref="C1Border"/>.
		/// </summary>
		/// <param name="child">The child object to add.</param>
		public void AddLogicalChildInternal(object child) => AddLogicalChild(child);

		/// <summary>
		/// Removes a logical child object from the current instance of <see cref="C1Border"/>.
		/// </summary>
		/// <param name="child">The child object to remove.</param>
		public void RemoveLogicalChildInternal(object child) => RemoveLogicalChild(child);

		/// <summary>
		/// Returns the single visual child of this element.
		/// </summary>
		/// <param name="index">The zero-based index of the child element in collection.</param>
		/// <returns>The child element.</returns>
		protected override Visual GetVisualChild(int index) => _elementContentPresenter ?? _content;

		/// <summary>
		/// Gets an enumerator for logical child elements of this element.
		/// </summary>
		protected override IEnumerator LogicalChildren => GetLogicalChildren().GetEnumerator();

		/// <summary>
		/// Only the content is a logical child. The presenter is only a visual host.
		/// </summary>
		private IEnumerable GetLogicalChildren()
		{
			if (_content != null)
				yield return _content;
		}

		/// <summary>
		/// Provides the behavior for the Measure pass of layout. Classes can override this method to define their own Measure pass behavior.
		/// </summary>
		/// <param name="availableSize">The available size that this object can give to child objects. Infinity (Double.PositiveInfinity) can be specified as a value to indicate that the object will size to whatever content is available.</param>
		/// <returns>A size that represents the size that is required to arrange child content.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// Reserved space is the inside part of the border plus Padding.
			var padding = ThicknessEx.Sum(GetBorderMargin(BorderThickness, BorderAlignment, UseLayoutRounding), Padding);
			// An infinite size is passed through so the content can size to itself. A finite size
			// is reduced by the reserved space, and goes no lower than zero when the reserved
			// space exceeds it.
			var contentAvailableWidth = DoubleEx.IsFinite(availableSize.Width) ? Math.Max(0, availableSize.Width - padding.Left - padding.Right) : availableSize.Width;
			var contentAvailableHeight = DoubleEx.IsFinite(availableSize.Height) ? Math.Max(0, availableSize.Height - padding.Top - padding.Bottom) : availableSize.Height;
			var contentAvailableSize = new Size(contentAvailableWidth, contentAvailableHeight);
			var contentSize = GetContentMeasureSize(contentAvailableSize, DoubleEx.IsFinite(contentAvailableWidth), DoubleEx.IsFinite(contentAvailableHeight));

			return new Size(
				MathEx.Between(0, availableSize.Width, contentSize.Width + padding.Left + padding.Right, true),
				MathEx.Between(0, availableSize.Height, contentSize.Height + padding.Top + padding.Bottom, true)
				);
		}

		/// <summary>
		/// Provides the behavior for the Arrange pass of layout. Classes can override this method to define their own Arrange pass behavior.
		/// </summary>
		/// <param name="finalSize">The final size that the element should obtain during layout.</param>
		/// <returns>The actual size that is required after layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Must compute the same reserved space as MeasureOverride, or the content would be
			// arranged out of step with its measure.
			var padding = ThicknessEx.Sum(GetBorderMargin(BorderThickness, BorderAlignment, UseLayoutRounding), Padding);

			// arrange content element
			var view = _elementContentPresenter ?? _content;
			// The content fills the space left inside the reserved space, with width and height
			// clamped at zero.
			view?.Arrange(new Rect(
				x: padding.Left,
				y: padding.Top,
				width: Math.Max(0, finalSize.Width - padding.Left - padding.Right),
				height: Math.Max(0, finalSize.Height - padding.Top - padding.Bottom)
			));

			// The element always takes the full final size, whatever the content's size.
			return finalSize;
		}

		/// <summary>
		/// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			// For Center and Outer alignment this rectangle extends beyond the element bounds, so
			// the border is drawn outside them.
			var borderArea = GetBorderArea(BorderThickness, BorderAlignment, ActualWidth, ActualHeight, UseLayoutRounding);
			OnRenderBorder(drawingContext, borderArea, BorderThickness, CornerRadius.Max(0));

			// A null clip means the background is drawn as a plain rectangle.
			StreamGeometry backgroundClipGeometry = NeedsClippingBackground ? GetClipGeometry(borderArea, BorderThickness, CornerRadius) : null;

			var backgroundArea = borderArea;
			// The background lies inside the border. With Inner alignment, a 100x50 element and
			// thickness 2, the background is (2, 2, 96, 46).
			RectEx.Inflate(ref backgroundArea, ThicknessEx.Opposite(BorderThickness));
			// When the border covers the whole area, neither the background nor the content is
			// drawn.
			if (backgroundArea.Width > 0 && backgroundArea.Height > 0)
			{
				// Each PushClip must be matched by a Pop before the next drawing call.
				if (backgroundClipGeometry != null)
					drawingContext.PushClip(backgroundClipGeometry);
				OnRenderBackground(drawingContext, backgroundArea);
				if (backgroundClipGeometry != null)
					drawingContext.Pop();

				// Derived types opt in. Their content area is the background minus Padding, and
				// their drawing is clipped to it.
				if (NeedsRenderContent)
				{
					var contentArea = backgroundArea;
					RectEx.Inflate(ref contentArea, ThicknessEx.Opposite(Padding));
					if (contentArea.Width > 0 && contentArea.Height > 0)
					{
						drawingContext.PushClip(new RectangleGeometry(contentArea));
						OnRenderContent(drawingContext, contentArea);
						drawingContext.Pop();
					}
				}
			}

			// The presenter exists only while CornerRadius is non-zero, so its clip is rebuilt on
			// every render.
			if (_elementContentPresenter != null)
			{
				if (CornerRadius != new CornerRadius())
				{
					// The path is laid out on a box that includes Padding around the presenter.
					// Subtracting Padding moves each point into the presenter's own coordinates.
					Point moveLogicalPoint(Point p)
					{
						// ContentPresenter uses host visual placement
						return new Point(
							x: p.X - Padding.Left,
							y: p.Y - Padding.Top
						);
					}

					var w = _elementContentPresenter.ActualWidth + Padding.Left + Padding.Right;
					var h = _elementContentPresenter.ActualHeight + Padding.Top + Padding.Bottom;
					var geometry = new StreamGeometry();
					using (var ctx = geometry.Open())
					{
						// Each corner radius is reduced by half the adjacent border thickness and
						// clamped at zero, matching the inner curve of the border.
						ctx.BeginFigure(moveLogicalPoint(new Point(CornerRadius.TopLeft - BorderThickness.Left / 2, 0)), isFilled: true, isClosed: true);
						var boundRadius = new Size(
							width: Math.Max(0, CornerRadius.TopRight - BorderThickness.Right / 2),
							height: Math.Max(0, CornerRadius.TopRight - BorderThickness.Top / 2)
						);
						ctx.LineTo(moveLogicalPoint(new Point(w - boundRadius.Width, 0)), isStroked: false, isSmoothJoin: true);
						// An arc size of (h, w) rotated by 90 degrees gives a horizontal radius of
						// w and a vertical radius of h. Every ArcTo in this file relies on this
						// swap.
						ctx.ArcTo(
							moveLogicalPoint(new Point(
								x: w,
								y: CornerRadius.TopRight - BorderThickness.Top / 2
							)),
							new Size(boundRadius.Height, boundRadius.Width), 90, false, SweepDirection.Clockwise, isStroked: false, isSmoothJoin: true
						);
						boundRadius = new Size(
							width: Math.Max(0, CornerRadius.BottomRight - BorderThickness.Right / 2),
							height: Math.Max(0, CornerRadius.BottomRight - BorderThickness.Bottom / 2)
						);
						ctx.LineTo(moveLogicalPoint(new Point(w, h - boundRadius.Height)), isStroked: false, isSmoothJoin: true);
						ctx.ArcTo(
							moveLogicalPoint(new Point(
								x: w - (CornerRadius.BottomRight - BorderThickness.Right / 2),
								y: h
							)),
							new Size(boundRadius.Height, boundRadius.Width), 90, false, SweepDirection.Clockwise, isStroked: false, isSmoothJoin: true
						);
						boundRadius = new Size(
							width: Math.Max(0, CornerRadius.BottomLeft - BorderThickness.Left / 2),
							height: Math.Max(0, CornerRadius.BottomLeft - BorderThickness.Bottom / 2)
						);
						ctx.LineTo(moveLogicalPoint(new Point(boundRadius.Width, h)), isStroked: false, isSmoothJoin: true);
						ctx.ArcTo(
							moveLogicalPoint(new Point(
								x: 0,
								y: h - (CornerRadius.BottomLeft - BorderThickness.Bottom / 2)
							)),
							new Size(boundRadius.Height, boundRadius.Width), 90, false, SweepDirection.Clockwise, isStroked: false, isSmoothJoin: true
						);
						boundRadius = new Size(
							width: Math.Max(0, CornerRadius.TopLeft - BorderThickness.Left / 2),
							height: Math.Max(0, CornerRadius.TopLeft - BorderThickness.Top / 2)
						);
						ctx.LineTo(moveLogicalPoint(new Point(0, boundRadius.Height)), isStroked: false, isSmoothJoin: true);
						ctx.ArcTo(
							moveLogicalPoint(new Point(
								x: CornerRadius.TopLeft - BorderThickness.Left / 2,
								y: 0
							)),
							new Size(boundRadius.Height, boundRadius.Width), 90, false, SweepDirection.Clockwise, isStroked: false, isSmoothJoin: true
						);
					}
					// The geometry is not changed after this point. A frozen Freezable can be
					// shared without change tracking.
					geometry.Freeze();
					_elementContentPresenter.Clip = geometry;
				}
				else
					_elementContentPresenter.Clip = null;
			}
		}

		/// <summary>
		/// Builds the inner outline of the border, which is used to clip the background. With a
		/// TopRight radius of 8 and thickness 2, that corner uses radii of 7 by 7.
		/// </summary>
		private static StreamGeometry GetClipGeometry(Rect borderArea, Thickness borderThickness, CornerRadius cornerRadius)
		{
			var geometry = new StreamGeometry();
			using (var ctx = geometry.Open())
			{
				double w, h;
				ctx.BeginFigure(
					startPoint: new Point(
						x: borderArea.Left + cornerRadius.TopLeft + borderThickness.Left / 2,
						y: borderArea.Top + borderThickness.Top
					),
					isFilled: true,
					isClosed: true
				);
				w = Math.Max(0, cornerRadius.TopRight - borderThickness.Right / 2);
				h = Math.Max(0, cornerRadius.TopRight - borderThickness.Top / 2);
				ctx.LineTo(
					new Point(borderArea.Right - borderThickness.Right - w, borderArea.Top + borderThickness.Top),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Right - borderThickness.Right,
						y: borderArea.Top + cornerRadius.TopRight + borderThickness.Top / 2
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				w = Math.Max(0, cornerRadius.BottomRight - borderThickness.Right / 2);
				h = Math.Max(0, cornerRadius.BottomRight - borderThickness.Bottom / 2);
				ctx.LineTo(
					new Point(borderArea.Right - borderThickness.Right, borderArea.Bottom - borderThickness.Bottom - h),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Right - cornerRadius.BottomRight - borderThickness.Right / 2,
						y: borderArea.Bottom - borderThickness.Bottom
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				w = Math.Max(0, cornerRadius.BottomLeft - borderThickness.Left / 2);
				h = Math.Max(0, cornerRadius.BottomLeft - borderThickness.Bottom / 2);
				ctx.LineTo(
					new Point(borderArea.Left + borderThickness.Left + w, borderArea.Bottom - borderThickness.Bottom),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Left + borderThickness.Left,
						y: borderArea.Bottom - cornerRadius.BottomLeft - borderThickness.Bottom / 2
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				w = Math.Max(0, cornerRadius.TopLeft - borderThickness.Left / 2);
				h = Math.Max(0, cornerRadius.TopLeft - borderThickness.Top / 2);
				ctx.LineTo(
					new Point(borderArea.Left + borderThickness.Left, borderArea.Top + borderThickness.Top + h),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Left + cornerRadius.TopLeft + borderThickness.Left / 2,
						y: borderArea.Top + borderThickness.Top
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
			}
			geometry.Freeze();

			return geometry;
		}

		/// <summary>
		/// Draws the border as two closed figures: the outer outline and the inner outline.
		/// StreamGeometry fills with EvenOdd by default, so the area inside both figures is left
		/// empty and only the ring is filled.
		/// </summary>
		private void OnRenderBorder(DrawingContext drawingContext, Rect borderArea, Thickness borderThickness, CornerRadius cornerRadius)
		{
			var borderGeometry = new StreamGeometry();
			using (var ctx = borderGeometry.Open())
			{
				double w, h;
				ctx.BeginFigure(
					startPoint: new Point(
						x: borderArea.Left + cornerRadius.TopLeft,
						y: borderArea.Top
					),
					isFilled: true,
					isClosed: true
				);
				// Segments are not stroked because the geometry is only filled, with a null pen.
				ctx.LineTo(new Point(borderArea.Right - cornerRadius.TopRight, borderArea.Top), isStroked: false, isSmoothJoin: true);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Right,
						y: borderArea.Top + cornerRadius.TopRight
					),
					size: new Size(cornerRadius.TopRight, cornerRadius.TopRight),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.LineTo(new Point(borderArea.Right, borderArea.Bottom - cornerRadius.BottomRight), isStroked: false, isSmoothJoin: true);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Right - cornerRadius.BottomRight,
						y: borderArea.Bottom
					),
					size: new Size(cornerRadius.BottomRight, cornerRadius.BottomRight),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.LineTo(new Point(borderArea.Left + cornerRadius.BottomLeft, borderArea.Bottom), isStroked: false, isSmoothJoin: true);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Left,
						y: borderArea.Bottom - cornerRadius.BottomLeft
					),
					size: new Size(cornerRadius.BottomLeft, cornerRadius.BottomLeft),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.LineTo(new Point(borderArea.Left, borderArea.Top + cornerRadius.TopLeft), isStroked: false, isSmoothJoin: true);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Left + cornerRadius.TopLeft,
						y: borderArea.Top
					),
					size: new Size(cornerRadius.TopLeft, cornerRadius.TopLeft),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);

				// Math.Max keeps the inner corner from entering the left border when the radius is
				// small. With radius 0 and thickness 2, the figure starts at Left+2 rather than
				// Left+1.
				ctx.BeginFigure(
					startPoint: new Point(
						x: borderArea.Left + Math.Max(cornerRadius.TopLeft + borderThickness.Left / 2, borderThickness.Left),
						y: borderArea.Top + borderThickness.Top
					),
					isFilled: true,
					isClosed: true
				);
				w = Math.Max(0, cornerRadius.TopRight - borderThickness.Right / 2);
				h = Math.Max(0, cornerRadius.TopRight - borderThickness.Top / 2);
				ctx.LineTo(
					new Point(borderArea.Right - borderThickness.Right - w, borderArea.Top + borderThickness.Top),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Right - borderThickness.Right,
						y: borderArea.Top + Math.Max(cornerRadius.TopRight + borderThickness.Top / 2, borderThickness.Top)
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				w = Math.Max(0, cornerRadius.BottomRight - borderThickness.Right / 2);
				h = Math.Max(0, cornerRadius.BottomRight - borderThickness.Bottom / 2);
				ctx.LineTo(
					new Point(borderArea.Right - borderThickness.Right, borderArea.Bottom - borderThickness.Bottom - h),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Right - Math.Max(cornerRadius.BottomRight + borderThickness.Right / 2, borderThickness.Right),
						y: borderArea.Bottom - borderThickness.Bottom
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				w = Math.Max(0, cornerRadius.BottomLeft - borderThickness.Left / 2);
				h = Math.Max(0, cornerRadius.BottomLeft - borderThickness.Bottom / 2);
				ctx.LineTo(
					new Point(borderArea.Left + borderThickness.Left + w, borderArea.Bottom - borderThickness.Bottom),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Left + borderThickness.Left,
						y: borderArea.Bottom - Math.Max(cornerRadius.BottomLeft + borderThickness.Bottom / 2, borderThickness.Bottom)
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
				w = Math.Max(0, cornerRadius.TopLeft - borderThickness.Left / 2);
				h = Math.Max(0, cornerRadius.TopLeft - borderThickness.Top / 2);
				ctx.LineTo(
					new Point(borderArea.Left + borderThickness.Left, borderArea.Top + borderThickness.Top + h),
					isStroked: false,
					isSmoothJoin: true
				);
				ctx.ArcTo(
					point: new Point(
						x: borderArea.Left + Math.Max(cornerRadius.TopLeft + borderThickness.Left / 2, borderThickness.Left),
						y: borderArea.Top + borderThickness.Top
					),
					size: new Size(h, w),
					rotationAngle: 90,
					isLargeArc: false,
					sweepDirection: SweepDirection.Clockwise,
					isStroked: false,
					isSmoothJoin: true
				);
			}
			borderGeometry.Freeze();
			drawingContext.DrawGeometry(BorderBrush, null, borderGeometry);
		}

		/// <summary>
		/// Gets a size which will be used in Measure pass on content.
		/// </summary>
		/// <param name="contentAvailableSize">Available size for content.</param>
		/// <param name="exactWidth"><c>True</c> to fill the available width.</param>
		/// <param name="exactHeight"><c>True</c> to fill the available height.</param>
		/// <returns>Size for content which will be used in Measure pass.</returns>
		protected virtual Size GetContentMeasureSize(Size contentAvailableSize, bool exactWidth, bool exactHeight)
		{
			// With no content the desired size is only the reserved space.
			var element = _elementContentPresenter ?? _content;
			if (element == null)
				return new Size(0, 0);
			return element.GetMeasureSize(contentAvailableSize, true, true);
		}

		/// <summary>
		/// Called to participate in rendering operations.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific content.</param>
		/// <param name="backgroundArea">Size of background area.</param>
		protected virtual void OnRenderBackground(DrawingContext drawingContext, Rect backgroundArea)
		{
			// Draws a plain rectangle. Rounded corners come from the clip that OnRender pushes
			// around this call.
			drawingContext.DrawRectangle(Background, null, backgroundArea);
		}

		/// <summary>
		/// Gets flag if element needs rendering content.
		/// </summary>
		protected virtual bool NeedsRenderContent => false;

		/// <summary>
		/// Called to participate in rendering operations.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific content.</param>
		/// <param name="contentArea">Size of content area.</param>
		protected virtual void OnRenderContent(DrawingContext drawingContext, Rect contentArea)
		{ }

		/// <summary>
		/// Invalidates the drawing when the background changes.
		/// </summary>
		protected override void OnBackgroundChanged()
		{
			this.InvalidateDrawing();
		}

		/// <summary>
		/// Invalidates the measure and the drawing when the padding changes.
		/// </summary>
		protected override void OnPaddingChanged()
		{
			InvalidateMeasure();
			this.InvalidateDrawing();
		}

		/// <summary>
		/// Invalidates the measure and the drawing when the border thickness changes.
		/// </summary>
		protected override void OnBorderThicknessChanged()
		{
			// Thickness also changes the reserved space, so layout must be redone as well as
			// drawing.
			InvalidateMeasure();
			this.InvalidateDrawing();
		}

		/// <summary>
		/// Invalidates the drawing when the border brush changes.
		/// </summary>
		protected override void OnBorderBrushChanged()
		{
			this.InvalidateDrawing();
		}

		/// <summary>
		/// Updates the content host and invalidates the drawing when the corner radius changes.
		/// </summary>
		protected override void OnCornerRadiusChanged()
		{
			// Switching hosts when the radius becomes zero. The presenter is removed and emptied
			// before the content is added back, because a visual can have only one parent.
			if (!NeedsClippingBackground && _elementContentPresenter != null)
			{
				RemoveVisualChild(_elementContentPresenter);
				_elementContentPresenter.Content = null;
				_elementContentPresenter = null;
				AddVisualChild(_content);
			}

			// Switching hosts when the radius becomes non-zero. The content stops being a direct
			// child before the presenter takes it.
			if (NeedsClippingBackground && _elementContentPresenter == null)
			{
				RemoveVisualChild(_content);
				_elementContentPresenter = new ContentPresenter();
				AddVisualChild(_elementContentPresenter);
				_elementContentPresenter.Content = _content;
			}

			this.InvalidateDrawing();
		}

		/// <summary>
		/// Virtual so derived types can react to an alignment change. The base implementation only
		/// redraws.
		/// </summary>
		protected virtual void OnBorderAlignmentChanged() => this.InvalidateDrawing();
	}
}
