/*
 * Draws a chart title either as plain text, through the base rectangle logic, or as rich text when
 * an RTF string has been stored. Rich text is built up by AppendText, which round-trips the stored
 * RTF through a temporary RichTextBox. For layout, GetContentSize chooses a width and height that
 * depend on the title's compass position. Draw paints the style background first and then the rich
 * text inside the inner rectangle. The lazily created renderer is shared by measuring and drawing,
 * and Dispose releases it.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using System.Windows.Forms;


namespace C1.Win.DorviRoBase
{

	[TypeConverterAttribute(typeof(dorviRoTypeConverter))]
	public class baseChartTitle : baseChartRect, IDisposable
	{
		/// <summary>
		/// Created on first use by RtfRenderer, so a title that only shows plain text never
		/// allocates one.
		/// </summary>
		private RichTextRenderer _rtfRenderer = null; 
		/// <summary>
		/// An empty string (or null) means plain-text mode; IsRtf switches both sizing and drawing
		/// on this value.
		/// </summary>
		private string _rtf = "";

		#region constructor/destructor 
		public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl) : base(c1Style, ctrl)
		{
			m_compass = CompassEnum.East;
			m_visible = true;
		}

		public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl, CompassEnum compass) : base(c1Style, ctrl)
		{
			m_compass = compass;
			m_visible = true;
		}
		#endregion //constructor/destructor 

		#region Functions
		/// <summary>
		/// Copies only the RTF string, so the copy builds its own renderer when it is first needed.
		/// </summary>
		internal void CopyFrom(baseChartTitle src)
		{
			base.CopyFrom(src);
			_rtf = src._rtf;
		}
		#endregion Functions

		#region Rich Text Support
		private RichTextRenderer RtfRenderer
		{
			get
			{
				if (_rtfRenderer == null)
					_rtfRenderer = new RichTextRenderer();
				return _rtfRenderer;
			}
		}

		internal string Rtf
		{
			get
			{
				return _rtf;
			}
			set
			{
				if (_rtf != value)
				{
					_rtf = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Appends one styled run to the existing RTF. Transparent becomes black, and any other
		/// non-opaque color is made opaque, e.g. ARGB(128,255,0,0) becomes ARGB(255,255,0,0).
		/// </summary>
		internal void AppendText(string text, Color color, Font font)
		{
			RichTextBox rt = new RichTextBox();
			
			rt.Rtf = _rtf;
			rt.SelectionStart = rt.TextLength;

			if (color == Color.Transparent)
			{
				color = Color.Black;
			}
			else if (color.A != 255)
			{
				color = Color.FromArgb(255, color);
			}

			// add the new text
			rt.SelectionColor = color;
			rt.SelectionFont = font;
			rt.AppendText(text);

			// Goes through the Rtf property so NotifyChanges fires only when the text really
			// changed.
			Rtf = rt.Rtf;

		}

		private bool IsRtf
		{
			get
			{
				return (_rtf != null && _rtf.Length > 0);
			}
		}

		/// <summary>
		/// In RTF mode a positive SizeDefault dimension is used as is. With width 0 at East in a
		/// 400x300 area, dx = 200; a zero height is measured and capped at 300, or at 100 for
		/// North/South.
		/// </summary>
		protected override Size GetContentSize(Graphics g, Size rsz, String txt)
		{
			if (IsRtf)
			{
				// RTF
				Size size = SizeDefault;
				int dx = size.Width;
				int dy = size.Height;
				if (dx <= 0)
				{
					if (Compass == CompassEnum.North || Compass == CompassEnum.South)
						dx = rsz.Width;
					else
						dx = rsz.Width / 2;
				}
				if (dy <= 0)
				{
					// automatic size; calculate 
					RtfRenderer.Rtf = _rtf;
					// Passing null text gets the base class's non-text size, which is added to the
					// rich text height.
					SizeF sze = base.GetContentSize(g, rsz, null);
					dy = RtfRenderer.MeasureHeight(g, dx) + (int)sze.Height;
					int height = rsz.Height;
					// limit height of chart title in N and S positions to chart height/3!
					if (Compass == CompassEnum.North || Compass == CompassEnum.South)
						height /= 3;

					if (dy > height)
						dy = height;

				}
				return new Size(dx, dy);
			}
			else
			{
				// Text
				return base.GetContentSize(g, rsz, txt);
			}
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (IsRtf)
			{
				// RTF
				if (!m_visible || m_ChartStyle == null)
					return;
				// Skips all drawing when the title's own rectangle lies outside the area being
				// repainted.
				Rectangle r1 = new Rectangle(m_location, m_size);
				if (!r1.IntersectsWith(r))
					return;

				m_ChartStyle.Draw(g, r1, null, null);
				RtfRenderer.Rtf = _rtf;
				RtfRenderer.BackgroundColor = m_ChartStyle.BackColor;
				Rectangle r2 = _innerRect;
				RtfRenderer.DrawMetafile(g, r2.X, r2.Y, r2.Width, r2.Height);
				RtfRenderer.ClearFormatCache();
			}
			else
			{
				// Text
				base.Draw(g, r);
			}
		}
		#endregion Rich Text Support

		#region IDisposable Members

		/// <summary>
		/// Frees only the renderer; the base class state is left untouched.
		/// </summary>
		public void Dispose()
		{
			if (_rtfRenderer != null)
			{
				_rtfRenderer.Dispose();
				_rtfRenderer = null;
			}
		}

		#endregion
	}
}
