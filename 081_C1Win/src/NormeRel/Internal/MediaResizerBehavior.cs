/*
 * Draws a dashed gray outline that previews an HTML element's new size while one of its corners is
 * dragged. The outline keeps the width-to-height ratio the element had when the drag began.
 * Callers first call Initialize with the element and the grabbed corner, then pass pointer
 * positions to SetCurrentCursor, which triggers a repaint. Each Draw rebuilds the rectangle from
 * the cursor and the element's edges opposite the grabbed corner. It stores the result that Width,
 * Height and IsValidSize report.
 */
using System;
using C1.Win.NormeRel.Internal.HTML;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
	internal class MediaResizerBehavior : RenderingBehaviorBase
	{
		int _cookie;
		Pen _resizerPen;

		IHTMLElement _selectedElement;
		Point _cursor;
		Point _location;
		/// <summary>
		/// Width divided by height of the element when Initialize ran; CorrectSize trims every
		/// dragged size to this ratio.
		/// </summary>
		double _aspectRatio;
		Size _initialSize;
		/// <summary>
		/// Written only inside Draw, so Width, Height and IsValidSize describe the last painted
		/// outline.
		/// </summary>
		int _width;
		int _height;
		HTMLMediaBehaviours.RectangleCorner _selectedCorner;

		public MediaResizerBehavior()
			: base()
		{
			// Painting above content makes the outline visible over the element itself.
			this.ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_ABOVE_CONTENT;
			IsActive = false;
			_cookie = 0;
			_resizerPen = new Pen(Color.Gray, 1);
			_resizerPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			_cursor = new Point();
			_location = new Point();
			_initialSize = new Size();
			_selectedElement = null;
			_selectedCorner = HTMLMediaBehaviours.RectangleCorner.Undefined;
		}

		#region public properties and methods
		public int Cookie
		{
			get { return _cookie; }
			set { _cookie = value; }
		}

		public int Width
		{
			get
			{
				return _width;
			}
		}

		public int Height
		{
			get
			{
				return _height;
			}
		}

		public void Initialize(IHTMLElement element, HTMLMediaBehaviours.RectangleCorner selectedCorner)
		{
			_selectedElement = element;
			if (_selectedElement != null)
			{
				_location = Common.GetElementLocation(_selectedElement);
				_initialSize = new Size(_selectedElement.offsetWidth, _selectedElement.offsetHeight);
				_aspectRatio = (double)_initialSize.Width / _initialSize.Height;
			}
			_selectedCorner = selectedCorner;
		}

		public void SetCurrentCursor(Point cursor)
		{
			// Repainting only on an actual change skips redundant invalidations when the pointer
			// reports the same position.
			if (!_cursor.Equals(cursor))
			{
				_cursor = cursor;
				Invalidate();
			}
		}

		public bool IsValidSize()
		{
			return (_width > 0) && (_height > 0);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Only shrinks the dimension that is too large, never grows one. With a 2.0 ratio, 300x100
		/// becomes 200x100 and 100x100 becomes 100x50.
		/// </summary>
		void CorrectSize(ref int width, ref int height)
		{
			double currentAspectRatio = (double)width / height;
			if (currentAspectRatio > _aspectRatio)
				width = (int)(_aspectRatio * height);
			else if (currentAspectRatio < _aspectRatio)
				height = (int)(width / _aspectRatio);
		}

		/// <summary>
		/// The bottom edge stays anchored, and the top is computed after correction so the trimmed
		/// height shrinks toward that bottom edge.
		/// </summary>
		void HandleDragingByRightTop(out int leftX, out int topY, out int width, out int height)
		{
			leftX = Math.Min(_location.X, _cursor.X);
			int bottomY = Math.Max(_location.Y + _initialSize.Height, _cursor.Y);
			width = Math.Abs(_cursor.X - leftX);
			height = Math.Abs(bottomY - _cursor.Y);
			CorrectSize(ref width, ref height);
			topY = bottomY - height;
		}

		/// <summary>
		/// The top-left corner stays anchored, so correction only pulls in the right or bottom
		/// edge.
		/// </summary>
		void HandleDragingByRightBottom(out int leftX, out int topY, out int width, out int height)
		{
			leftX = Math.Min(_location.X, _cursor.X);
			topY = Math.Min(_location.Y, _cursor.Y);
			width = Math.Abs(_cursor.X - leftX);
			height = Math.Abs(_cursor.Y - topY);
			CorrectSize(ref width, ref height);
		}

		/// <summary>
		/// The bottom-right corner stays anchored. With location (10,10), size 200x100 and cursor
		/// (60,40), the raw size is 150x70, trimmed to 140x70, giving leftX 70 and topY 40.
		/// </summary>
		void HandleDragingByLeftTop(out int leftX, out int topY, out int width, out int height)
		{
			int rightX = Math.Max(_location.X + _initialSize.Width, _cursor.X);
			int bottomY = Math.Max(_location.Y + _initialSize.Height, _cursor.Y);
			width = Math.Abs(rightX - _cursor.X);
			height = Math.Abs(bottomY - _cursor.Y);
			CorrectSize(ref width, ref height);
			leftX = rightX - width;
			topY = bottomY - height;
		}

		/// <summary>
		/// The top-right corner stays anchored; left is derived after correction so the trimmed
		/// width stays attached to the right edge.
		/// </summary>
		void HandleDragingByLeftBottom(out int leftX, out int topY, out int width, out int height)
		{
			int rightX = Math.Max(_location.X + _initialSize.Width, _cursor.X);
			topY = Math.Min(_location.Y, _cursor.Y);
			width = Math.Abs(rightX - _cursor.X);
			height = Math.Abs(_cursor.Y - topY);
			CorrectSize(ref width, ref height);
			leftX = rightX - width;
		}
		#endregion

		#region RenderingBehaviorBase Members
		/// <summary>
		/// The computed coordinates are offset by leftBounds and topBounds when drawn. An Undefined
		/// corner returns early without touching _width or _height.
		/// </summary>
		protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
		{
			using (Graphics graphics = Graphics.FromHdc(hdc))
			{
				int leftX = 0;
				int topY = 0;
				if (_selectedCorner == HTMLMediaBehaviours.RectangleCorner.RightTop)
					HandleDragingByRightTop(out leftX, out topY, out _width, out _height);
				else if (_selectedCorner == HTMLMediaBehaviours.RectangleCorner.RightBottom)
					HandleDragingByRightBottom(out leftX, out topY, out _width, out _height);
				else if (_selectedCorner == HTMLMediaBehaviours.RectangleCorner.LeftTop)
					HandleDragingByLeftTop(out leftX, out topY, out _width, out _height);
				else if (_selectedCorner == HTMLMediaBehaviours.RectangleCorner.LeftBottom)
					HandleDragingByLeftBottom(out leftX, out topY, out _width, out _height);
				else
					return;

				// A zero width or height draws nothing.
				if (IsValidSize())
					graphics.DrawRectangle(_resizerPen, leftX + leftBounds, topY + topBounds, _width, _height);
			}
		}
		#endregion
	}
}
