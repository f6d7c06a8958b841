/*
 * Draws a rounded, tooltip-style box with help text just below the designed control, sized to fit
 * the text. Other code sets the text. Its size is measured lazily, and only when the text differs
 * from the last measured string, either in Paint or through the public UpdateBounds, which creates
 * its own Graphics. Paint draws nothing when help is off and the cursor is outside the control. It
 * also draws nothing while the smart designer is disabled or a floatie form, drop-down or in-place
 * form is showing.
 */
using System;
using C1.Win.Ribbon;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Drawing2D;

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Draws help text for item under cursor.
	/// </summary>
	internal class StatusGlyph : Glyph
	{
		#region ** fields

		ServiceHolder		_sh;

		string				_text;
		Rectangle			_rect;
		Rectangle			_bounds;

		/// <summary>
		/// A single centered format is used for both measuring and drawing, so the measured size
		/// matches the drawn text.
		/// </summary>
		static readonly StringFormat _sf;

		#endregion

		#region ** ctor

		static StatusGlyph()
		{
			_sf = new StringFormat();

			_sf.Alignment = StringAlignment.Center;
			_sf.LineAlignment = StringAlignment.Center;
		}

		public StatusGlyph(ServiceHolder sh) : base(null)
		{
			_sh = sh;
			// Registers itself on the service holder.
			_sh.StatusGlyph = this;
		}

		#endregion

		#region **

		/// <summary>
		/// The text that was last measured. Paint and UpdateBounds compare against it to skip
		/// remeasuring.
		/// </summary>
		string _cachedText = String.Empty;

		internal string Text
		{
			get { return _text; }
			// Setting the text neither remeasures nor invalidates. The next Paint or UpdateBounds
			// call does the measuring.
			set { _text = value; }
		}

		public override Rectangle Bounds
		{
			get { return _bounds; }
		}

		void UpdateBounds(Graphics g)
		{
			// Measured at an empty origin, so only the size matters. For example, 80.6 by 15.2
			// grows by 2 to 82.6 by 17.2, which is truncated to 82 by 17.
			SizeF s = g.MeasureString(_text, SystemFonts.MessageBoxFont, PointF.Empty, _sf);

			s.Width += 2;
			s.Height += 2;

			// Placed 2 pixels in from the left and 3 pixels below the bottom of the view, then
			// shifted into adorner coordinates. For a status bar control, the 2-pixel inset is
			// removed.
			_rect = new Rectangle(2, _sh.XView.Height + 3, (int)s.Width, (int)s.Height);
			
			Point pt = _sh.ControlToAdornerOffset;
			_rect.X += pt.X;
			_rect.Y += pt.Y; 

			if (_sh.RibbonControl is C1StatusBar)
			{
				_rect.X -= 2;
			}

			// Bounds only grow, because each side takes the larger of the new box and the previous
			// bounds. A shorter text therefore still reports the area a longer one used.
			_bounds = new Rectangle(_rect.X, _rect.Y,
				Math.Max(_rect.Width, _bounds.Width),
				Math.Max(_rect.Height, _bounds.Height));

			_cachedText = _text;
		}

		internal Rectangle UpdateBounds()
		{
			// Null text keeps the old bounds.
			if (_text != null && _text != _cachedText)
			{
				using (Graphics g = _sh.XView.CreateGraphics())
				{
					UpdateBounds(g);
				}
			}

			return _bounds;
		}

		public override void Paint(PaintEventArgs pe)
		{
			IRibbonDesigner designer = _sh.RibbonDesigner;
			if (_text == null ||
				(!_sh.FloatieHelpVisible && !_sh.IsCursorInControl()) ||
				(!ServiceHolder.EnableSmartDesigner || designer.FloatieFormShown || designer.DropDownVisible || designer.InplaceFormVisible))
			{
				return;
			}

			Graphics g = pe.Graphics;
			
			if (_text != _cachedText)
			{
				UpdateBounds(g);
			}

			// Draws the box with a corner radius of 2, then the text centered inside it.
			DrawRoundRectangle(g, SystemBrushes.Info, SystemPens.Highlight, _rect, 2);

			g.DrawString(_text, SystemFonts.MessageBoxFont, SystemBrushes.ControlText, _rect, _sf);
		}

		static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen,
			Rectangle rect, int r)
		{
			using (GraphicsPath p = new GraphicsPath())
			{
				// Each corner arc uses a square twice the radius wide. Arcs and edges are added
				// clockwise from the top-left to form one outline.
				int rr = r * 2;
				p.AddArc(rect.Left, rect.Top, rr, rr, 180, 90);
				p.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
				p.AddArc(rect.Right - rr, rect.Top, rr, rr, 270, 90);
				p.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
				p.AddArc(rect.Right - rr, rect.Bottom - rr, rr, rr, 0, 90);
				p.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
				p.AddArc(rect.Left, rect.Bottom - rr, rr, rr, 90, 90);
				p.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);

				// The caller's smoothing mode is saved here and restored after drawing.
				SmoothingMode sm = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				if (brush != null)
				{
					g.FillPath(brush, p);
				}

				if (pen != null)
				{
					g.DrawPath(pen, p);
				}

				g.SmoothingMode = sm;
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			// Returning null means the glyph supplies no cursor and does not take mouse hits.
			return null;
		}
		#endregion
	}
}
