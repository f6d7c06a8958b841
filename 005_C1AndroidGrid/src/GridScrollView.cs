/*
 * Lays out a grid with frozen headers in four areas: a corner panel, a left header strip, a top
 * header strip and a body. Each area is wrapped in a ScaleView, and the body sits in nested
 * vertical and horizontal scroll views under a SwipeRefreshLayout. InitializeUI must run before
 * measuring, scrolling, zooming or disposing, because every other member uses the views it
 * creates. Scrolling the body moves the header strips to match and raises ScrollChanged. When
 * ZoomEnabled is set, pinch gestures rescale all four panels and scroll them so the content under
 * the fingers stays put.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using C1.Android.Core;

namespace C1.Android.Grid
{


	internal class GridScrollView : ViewGroup
	{
		// Native controls
		ScrollView ContentVerticalScrollView;
		HorizontalScrollView ContentHorizontalScrollView;
		ScrollView LeftVerticalScrollView;
		HorizontalScrollView TopHorizontalScrollView;

		// Refresh control
		SwipeRefreshLayout RefreshControl;

		// Content panels
		ScaleView ContentPanel;
		ScaleView TopHeaderPanel;
		ScaleView LeftHeaderPanel;
		ScaleView TopLeftHeaderPanel;

		// Scale detector
		ScaleGestureDetector scaleDetector;

		// Scroll listeners for API level 22 and below
		ScrollChangedListener _verticalScrollChangedListener;
		ScrollChangedListener _horizontalScrollChangedListener;

		/// <summary>
		/// Set by FinalizeUI only on the API 22 and below path; it stops the scroll handlers from
		/// touching views after disposal.
		/// </summary>
		bool _isDisposed;
		/// <summary>
		/// Content point under the pinch focus in unscaled units, captured in OnScaleStarted and
		/// held fixed while the scale changes.
		/// </summary>
		float _anchorX;
		float _anchorY;
		/// <summary>
		/// Header sizes cached when a pinch starts. OnScale multiplies them by Scale/_startScale to
		/// estimate their size at the current zoom.
		/// </summary>
		double _topHeaderHeight;
		double _leftHeaderWidth;
		float _startScale;
		float _scale = 1.0f;

		/// <summary>
		/// Bounds passed to MathEx.Between on every pinch step.
		/// </summary>
		float _minScale = 1.0f;
		float _maxScale = 4.0f;

		public GridScrollView(Context context) : base(context)
		{
		}

		internal void InitializeUI(GridCellsPanel contentPanel, GridCellsPanel topHeaderPanel, GridCellsPanel leftHeaderPanel, GridCellsPanel topLeftHeaderPanel)
		{
			ContentPanel = new ScaleView(Context);
			TopHeaderPanel = new ScaleView(Context);
			LeftHeaderPanel = new ScaleView(Context);
			TopLeftHeaderPanel = new ScaleView(Context);

			ContentPanel.AddView(contentPanel);
			TopHeaderPanel.AddView(topHeaderPanel);
			LeftHeaderPanel.AddView(leftHeaderPanel);
			TopLeftHeaderPanel.AddView(topLeftHeaderPanel);

			RefreshControl = new SwipeRefreshLayout(Context);
			// Only the body's vertical scroll view leaves FillViewport off, so its child keeps its
			// measured height instead of stretching to the viewport.
			ContentVerticalScrollView = new ScrollView(Context) { FillViewport = false };
			ContentHorizontalScrollView = new HorizontalScrollView(Context) { FillViewport = true };
			LeftVerticalScrollView = new ScrollView(Context) { FillViewport = true, VerticalScrollBarEnabled = false };
			TopHorizontalScrollView = new HorizontalScrollView(Context) { FillViewport = true, HorizontalScrollBarEnabled = false };

			RefreshControl.Refresh += OnRefresh;

			// On API 22 and below, scroll changes come from ViewTreeObserver listeners on the body
			// views only, so the header strips are not wired back to the body there.
			if ((int)global::Android.OS.Build.VERSION.SdkInt <= 22)
			{
				_verticalScrollChangedListener = new ScrollChangedListener(() => { OnContentVerticalScrollChange(ContentVerticalScrollView.ScrollY); });
				_horizontalScrollChangedListener = new ScrollChangedListener(() => { OnContentHorizontalScrollChange(ContentHorizontalScrollView.ScrollX); });
				ContentVerticalScrollView.ViewTreeObserver.AddOnScrollChangedListener(_verticalScrollChangedListener);
				ContentHorizontalScrollView.ViewTreeObserver.AddOnScrollChangedListener(_horizontalScrollChangedListener);
			}
			else
			{
				ContentVerticalScrollView.ScrollChange += (s, e) => { OnContentVerticalScrollChange(e.ScrollY); };
				ContentHorizontalScrollView.ScrollChange += (s, e) => { OnContentHorizontalScrollChange(e.ScrollX); };
				LeftVerticalScrollView.ScrollChange += (s, e) => { OnLeftVerticalScrollChange(e.ScrollY); };
				TopHorizontalScrollView.ScrollChange += (s, e) => { OnTopHorizontalScrollChange(e.ScrollX); };
			}

			// Set a component tree.
			RefreshControl.AddView(ContentVerticalScrollView);
			ContentHorizontalScrollView.AddView(ContentPanel);
			ContentVerticalScrollView.AddView(ContentHorizontalScrollView);
			LeftVerticalScrollView.AddView(LeftHeaderPanel);
			TopHorizontalScrollView.AddView(TopHeaderPanel);
			AddView(RefreshControl);
			AddView(LeftVerticalScrollView);
			AddView(TopHorizontalScrollView);
			AddView(TopLeftHeaderPanel);

			// Initialize scale detector.
			scaleDetector = new ScaleGestureDetector(Context, new ScaleGestureListener(
				d => OnScaleStarted(d),
				d => OnScale(d),
				d => OnScaleEnd(d)
			));
		}
		/// <summary>
		/// Detaches the ViewTreeObserver listeners added on API 22 and below. On newer APIs the
		/// ScrollChange lambdas stay attached.
		/// </summary>
		private void FinalizeUI()
		{
			if ((int)global::Android.OS.Build.VERSION.SdkInt <= 22)
			{
				ContentVerticalScrollView.ViewTreeObserver.RemoveOnScrollChangedListener(_verticalScrollChangedListener);
				ContentHorizontalScrollView.ViewTreeObserver.RemoveOnScrollChangedListener(_horizontalScrollChangedListener);
				_isDisposed = true;
			}
		}

		#region public methods

		public event EventHandler ScrollChanged;
		public event EventHandler Refresh;

		/// <summary>
		/// Raised after body scrolls, each pinch step and Scale changes.
		/// </summary>
		protected void OnScrollChanged()
		{
			if (ScrollChanged != null)
			{
				ScrollChanged(this, new EventArgs());
			}
		}

		void OnRefresh(object sender, EventArgs e)
		{
			if (Refresh != null)
			{
				Refresh(this, new EventArgs());
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// Offsets are in scaled pixels, because the ScaleView panels measure at their scaled size.
		/// </summary>
		public int ScrollX
		{
			get { return ContentHorizontalScrollView.ScrollX; }
		}

		public int ScrollY
		{
			get { return ContentVerticalScrollView.ScrollY; }
		}

		/// <summary>
		/// Gets or sets a zoom factor. Default value is 1.0.
		/// </summary>
		public float Scale
		{
			get { return _scale; }
			set
			{
				// Raises ScrollChanged only when the value differs. OnScale writes _scale directly
				// and raises the event itself.
				if (_scale != value)
				{
					_scale = value;
					OnScrollChanged();
				}
			}
		}

		public bool Refreshing
		{
			get { return RefreshControl.Refreshing; }
			set { RefreshControl.Refreshing = value; }
		}

		public bool RefreshEnabled
		{
			get { return RefreshControl.Enabled; }
			set { RefreshControl.Enabled = value; }
		}
		public bool ZoomEnabled { get; set; }

		#endregion

		#region private members

		/// <summary>
		/// Only body scroll changes raise ScrollChanged. A header-driven scroll raises it when the
		/// body's own change handler then runs.
		/// </summary>
		void OnContentHorizontalScrollChange(int scrollX)
		{
			if (_isDisposed)
				return;
			TopHorizontalScrollView.ScrollTo(scrollX, 0);

			OnScrollChanged();
		}

		/// <summary>
		/// Moves the body, whose ScrollChange then calls OnContentHorizontalScrollChange; that only
		/// scrolls this strip to the offset it already has.
		/// </summary>
		void OnTopHorizontalScrollChange(int scrollX)
		{
			if (_isDisposed)
				return;
			ContentHorizontalScrollView.ScrollTo(scrollX, 0);
		}

		void OnContentVerticalScrollChange(int scrollY)
		{
			if (_isDisposed)
				return;
			LeftVerticalScrollView.ScrollTo(0, scrollY);

			OnScrollChanged();
		}

		void OnLeftVerticalScrollChange(int scrollY)
		{
			if (_isDisposed)
				return;
			ContentVerticalScrollView.ScrollTo(0, scrollY);
		}

		#endregion

		#region layout

		/// <summary>
		/// The corner is measured unconstrained first, then the left strip, the top strip and the
		/// body each get what the corner and strips leave over.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
			var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
			int width = MeasureSpec.GetSize(widthMeasureSpec);
			int height = MeasureSpec.GetSize(heightMeasureSpec);

			var zeroWidthMeasureSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			var zeroHeightMeasureSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

			// measure corner panel
			TopLeftHeaderPanel.Measure(zeroWidthMeasureSpec, zeroHeightMeasureSpec);

			// measure left panel
			var lpHeightMeasureSpec = heightMode != MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(height - TopLeftHeaderPanel.MeasuredHeight, MeasureSpecMode.AtMost) : heightMeasureSpec;
			LeftVerticalScrollView.Measure(zeroWidthMeasureSpec, lpHeightMeasureSpec);

			// measure top panel
			var leftWidth = Math.Max(TopLeftHeaderPanel.MeasuredWidth, LeftVerticalScrollView.MeasuredWidth);
			// The top strip may use at most the width right of the wider of the corner and the
			// left strip.
			var tpWidthMeasureSpec = widthMode != MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(width - leftWidth, MeasureSpecMode.AtMost) : widthMeasureSpec;
			TopHorizontalScrollView.Measure(tpWidthMeasureSpec, zeroHeightMeasureSpec);

			// measure content panel
			var topHeight = Math.Max(TopLeftHeaderPanel.MeasuredHeight, TopHorizontalScrollView.MeasuredHeight);
			// The body gets the remaining space with the parent's own mode, so an Exactly parent
			// gives the body exactly the leftover area.
			tpWidthMeasureSpec = widthMode != MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(width - leftWidth, widthMode) : widthMeasureSpec;
			lpHeightMeasureSpec = heightMode != MeasureSpecMode.Unspecified ? MeasureSpec.MakeMeasureSpec(height - topHeight, heightMode) : heightMeasureSpec;
			RefreshControl.Measure(tpWidthMeasureSpec, lpHeightMeasureSpec);
			// Note: Reduce width of TopHorizontalScrollView with a width when appeared scroll bar.
			if (RefreshControl.MeasuredWidth != TopHorizontalScrollView.MeasuredWidth)
				TopHorizontalScrollView.Measure(tpWidthMeasureSpec, zeroHeightMeasureSpec);

			// set view size
			var verticalScrollViewMaxHeight = Math.Max(ContentPanel.MeasuredHeight, LeftVerticalScrollView.MeasuredHeight);
			var horizontalScrollViewMaxWidth = Math.Max(ContentPanel.MeasuredWidth, TopHorizontalScrollView.MeasuredWidth);
			SetMeasuredDimension(ResolveSize(leftWidth + horizontalScrollViewMaxWidth, widthMeasureSpec), ResolveSize(topHeight + verticalScrollViewMaxHeight, heightMeasureSpec));
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			// layout corner panel
			var leftWidth = Math.Max(TopLeftHeaderPanel.MeasuredWidth, LeftVerticalScrollView.MeasuredWidth);
			var topHeight = Math.Max(TopLeftHeaderPanel.MeasuredHeight, TopHorizontalScrollView.MeasuredHeight);
			// Layout takes right and bottom, not width and height. Children are placed in this
			// view's own coordinates, so l and t are subtracted from r and b.
			TopLeftHeaderPanel.Layout(0, 0, leftWidth, topHeight);

			// layout left panel
			LeftVerticalScrollView.Layout(0, topHeight, leftWidth, b - t);

			// layout top panel
			TopHorizontalScrollView.Layout(leftWidth, 0, r - l, topHeight);

			// layout content panel
			RefreshControl.Layout(leftWidth, topHeight, r - l, b - t);
		}

		#endregion

		/// <summary>
		/// With zoom on, children still receive every event, but the returned value comes from the
		/// scale detector, which must see the whole gesture to track pointers.
		/// </summary>
		public override bool DispatchTouchEvent(MotionEvent e)
		{
			if (ZoomEnabled)
			{
				base.DispatchTouchEvent(e);
				return scaleDetector.OnTouchEvent(e);
			}
			else
			{
				return base.DispatchTouchEvent(e);
			}
		}

		/// <summary>
		/// Converts the focus to an unscaled content point. With ScrollX 100, a focus 50 px right
		/// of the left header and Scale 2, _anchorX is (100 + 50) / 2 = 75.
		/// </summary>
		bool OnScaleStarted(ScaleGestureDetector d)
		{
			_topHeaderHeight = TopHeaderPanel.GetActualHeight();
			_leftHeaderWidth = LeftHeaderPanel.GetActualWidth();

			_startScale = Scale;
			var x = (float)(d.FocusX - _leftHeaderWidth);
			var y = (float)(d.FocusY - _topHeaderHeight);

			_anchorX = (ScrollX + x) / Scale;
			_anchorY = (ScrollY + y) / Scale;
			return true;
		}

		bool OnScale(ScaleGestureDetector d)
		{
			// Returning false leaves ScaleGestureDetector to keep accumulating the factor from the
			// previous event instead of resetting it.
			if (d.ScaleFactor != 1.0)
			{
				_scale = MathEx.Between(_minScale, _maxScale, Scale * d.ScaleFactor, true);

				ContentPanel.Scale = Scale;
				TopLeftHeaderPanel.Scale = Scale;
				LeftHeaderPanel.Scale = Scale;
				TopHeaderPanel.Scale = Scale;

				// Scrolls so the anchor lands back under the focus, with the header width grown in
				// proportion. With _anchorX 75, Scale 3, FocusX 90, header width 40 and
				// _startScale 2: 225 - (90 - 60) = 195.
				var x = (int)(_anchorX * Scale - (d.FocusX - (_leftHeaderWidth * Scale / _startScale)));
				var y = (int)(_anchorY * Scale - (d.FocusY - (_topHeaderHeight * Scale / _startScale)));
				// All four scroll views get the same offsets directly, so the sync handlers they
				// trigger leave them where they are.
				TopHorizontalScrollView.ScrollTo(x, 0);
				LeftVerticalScrollView.ScrollTo(0, y);
				ContentVerticalScrollView.ScrollTo(0, y);
				ContentHorizontalScrollView.ScrollTo(x, 0);

				OnScrollChanged();
				return true;
			}
			return false;
		}

		void OnScaleEnd(ScaleGestureDetector d)
		{
		}

		/// <summary>
		/// Offsets are unscaled and are multiplied by zoom when one is given. For example, offset
		/// 100 at zoom 2 scrolls to 200; without zoom the offset is used as pixels. The panels are
		/// scaled after scrolling, and Scale raises ScrollChanged only if the zoom differs.
		/// </summary>
		internal void ChangeView(double? horizontalOffset, double? verticalOffset, float? zoom, bool disableAnimation)
		{
			if (horizontalOffset != null)
			{
				if (zoom != null)
					ContentHorizontalScrollView.ScrollTo((int)(horizontalOffset.Value * zoom.Value), 0);
				else
					ContentHorizontalScrollView.ScrollTo((int)horizontalOffset.Value, 0);
			}

			if (verticalOffset != null)
			{
				if (zoom != null)
					ContentVerticalScrollView.ScrollTo(0, (int)(verticalOffset.Value * zoom.Value));
				else
					ContentVerticalScrollView.ScrollTo(0, (int)verticalOffset.Value);
			}
			if (zoom != null)
			{
				ContentPanel.Scale = zoom.Value;
				TopLeftHeaderPanel.Scale = zoom.Value;
				LeftHeaderPanel.Scale = zoom.Value;
				TopHeaderPanel.Scale = zoom.Value;
				Scale = zoom.Value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Runs FinalizeUI whatever the disposing flag is.
			FinalizeUI();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Panel that zooms its children with the view's ScaleX/ScaleY and reports its measured
		/// size multiplied by Scale, so scroll views see the zoomed extent.
		/// </summary>
		private class ScaleView : ViewGroup
		{
			float _scale = 1f;

			public ScaleView(Context context) : base(context)
			{
			}

			public float Scale
			{
				get
				{
					return _scale;
				}
				set
				{
					_scale = value;
					this.ScaleX = _scale;
					this.ScaleY = _scale;
					// The pivot at the top-left makes zoom grow right and down, keeping every
					// panel's origin aligned. RequestLayout re-runs OnMeasure so the scaled size
					// reaches the scroll views.
					this.PivotX = 0f;
					this.PivotY = 0f;

					this.RequestLayout();
				}
			}

			protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
			{
				MeasureSpec.GetMode(widthMeasureSpec);
				MeasureSpec.GetMode(heightMeasureSpec);
				MeasureSpec.GetSize(widthMeasureSpec);
				MeasureSpec.GetSize(heightMeasureSpec);

				int maxWidth = 0;
				int maxHeight = 0;
				for (int i = 0; i < ChildCount; i++)
				{
					View child = GetChildAt(i);

					// measure child
					child.Measure(widthMeasureSpec, heightMeasureSpec);
					maxWidth = Math.Max(maxWidth, child.MeasuredWidth);
					maxHeight = Math.Max(maxHeight, child.MeasuredHeight);
				}
				// Largest child size times Scale, truncated. A 300×200 child at Scale 1.5 reports
				// 450×300.
				SetMeasuredDimension((int)(maxWidth * Scale), (int)(maxHeight * Scale));
			}

			protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
			{
				for (int i = 0; i < ChildCount; i++)
				{
					View child = GetChildAt(i);
					// Bounds are divided by Scale because drawing multiplies them back. At Scale
					// 2, bounds 0..400 give the child 0..200, which then draws across 0..400.
					child.Layout((int)(left / Scale), (int)(top / Scale), (int)(right / Scale), (int)(bottom / Scale));
				}
			}
		}
	}
}
