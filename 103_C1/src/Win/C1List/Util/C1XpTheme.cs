/*
 * Paints themed controls (push and combo buttons, tree glyphs, radio buttons, check boxes, headers
 * and edit borders) through a single VisualStyleRenderer. Each draw call first retargets that
 * shared renderer with SetParameters(class, part, state), then paints the background, mostly
 * clipped to the Graphics' current clip bounds. Because the renderer is shared, calls from several
 * threads must not overlap. The renderer exists only when visual styles are supported, so drawing
 * needs Available to be true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.C1List.Util;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// Draws themed elements using visual styles.
	/// </summary>
	internal class C1XpTheme: IDisposable
	{
		VisualStyleRenderer _renderer;
		protected Control _control;

		#region ** construction

		internal C1XpTheme(Control control)
		{
			if(Available)
				_renderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
			_control = control;
		}

		/// <summary>
		/// Builds a theme only when the reference is null and then returns true. Otherwise it
		/// leaves the existing instance in place and returns false, so the caller knows whether a
		/// new object was made.
		/// </summary>
		internal static bool Create(Control control, ref C1XpTheme theme)
		{
			if (theme == null)
			{
				theme = new C1XpTheme(control);
				return true;
			}
			return false;
		}

		void IDisposable.Dispose()
		{
			Close();
		}

		internal virtual void Close()
		{
		}	
		#endregion

		/// <summary>
		/// Any exception from the support check is swallowed and read as no visual styles.
		/// </summary>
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
					
				}
				return false;
			}
		}

		internal static bool IsActive()
		{
			try
			{
				return Application.RenderWithVisualStyles;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Lazily builds the renderer if the constructor could not. It stays null while Available
		/// is false, so the Draw methods then fail on it.
		/// </summary>
		internal VisualStyleRenderer Renderer
		{
			get
			{
				if(_renderer == null && Available)
					_renderer = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Normal);
				return _renderer;
			}
		}

		internal void DrawPushButton(Graphics g, Rectangle rc, ThemeStateEnum state)
		{

			// Passing the clip bounds keeps painting inside the area currently being repainted.
			Rectangle clip = Rectangle.Round(g.ClipBounds);

			Renderer.SetParameters("BUTTON", 1, (int)state);

			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawComboButton(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);

			Renderer.SetParameters("COMBOBOX", 1, (int)state);

			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawGlyphTreeOpenClose(Graphics g, Rectangle rc, bool closed)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);

			Renderer.SetParameters("TREEVIEW", 2, closed ? 1 : 2);

			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawRadioButton(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);

			// Checked adds 4 to the base state, so state 2 becomes 6. Unchecked and indeterminate
			// keep it unchanged.
			int _state = (int)state;
			if (check == CheckState.Checked)
				_state += 4;

			Renderer.SetParameters("BUTTON", 2, _state);

			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawCheckBox(Graphics g, Rectangle rc, ThemeStateEnum state, CheckState check)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);

			int _state = (int)state;
			// Checked adds 4 and indeterminate adds 8. For example, base state 1 becomes 5 or 9.
			if (check == CheckState.Checked)
				_state += 4;
			else if (check == CheckState.Indeterminate)
				_state += 8;

			Renderer.SetParameters("BUTTON", 3, _state);

			Renderer.DrawBackground(g, rc, clip);
		}

		internal void DrawHeader(Graphics g, Rectangle rc, ThemeStateEnum state)
		{
			// Unlike the other draw methods, this one passes no clip rectangle.
			Renderer.SetParameters("HEADER", 1, (int)state);
			Renderer.DrawBackground(g, rc);
		}

		internal void DrawEditBorder(Graphics g, Rectangle rc, bool enabled)
		{
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			
			Renderer.SetParameters("EDIT", ThemeConst.EP_EDITTEXT, enabled ? ThemeConst.ETS_NORMAL : ThemeConst.ETS_DISABLED);

			Renderer.DrawBackground(g, rc, clip);
		}

	}

}
