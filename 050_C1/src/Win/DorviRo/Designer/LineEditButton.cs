/*
 * A designer drop-down button that previews a line (color, width, dash pattern) and edits it in a
 * modal LineEditorForm. OnPaint sets the caption from the pattern and draws a 30-pixel sample line
 * at mid-height. A pattern of None means no line, so no pen is created. Clicking copies the three
 * values into the form and back after it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using Drawing2D = System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class LineEditButton : DropDownButton
	{
		int _w   = 0;
		LinePatternEnum _pat = LinePatternEnum.None;
		Color _clr = Color.Red;
		SolidBrush _sb;

		/// <summary>
		/// Static and filled by the first instance, so the localized captions are looked up once
		/// per process.
		/// </summary>
		static string	_sNoLine;
		static string	_sLine;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color 
		{
			get { return _clr; }
			set
			{
				_clr = value; 
				this.Invalidate();
			}
		}

		public LineEditButton()
		{
			if (_sNoLine == null)
			{
				_sNoLine = LocalizationManager.GetString("No line");
				_sLine   = LocalizationManager.GetString("Line");
			}
			_sb   = new SolidBrush (_clr);
		}

		/// <summary>
		/// Returns null for LinePatternEnum.None. Otherwise the width goes through
		/// LineEditorForm.LimitPen, and the pattern is cast to DashStyle, which relies on matching
		/// enum values.
		/// </summary>
		Pen CreatePen ()
		{
			if (_pat != LinePatternEnum.None)
			{
				int w = LineEditorForm.LimitPen (this, _w);
				return new Pen (_clr, w)
				{ DashStyle = (Drawing2D.DashStyle)_pat };
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Text is set before base.OnPaint so the caption drawn matches the current pattern.
			if (_pat == LinePatternEnum.None)
				Text = _sNoLine;
			else
				Text = _sLine;
			base.OnPaint (e);

			Pen pen = CreatePen ();
			if (pen != null)
			{
				int y = this.ClientRectangle.Y + this.ClientRectangle.Height / 2;
				e.Graphics.DrawLine (pen, 
									this.ClientRectangle.Right - 53, y, 
									this.ClientRectangle.Right - 23, y);
				pen.Dispose ();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			LineEditorForm lef = new LineEditorForm (this);

			lef.LineColor = this._clr;
			lef.LinePattern = this._pat;
			lef.LineWidth = this._w;
			// The dialog result is ignored; color, pattern and width are copied back however the
			// form closes.
			lef.ShowDialog();
			_clr = lef.LineColor;
			_pat = lef.LinePattern;
			_w   = lef.LineWidth;
			
			base.OnClick (e);
			Invalidate ();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && _sb != null)
			{
				_sb.Dispose ();
				_sb = null;
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Reads and writes the same field as Color, so the two properties are interchangeable.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color LineColor 
		{
			get { return _clr; }
			set
			{
				_clr = value; 
				this.Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LineWidth 
		{
			get { return _w; }
			set
			{
				_w = value; 
				this.Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LinePatternEnum LinePattern
		{
			get { return _pat; }
			set
			{
				_pat = value; 
				this.Invalidate();
			}
		}
	}
}
