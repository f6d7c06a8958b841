using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Util;

namespace C1.Win.C1List.ListBase
{
	// The frame's window: the data area under the caption, laid out among the splits' views, and the
	// input and painting handed to the view under the mouse or the current view (ViewList).
	public abstract partial class Frame
	{
		/// <summary>
		/// Computes the data area (the client area below the caption) and lays the views out in it.
		/// </summary>
		internal void _computeViewSize()
		{
			if (m_views == null)
				return;
			Rectangle r = ClientRectangle;
			if (_caption.Length > 0)
			{
				r.Y += m_CaptionHeight;
				r.Height = Math.Max(0, r.Height - m_CaptionHeight);
			}
			m_dataRect = r;
			m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
			m_oldDataRect = m_dataRect;
			m_views.OnSizeChanged();
		}

		/// <summary>The window's visual style theme (for the System flat mode) comes with its handle.</summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			C1XpTheme.Create(this, ref _theme);
			base.OnHandleCreated(e);
		}

		/// <summary>Lays the views out again in the new size.</summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			_computeViewSize();
			Invalidate();
		}

		/// <summary>Paints the caption and the views.</summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_views == null)
				return;
			if (_caption.Length > 0)
			{
				Rectangle captionRect = new Rectangle(0, 0, ClientRectangle.Width, m_CaptionHeight);
				if (RenderCell(e.Graphics, captionRect, -1, -1, -1, _caption, m_styleCaption, GridRenderer.CellType.Caption) == DrawCellFlags.None)
					m_styleCaption.Draw(e.Graphics, captionRect, _caption, false, false, Rectangle.Empty, DrawCellFlags.All);
			}
			m_views.OnPaint(e);
			base.OnPaint(e);
		}

		/// <summary>Hands the mouse to the view under it.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!Focused && CanFocus)
				Focus();
			m_views.OnMouseDown(e);
		}

		/// <summary>Hands the mouse to the view that has it.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			m_views.OnMouseUp(e);
		}

		/// <summary>Hands the mouse to the view under it.</summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			m_views.OnMouseMove(e);
			// the cell tip shows when the mouse has rested for the delay
			if (m_cellTipType != CellTipEnum.NoCellTips)
			{
				m_cellTipTimer.Stop();
				m_cellTipTimer.Start();
			}
		}

		/// <summary>Scrolls the view under the mouse.</summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			m_views.OnMouseWheel(e);
		}

		/// <summary>Tells the views the mouse has left.</summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			m_views.OnMouseLeave();
			HideCellTips();
		}

		/// <summary>Shows the cell tip of the point under the mouse.</summary>
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			m_views.OnMouseHover(PointToClient(Control.MousePosition));
		}

		/// <summary>Hands the click to the view under the mouse.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (!m_ignoreClick)
				m_views.OnClick(PointToClient(Control.MousePosition));
		}

		/// <summary>Hands the double click to the view under the mouse.</summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			m_views.OnDoubleClick(PointToClient(Control.MousePosition));
		}

		/// <summary>Hands the key to the current view.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!e.Handled)
				m_views.OnKeyDown(e);
		}

		/// <summary>Hands the character to the current view.</summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
				m_views.OnKeyPress(e);
		}

		/// <summary>Hands the key to the current view.</summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			m_views.OnKeyUp(e);
		}

		/// <summary>The arrow keys move within the list.</summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Home:
				case Keys.End:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>Tells the views focus has gone.</summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			m_views.OnLeave();
		}

		internal void SetViewCapture(View v)
		{
			m_views.SetViewCapture(v);
		}

		internal void ReleaseViewCapture()
		{
			m_views.ReleaseViewCapture();
		}
	}
}
