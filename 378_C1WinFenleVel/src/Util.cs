using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using C1.FenleVel;
using C1.Util.Win;
using SmartAssembly.Attributes;
using C1.FenleVel.Localization;
#if FENLEVEL_DIRECT2D // the later framework's core namespace (in no part; nothing in this file names it)
using C1.Util.Core;
#endif

namespace C1.Win.FenleVel
{
	// utility functions
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal static class Util
	{
		#region RubberPainter

		/// <summary>
        /// Represents the form which is used to paint over other forms and controls like in Windows XP. 
		/// Inherited from the <see cref="Form"/>.
		/// </summary>
        public class RubberPainter : Form
		{
			#region nested class

			const int c_width = 4;

			Rubber _rubber = new Rubber();

			#region Rubber
			/// <summary>
			/// Child control that shows only its background image, a tiled dot pattern. Its Region
			/// clips it to the current outline shape, so nothing else of it is visible.
			/// </summary>
			class Rubber : Control
			{
				#region fields

				static int dim = 6;
				internal static Bitmap s_gray = null;
				
				#endregion

				#region ctor

				/// <summary>
				/// Builds the 6x6 tile. It starts fully transparent, then every other pixel is set
				/// black in a checkerboard: even columns start at row 0 and odd columns at row 1.
				/// Tiled, this gives a 50% dotted fill.
				/// </summary>
				static Rubber()
				{
					s_gray = new Bitmap(dim, dim);
					for (int x = 0; x < dim; x++)
					{
						for (int y = 0; y < dim; y++)
						{
							s_gray.SetPixel(x, y, Color.Transparent);
						}
					}
					for (int x = 0; x < dim; x++)
					{
						for (int y = x % 2 == 0 ? 0 : 1; y < dim; y += 2)
						{
							s_gray.SetPixel(x, y, Color.Black);
						}
					}
				}

				public Rubber()
				{
					SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
					SetStyle(ControlStyles.UserPaint, true);
					SetStyle(ControlStyles.AllPaintingInWmPaint, true);
					SetStyle(ControlStyles.SupportsTransparentBackColor, true);
					SetStyle(ControlStyles.Selectable, false);

					this.Bounds = Rectangle.Empty;
					BackColor = Color.Transparent;
					BackgroundImage = s_gray;
					this.Visible = false;
				}

				#endregion
			}
			#endregion

			#endregion

			#region ctor
            /// <summary>
            /// Initializes a new instance of the C1.Win.FenleVel.Util.RubberPainter class
            /// </summary>
			public RubberPainter()
			{
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);

				SetStyle(ControlStyles.Selectable, false);

				FormBorderStyle = FormBorderStyle.None;
				ShowInTaskbar = false;
				// BackColor equals TransparencyKey, so the form's own surface and the tile's
				// transparent pixels are keyed out. Only the black dots of the outline show over
				// whatever lies beneath.
				BackColor = Color.Magenta;
				StartPosition = FormStartPosition.Manual;

				TransparencyKey = Color.Magenta;

				this.Bounds = Rectangle.Empty;
				this.Visible = false;

				_rubber.Parent = this;
			}

			#endregion

			#region overrides

			/// <summary>
			/// Showing the overlay must not take focus away from the window where the drag is
			/// happening.
			/// </summary>
			protected override bool ShowWithoutActivation
			{
				get
				{
					return true;
				}
			}

			#endregion

			#region public interface
            /// <summary>
			/// Sets the bounds of the form and shows it.
			/// </summary>
            /// <param name="maxArea"></param>
			public void DrawBegin(Rectangle maxArea)
			{
				// maxArea is in screen coordinates. Later points are converted relative to this
				// area, so an outline outside it is clipped.
				this.Bounds = maxArea;

				_rubber.Visible = true;

				this.Show();
			}
            /// <summary>
            /// Hides the form
            /// </summary>
			public void DrawEnd()
			{
				this.Hide();
			}

			/// <summary>
			/// Draws a c_width-thick band centred on the segment. Equal X means vertical; anything
			/// else is drawn horizontal at p1.Y. Example: p1=(50,10), p2=(50,90) gives the band x
			/// 48..52, y 10..90.
			/// </summary>
			public void DrawLine(Point p1, Point p2)
			{
				p1 = this.PointToClient(p1);
				p2 = this.PointToClient(p2);

				Rectangle rect;
				if (p1.X == p2.X)
				{
					rect = new Rectangle(p1.X - c_width / 2, Math.Min(p1.Y, p2.Y), c_width, Math.Abs(p2.Y - p1.Y));
				}
				else
				{
					rect = new Rectangle(Math.Min(p1.X, p2.X), p1.Y - c_width / 2, Math.Abs(p2.X - p1.X), c_width);
				}

				// The rubber covers the whole client area, so region coordinates equal form client
				// coordinates.
				_rubber.Region = new Region(rect);
				_rubber.Bounds = ClientRectangle;
				Refresh();
			}
            /// <summary>
            /// Draws rectangle starting at the point <paramref name="p1"/> and ending at the point <paramref name="p2"/>. 
            /// Both points' coordinates are relative to the screen.
            /// </summary>
            /// <param name="p1"></param>
            /// <param name="p2"></param>
			public void DrawRectangle(Point p1, Point p2)
			{
				p1 = this.PointToClient(p1);
				p2 = this.PointToClient(p2);

				Rectangle rect = DrawingUtil.RectFromCorners(p1, p2);
				Rectangle rect2 = rect;
				// Shrinking by 2 and growing by 2, then XOR, leaves a 4 px frame centred on the
				// edge. Example: corners (10,10)-(110,60) give outer (8,8,104x54) and inner
				// (12,12,96x46).
				rect.Inflate(-c_width / 2, -c_width / 2);
				rect2.Inflate(c_width / 2, c_width / 2);

				Region rgn = new Region(rect2);
				rgn.Xor(rect);

				_rubber.Region = rgn;
				_rubber.Bounds = ClientRectangle;
				Refresh();
			}

			#endregion

			#region overloading

			/// <summary>
			/// Empty on purpose. The form has no foreground content, and the outline comes from the
			/// child's background.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
			}
			#endregion
		}

		#endregion

		#region fields

		static int s_outlineWidth = 1;

		static readonly int s_dpi;

		#endregion

		#region ctor
		/// <summary>
		/// DPI is read once, at type initialisation, from the display's logical pixels per inch. X
		/// and Y are averaged.
		/// </summary>
		static Util()
		{
			IntPtr dc = Win32.CreateIC("DISPLAY", null, IntPtr.Zero, IntPtr.Zero);
			
			int logX = Win32.GetDeviceCaps(dc, (int)Win32.GetDeviceCaps_Index.LOGPIXELSX);
			int logY = Win32.GetDeviceCaps(dc, (int)Win32.GetDeviceCaps_Index.LOGPIXELSY);
			
			Win32.DeleteDC(dc);

			s_dpi = (logX + logY) / 2;
		}

		#endregion

		/// <summary>
		/// Integer scaling from 96 dpi, truncating. Example at 144 dpi: 100x21 becomes 150x31 (31.5
		/// truncated). The long multiply keeps large sizes from overflowing int before the divide.
		/// </summary>
		public static Size ScaleToDpi(Size size)
		{
			if (s_dpi != 96)
			{
				size.Width = (int)(((long)size.Width * s_dpi) / 96);
				size.Height = (int)(((long)size.Height * s_dpi) / 96);
			}

			return size;
		}

		/// <summary>
		/// Checks c itself first, then each parent. Returns null when there is no such ancestor or
		/// c is null.
		/// </summary>
		public static C1PrintPreviewControl GetParentPreviewControl(Control c)
		{
			while (c != null)
			{
				if (c is C1PrintPreviewControl)
				{
					return (C1PrintPreviewControl)c;
				}
				c = c.Parent;
			}

			return null;
		}

		public static C1PrintPreviewDialog GetParentPreviewDialog(Control c)
		{
			while (c != null)
			{
				if (c is C1PrintPreviewDialog)
				{
					return (C1PrintPreviewDialog)c;
				}
				c = c.Parent;
			}

			return null;
		}

		#region Draw outline helpers

		/// <summary>
		/// Screen-coordinate XOR drawing: calling again with the same points restores the screen.
		/// Equal Y means horizontal; anything else is drawn vertical at p1.X. Thicker outlines are
		/// centred on the line, one pixel per pass.
		/// </summary>
		public static void DrawReversibleLine(Point p1, Point p2)
		{
			Color bgClr = Color.FromArgb(232, 232, 232); // pale transparent gray
			if (p1.Y == p2.Y) // horizontal line
			{
				p1.Y = p2.Y = p1.Y - s_outlineWidth / 2;
				for (int i = 0; i < s_outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, bgClr);
					p1.Offset(0, 1);
					p2.Offset(0, 1);
				}
			}
			else // vertical line
			{
				p1.X = p2.X = p1.X - s_outlineWidth / 2;
				for (int i = 0; i < s_outlineWidth; i++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, bgClr);
					p1.Offset(1, 0);
					p2.Offset(1, 0);
				}
			}
		}
        /// <summary>
        /// Draws an reversible rectangle. Usually used to highlight a control.
        /// </summary>
        /// <remarks>
        /// Since the <see cref="ControlPaint.DrawReversibleFrame(Rectangle, Color, FrameStyle)"/> with 
        /// argument <see cref="FrameStyle.Thick"/> draws in unusual manner, use this method to draw 
        /// a rectangle by combining four lines made by calling <see cref="DrawReversibleLine"/> for each of the four sides.
        /// </remarks>
        /// <param name="r"></param>
		public static void DrawReversibleRect(Rectangle r)
		{
			// Corners are taken clockwise from the top-left. Calling again with the same rectangle
			// erases the outline.
			Point p1 = new Point(r.Right, r.Top);
			Point p2 = new Point(r.Right, r.Bottom);
			Point p3 = new Point(r.Left, r.Bottom);

			DrawReversibleLine(r.Location, p1);
			DrawReversibleLine(p1, p2);
			DrawReversibleLine(p2, p3);
			DrawReversibleLine(p3, r.Location);
		}
        /// <summary>
        /// Draws an reversible rectangle. Usually used to highlight a control.
        /// </summary>
        /// <remarks>
        /// Since the <see cref="ControlPaint.DrawReversibleFrame(Rectangle, Color, FrameStyle)"/> with 
        /// argument <see cref="FrameStyle.Thick"/> draws in unusual manner, use this method to draw 
        /// a rectangle by combining four lines made by calling <see cref="DrawReversibleLine"/> for each of the four sides.
        /// </remarks>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
		public static void DrawReversibleRect(Point p1, Point p2)
		{
			DrawReversibleRect(DrawingUtil.RectFromCorners(p1, p2));
		}

		#endregion
		#region .NET Parent.Controls support
		/// <summary>
		/// Depth-first search that excludes parent itself. A match is listed before its own
		/// descendants, and subclasses of type match.
		/// </summary>
		public static List<Control> FindChildren(Control parent, Type type)
		{
			List<Control> listControls = new List<Control>();

			foreach (Control ctl in parent.Controls)
			{
				if (type.IsInstanceOfType(ctl))
				{
					listControls.Add(ctl);
				}

				listControls.AddRange(FindChildren(ctl, type));
			}

			return listControls;
		}

		public static List<ToolStripItem> FindToolStripItems(Control parent, Type itemType)
		{
			List<ToolStripItem> list = new List<ToolStripItem>();

			// Only each ToolStrip's top-level Items are searched; items inside drop-downs are not.
			foreach (ToolStrip ts in FindChildren(parent, typeof(ToolStrip)))
			{
				foreach (ToolStripItem it in ts.Items)
				{
					if (itemType.IsInstanceOfType(it))
					{
						list.Add(it);
					}
				}
			}

			return list;
		}
 #endregion

		#region PageSetupDialog helper functions

		/// <summary>
		/// Checks WIN32 API LOCALE_IMEASURE value for current locale.
		/// </summary>
		/// <returns>True if LOCALE_IMEASURE returns '0' (metric), false otherwise.</returns>
		public static bool IsCurrentLocaleMetric()
		{
			return Win32.GetLocaleInfo(Win32.LOCALE.LOCALE_USER_DEFAULT,
				(uint)Win32.LOCALE_X.LOCALE_IMEASURE)[0] == '0';
		}

		public static DialogResult ShowPageSetupDialog(PageSetupDialog dialog, Form ownerForm)
		{
			// A custom size that exactly matches a listed paper size, in hundredths of an inch, is
			// replaced by that entry. The first match wins.
			if (dialog.PageSettings.PaperSize.Kind == PaperKind.Custom)
			{
				foreach (PaperSize ps in dialog.PrinterSettings.PaperSizes)
				{
					if (ps.Kind != PaperKind.Custom &&
						dialog.PageSettings.PaperSize.Width == ps.Width &&
						dialog.PageSettings.PaperSize.Height == ps.Height)
					{
						dialog.PageSettings.PaperSize = ps;
						break;
					}
				}
			}
			Margins savedMargins = null;
			if (IsCurrentLocaleMetric())
			{
				// PageSetupDialog doesn't recognize system locale is metric and always expects input values in imperial system
				// so need to convert values to tenths of a millimeter.
				Margins m = dialog.PageSettings.Margins;
				savedMargins = (Margins)m.Clone();
				// Changes the dialog's own Margins in place. Example: 100 hundredths of an inch (1
				// in) becomes 254 tenths of a millimetre.
				m.Left = (int)Math.Round(m.Left / 100f * 25.4 * 10);
				m.Top = (int)Math.Round(m.Top / 100f * 25.4 * 10);
				m.Right = (int)Math.Round(m.Right / 100f * 25.4 * 10);
				m.Bottom = (int)Math.Round(m.Bottom / 100f * 25.4 * 10);
			}
			DialogResult result = dialog.ShowDialog(ownerForm);
			if (savedMargins != null && result != DialogResult.OK)
			{
				dialog.PageSettings.Margins = savedMargins;
			}
			return result;
		}

		#endregion

		#region string
		/// <summary>
		/// Turns text containing a page count into a format string. Text that already has "{0"
		/// before a '}' is returned as is. Otherwise the first run of digits becomes "{0}", e.g.
		/// "of 12 pages" becomes "of {0} pages". Text with no digits is unchanged, and any
		/// exception returns the input.
		/// </summary>
		public static string StringWithNumberToFmt(string ofPagesStr)
		{
			try
			{
				int index = ofPagesStr.IndexOf("{0");
				if (index >= 0 && ofPagesStr.IndexOf('}') > index)
				{
					return ofPagesStr;
				}

				char[] digits = new char[]
				{
					'0',
					'1',
					'2',
					'3',
					'4',
					'5',
					'6',
					'7',
					'8',
					'9'
				};
				index = ofPagesStr.IndexOfAny(digits);
				if (index == -1)
				{
					return ofPagesStr;
				}

				// replace the first run of digits with "{0}"
				int len = 0;
				// The run must start with an ASCII digit; Char.IsDigit also accepts other Unicode
				// digits after it.
				for (int i = index; i < ofPagesStr.Length && Char.IsDigit(ofPagesStr, i); i++)
				{
					len++;
				}

				return ofPagesStr.Substring(0, index) + "{0}" + ofPagesStr.Substring(index + len);
			}
			catch
			{
				// a label with no text yet (the control's InitializeComponent sets it after the tool bar's first update)
				return ofPagesStr ?? string.Empty;
			}
		}

        #endregion
    }
}
