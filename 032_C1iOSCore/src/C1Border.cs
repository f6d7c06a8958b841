/*
 * A view that draws solid border strips around a single child and insets that child by border
 * thickness plus padding. Thickness and padding changes invalidate measure, while color changes
 * only redraw. The intrinsic size is cached from the child's intrinsic size plus both insets, and
 * InvalidateIntrinsicContentSize clears it. LayoutSubviews places the child inside the insets and
 * then requests a redraw, and Draw fills each edge that has a positive thickness.
 */
using System;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
	public class C1Border : UIView
	{
		private UIView _content;
		private UIEdgeInsets _padding = ThicknessEx.Create(0);
		private UIEdgeInsets _borderThickness = ThicknessEx.Create(0);
		private UIColor _borderColor = ColorEx.Default, _backgroundColor = ColorEx.Default;
		/// <summary>
		/// Cached intrinsic size; null means the next read recomputes it.
		/// </summary>
		private CGSize? _intrinsicContentSize;

		public C1Border() {
			Initialize();
		}

		private void Initialize()
        {
			BorderColor = ColorEx.Default;
			BackgroundColor = ColorEx.Transparent;
			Opaque = false;
		}

		private void InitializeUI()
        { 

		}

		public UIEdgeInsets BorderThickness {
			get { return _borderThickness; }
			set {
				if (!ThicknessEx.Equals(_borderThickness, value))
				{
					_borderThickness = value;
					this.InvalidateMeasure();
				}
			}
		}

		public UIColor BorderColor {
			get { return _borderColor; }
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;
					this.InvalidateDrawing();
				}
			}
		}

		public UIEdgeInsets Padding
        {
			get { return _padding; }
			set {
				if (!ThicknessEx.Equals(_padding, value))
				{
					_padding = value;
					this.InvalidateMeasure();
				}
			}
		}

		public UIView Content {
			get { return _content; }
			internal set {
				// Replacing the content removes the old child before adding the new one, and
				// assigning the same view again does nothing.
				if (_content != value)
				{
					if (_content != null)
					{
						this.RemoveChild(_content);
					}

					_content = value;

					if (_content != null)
					{
						this.AddChild(_content);
					}
				}
			}
		}

		public override void InvalidateIntrinsicContentSize()
		{
			base.InvalidateIntrinsicContentSize();

			if (_content != null) {
				_content.InvalidateIntrinsicContentSize();
			}
			// Cleared after the child is invalidated, so the next read recomputes from the child's
			// fresh size.
			_intrinsicContentSize = null;
		}

		public override CGSize IntrinsicContentSize
		{
			get {
				if (!_intrinsicContentSize.HasValue)
				{
					// With no content the inner size is zero, so the intrinsic size is just the
					// insets.
					var size = _content == null ? new CGSize() : _content.IntrinsicContentSize.ToSafeSize();
					// For example, content of 100x20 with padding 4 on every side and a left
					// border of 2 gives 100+4+4+2 = 110 wide and 20+4+4 = 28 tall.
					_intrinsicContentSize = new CGSize(
							(size.Width + Padding.Left + Padding.Right + BorderThickness.Left + BorderThickness.Right),
							(size.Height + Padding.Top + Padding.Bottom + BorderThickness.Top + BorderThickness.Bottom)
						);
				}
				return _intrinsicContentSize.Value;
			}
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();
			LayoutInternal();
		}

		public override void Draw(CGRect rect)
		{
			base.Draw(rect);
			DrawBorders();
		}

		private void LayoutInternal()
		{
			if (_content != null)
			{
				// The child's origin sits just inside the left and top border plus padding.
				var x = (BorderThickness.Left + Padding.Left);
				var y = (BorderThickness.Top + Padding.Top);
				// Clamped at zero so a frame smaller than the insets gives an empty child rather
				// than a negative size. For example, a 10-wide frame with padding 8 and border 4
				// on each side gives max(0, 10-24) = 0.
				var w = Math.Max(0, Frame.Width - (Padding.Left + Padding.Right + BorderThickness.Left + BorderThickness.Right));
				var h = Math.Max(0, Frame.Height - (Padding.Top + Padding.Bottom + BorderThickness.Top + BorderThickness.Bottom));

				_content.Frame = new CGRect(x, y, w, h);

			}
			// A redraw is requested on every layout because the edge strips are sized from Bounds,
			// which may have changed.
			this.InvalidateDrawing();
		}

		private void DrawBorders()
		{
			var context = UIGraphics.GetCurrentContext();
			// With the default null BorderColor no fill color is set, so the strips use the fill
			// color the context already holds.
			if(BorderColor != null)
				context.SetFillColor(BorderColor.CGColor);

			nfloat bl = BorderThickness.Left, bt = BorderThickness.Top, br = BorderThickness.Right, bb = BorderThickness.Bottom;

			// The top and bottom strips span the full width, so they overlap the left and right
			// strips at the corners.
			if (bl > 0)
			{
				context.FillRect(new CGRect(0, 0, bl, Bounds.Height));
			}
			if (bt > 0)
			{
				context.FillRect(new CGRect(0, 0, Bounds.Width, bt));
			}
			if (br > 0)
			{
				context.FillRect(new CGRect(Bounds.Width - br, 0, br, Bounds.Height));
			}
			if (bb > 0)
			{
				context.FillRect(new CGRect(0,Bounds.Height- bb, Bounds.Width,bb));
			}
		}
	}
}
