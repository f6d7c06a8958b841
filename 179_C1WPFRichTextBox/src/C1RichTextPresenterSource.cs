/*
 * Represents one presenter region of the view manager's flow: it keeps the floored size it was
 * measured with, its vertical offset (Top) in the flow, and whether it needs layout or a repaint.
 * Measure passes sizing to the view manager. Paint(Rect, Canvas) opens a painting pass in which
 * the view manager calls back Paint(left, top, clip, element) for each element to draw. That
 * callback places the element on the current canvas and marks it as painted. When the pass ends,
 * canvas children that were not marked are removed.
 */
namespace C1.WPF.RichTextBox
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using C1.WPF.RichTextBox.Documents;

	public class C1RichTextPresenterSource
	{
		private bool _needsRepaint = true;
		/// <summary>
		/// Non-null only during a painting pass; it records the elements placed in that pass so
		/// that stale canvas children can be found afterwards.
		/// </summary>
		private Dictionary<System.Windows.UIElement, bool> _paintedElements;
		/// <summary>
		/// Reset at the start of each pass, so elements painted later get a higher ZIndex and stack
		/// above earlier ones.
		/// </summary>
		private int _paintOrder = 0;
		private Canvas _currentCanvas;
		private Size _desiredSize;

		internal C1RichTextPresenterSource(C1RichTextViewManager viewManager, int index)
		{
			Index = index;
			ViewManager = viewManager;
			NeedsLayout = true;
		}

		public int Index { get; private set; }
		public C1RichTextViewManager ViewManager { get; private set; }
		public double Top { get; internal set; }
		internal C1RichTextPresenter Instance { get; set; }
		internal Size AvailableSize { get; set; }
		internal bool NeedsLayout { get; set; }

		internal void Dispose()
		{
			ViewManager = null;
		}

		internal Size Measure(Size availableSize)
		{
			var old = AvailableSize;
			// Flooring makes nearby sizes compare equal; for example 300.7 and 300.2 both become
			// 300, so they don't trigger a relayout.
			AvailableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));
			if (old != AvailableSize)
			{
				NeedsLayout = true;
                // With several presenters a size change returns an empty size without measuring;
                // NeedsLayout stays true, so a later Measure runs layout.
                if (ViewManager != null && !ViewManager.SinglePresenter)
                    return new Size();
			}
			
			_needsRepaint = true;
			if (ViewManager != null)
			{
				_desiredSize = ViewManager.PresenterMeasure(this, NeedsLayout);
				NeedsLayout = false;
				return _desiredSize;
			}

			return new Size();
		}

		internal void SchedulePaint()
		{
			_needsRepaint = true;
			if (Instance != null)
				Instance.InvalidateArrange();
		}
		internal void Paint(Rect viewport, Canvas canvas)
		{
			// While layout is pending nothing is painted; every presenter is sent back to measure
			// instead.
			if (this.NeedsLayout && ViewManager != null)
			{
                foreach (var presenter in ViewManager.Presenters)
                {
                    if (presenter.Instance != null)
                        presenter.Instance.InvalidateMeasure();
                }
                return;
			}

            if (ViewManager != null && _needsRepaint && viewport.Height > 0)
			{
				_paintedElements = new Dictionary<UIElement, bool>();
				_paintOrder = 0;
				_currentCanvas = canvas;

				ViewManager.Paint(this, viewport);

				// The children are copied with ToList so they can be removed while the loop runs.
				foreach (var child in canvas.Children.OfType<UIElement>().ToList())
				{
					if (!_paintedElements.ContainsKey(child))
						canvas.Children.Remove(child);
				}
				canvas.InvalidateArrange();

				_paintedElements = null;
				_currentCanvas = null;
			}

			_needsRepaint = false;
		}

		internal void LayoutUpdated()
		{
			if (ViewManager != null)
				ViewManager.PresenterLayoutUpdated();
		}

		internal void Paint(double left, double top, bool clip, FrameworkElement element)
		{
			if (_currentCanvas != null && _paintedElements != null)
			{
				// Convert coordinate system from flow to presenter and clip view to presenter bounds
				var topInPresenter = top - Top;
				if (clip)
				{
					var rect = element.Clip as RectangleGeometry;
					if (rect == null)
						element.Clip = rect = new RectangleGeometry();
					// The clip is in the element's own coordinates, so it is shifted by the
					// negated position to cover exactly the presenter's area.
					rect.Rect = new Rect(-left, -topInPresenter, _desiredSize.Width, _desiredSize.Height);
				}
                
				// Set view at presenter coordinates
				element.SetValue(Panel.ZIndexProperty, _paintOrder++);
				element.SetValue(Canvas.LeftProperty, left);
				element.SetValue(Canvas.TopProperty, topInPresenter);
				var uiParent = element.Parent;
				// Reparenting happens only when the element sits elsewhere; a Panel parent is
				// detached first because an element can have only one parent.
				if (uiParent != _currentCanvas)
				{
					(uiParent as Panel)?.Children.Remove(element);
					_currentCanvas.Children.Add(element);
				}

				_paintedElements[element] = true;
			}
		}

		internal void InvalidateMeasure()
		{
			NeedsLayout = true;
			if (Instance != null)
				Instance.InvalidateMeasure();
		}
	}
}
