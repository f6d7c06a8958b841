/*
 * Draws themed button, combo box, tree view, radio button, check box and header parts for a
 * control through one VisualStyleRenderer. Each draw method retargets the shared renderer with
 * SetParameters and then draws immediately. Because of this, the renderer's element always comes
 * from the most recent call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;

namespace App.Drag
{
	/// <summary>
	/// Encapsulates helpers for themed styles.
	/// </summary>
	internal class ThemeRenderer : IDisposable
	{
		internal ThemeRenderer(System.Windows.Forms.Control control)
		{
			// The renderer is created up front only when visual styles are supported; otherwise
			// Renderer() creates it on first use.
			if (ThemeRenderer.IsVisualStylesSupported())
			{
				this.renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal);
			}
			this.Control = control;
		}

		internal static bool TryCreate(System.Windows.Forms.Control control, ref ThemeRenderer result)
		{
			// Always succeeds and always replaces result with a new instance.
			result = new ThemeRenderer(control);
			return true;
		}

		void IDisposable.Dispose()
		{
			this.ReleaseResources();
		}

		/// <summary>
		/// Runs on IDisposable.Dispose; the base class releases nothing, and subclasses can
		/// override it.
		/// </summary>
		internal virtual void ReleaseResources()
		{
		}

		internal static bool IsVisualStylesSupported()
		{
			// Any exception raised while querying theme support counts as no support.
			try
			{
				return System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported;
			}
			catch
			{
			}
			return false;
		}

		internal static bool IsRenderingThemed()
		{
			try
			{
				return System.Windows.Forms.Application.RenderWithVisualStyles;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Creates the shared renderer lazily when the constructor did not, so every draw method
		/// goes through here.
		/// </summary>
		internal System.Windows.Forms.VisualStyles.VisualStyleRenderer Renderer()
		{
			if (this.renderer == null)
			{
				this.renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal);
			}
			return this.renderer;
		}

		internal void DrawButtonBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, ButtonVisualState state)
		{
			Rectangle clipBounds = Rectangle.Round(graphics.ClipBounds);
			// Button class, part 1 is the push button; the state's enum value is passed as the
			// theme state number.
			this.Renderer().SetParameters("BUTTON", 1, (int) state);
			this.Renderer().DrawBackground(graphics, bounds, clipBounds);
		}

		internal void DrawComboBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, ButtonVisualState state)
		{
			Rectangle clipBounds = Rectangle.Round(graphics.ClipBounds);
			// The combo box class with part 1 and the same state numbering as buttons.
			this.Renderer().SetParameters("COMBOBOX", 1, (int) state);
			this.Renderer().DrawBackground(graphics, bounds, clipBounds);
		}

		internal void DrawTreeViewItem(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool expanded)
		{
			Rectangle clipBounds = Rectangle.Round(graphics.ClipBounds);
			// The state ID is 2 for expanded and 1 for collapsed.
			this.Renderer().SetParameters("TREEVIEW", 2, expanded ? 2 : 1);
			this.Renderer().DrawBackground(graphics, bounds, clipBounds);
		}

		/// <summary>
		/// Checked radio buttons use the state number plus 4, so a state with value 1 becomes 5.
		/// </summary>
		internal void DrawRadioButton(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, ButtonVisualState state, System.Windows.Forms.CheckState checkState)
		{
			Rectangle clipBounds = Rectangle.Round(graphics.ClipBounds);
			int stateId = (int) state;
			if (checkState == CheckState.Checked)
			{
				stateId += 4;
			}
			this.Renderer().SetParameters("BUTTON", 2, stateId);
			this.Renderer().DrawBackground(graphics, bounds, clipBounds);
		}

		/// <summary>
		/// Check boxes use part 3; checked adds 4 and indeterminate adds 8 to the state number, so
		/// a state with value 2 becomes 6 or 10.
		/// </summary>
		internal void DrawCheckBox(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, ButtonVisualState state, System.Windows.Forms.CheckState checkState)
		{
			Rectangle clipBounds = Rectangle.Round(graphics.ClipBounds);
			int stateId = (int) state;
			if (checkState == CheckState.Checked)
			{
				stateId += 4;
			}
			else if (checkState == CheckState.Indeterminate)
			{
				stateId += 8;
			}
			this.Renderer().SetParameters("BUTTON", 3, stateId);
			this.Renderer().DrawBackground(graphics, bounds, clipBounds);
		}

		internal void DrawHeaderCell(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, ButtonVisualState state)
		{
			// The current clip is saved so it can be put back after the header is drawn with a
			// narrower clip.
			using (System.Drawing.Region oldClip = graphics.Clip)
			{
				Rectangle drawBounds = bounds;
				// On OS major version 6 or later with visual styles, the header is drawn one pixel
				// taller. The clip is limited to the original bounds, so the extra bottom row of
				// the themed image is cut off.
				if (ThemeRenderer.IsVisualStylesSupported() && (Environment.OSVersion.Version.Major >= 6))
				{
					drawBounds.Height += 1;
					using (System.Drawing.Region clip = new Region(bounds))
					{
						clip.Intersect(bounds);
						clip.Exclude(new Rectangle(bounds.Left, bounds.Bottom, bounds.Width, 1));
						graphics.Clip = clip;
					}
				}
				this.Renderer().SetParameters("HEADER", 1, (int) state);
				// No clip-bounds argument is passed here because the clip set above already limits
				// the drawing.
				this.Renderer().DrawBackground(graphics, drawBounds);
				graphics.Clip = oldClip;
			}
		}

		// Fields
		private System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer;
		/// <summary>
		/// The owning control is kept for subclasses; none of the methods shown here read it.
		/// </summary>
		protected System.Windows.Forms.Control Control;
	}
}
