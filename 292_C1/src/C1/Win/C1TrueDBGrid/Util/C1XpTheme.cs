// The grid's XP theme drawing, which stands in no part under the grid's namespace (the list's is internal to its
// assembly): written from its callers (Style, ValueItems, View, Frame). It draws headers, push buttons, check boxes,
// radio buttons and tree glyphs with the system's visual styles where they are supported.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1TrueDBGrid.Util
{
	internal class C1XpTheme : IDisposable
	{
		private VisualStyleRenderer _renderer;

		internal C1XpTheme()
		{
		}

		/// <summary>Whether the system draws visual styles (a failed check counts as no).</summary>
		internal static bool Available
		{
			get
			{
				try
				{
					return VisualStyleRenderer.IsSupported;
				}
				catch
				{
					return false;
				}
			}
		}

		private VisualStyleRenderer Renderer
		{
			get
			{
				if (_renderer == null)
					_renderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
				return _renderer;
			}
		}

		private void Draw(Graphics g, string className, int part, int state, Rectangle rc)
		{
			Renderer.SetParameters(className, part, state);
			Renderer.DrawBackground(g, rc, Rectangle.Round(g.ClipBounds));
		}

		internal void DrawHeader(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			Draw(g, "HEADER", 1, (int)state, rc);
		}

		internal void DrawPushButton(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			Draw(g, "BUTTON", 1, (int)state, rc);
		}

		/// <summary>The tree's plus (closed) or minus glyph.</summary>
		internal void DrawGlyphTreeOpenClose(Graphics g, Rectangle rc, bool closed)
		{
			Draw(g, "TREEVIEW", 2, closed ? 1 : 2, rc);
		}

		/// <summary>A radio button; the checked states follow the four unchecked ones.</summary>
		internal void DrawRadioButton(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Draw(g, "BUTTON", 2, (int)state + (check == CheckState.Checked ? 4 : 0), rc);
		}

		/// <summary>A check box; checked adds 4 to the state, indeterminate 8.</summary>
		internal void DrawCheckBox(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			int s = (int)state + (check == CheckState.Checked ? 4 : check == CheckState.Indeterminate ? 8 : 0);
			Draw(g, "BUTTON", 3, s, rc);
		}

		public void Dispose()
		{
			_renderer = null;
		}
	}

	/// <summary>Header backgrounds drawn without visual styles (the filter editor's form behind its theme).</summary>
	internal static class XpTheme
	{
		/// <summary>Fills a header with a brush and, for a 3D style, draws its border (hot: raised).</summary>
		internal static void DrawHeader(Graphics g, Rectangle r, Brush back, Border3DStyle style, int borderWidth, bool hot)
		{
			g.FillRectangle(back, r);
			if (style != 0 && borderWidth > 0)
				ControlPaint.DrawBorder3D(g, r, hot ? Border3DStyle.Raised : style);
		}
	}
}
