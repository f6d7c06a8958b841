/*
 * Shows a drag bitmap in its own borderless top-level window at 80% opacity, kept centred on the
 * cursor. ShowImage sizes and places the form and captures the mouse. While captured, every mouse
 * move re-centres the form, and mouse-up hides it and releases capture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace App.Drag
{
  internal class OverlayForm : Form
  {

	  public OverlayForm()
	  {
		  this.Visible = false;
		  this.Size = Size.Empty;
		  this.FormBorderStyle = FormBorderStyle.None;
		  this.WindowState = FormWindowState.Normal;
		  this.ShowInTaskbar = false;
		  // The focused window is recorded first because reading Handle below creates the form's
		  // window, and focus is handed back afterwards.
		  IntPtr hwnd = NativeMethods.GetFocus();
		  try
		  {
			  // NOTE: SWP_NOACTIVATE | SWP_NOZORDER | SWP_NOMOVE | SWP_NOSIZE
			  NativeMethods.SetWindowPos(this.Handle, NativeMethods.HWND_TOP, 
				  0, 0, 0, 0,  0x0010 | 0x0004 | 0x0002 | 0x0001);
		  } 
		  catch(Exception){}
		  this.Opacity = 0.8;
		  if ((hwnd != IntPtr.Zero))
		  {
			  NativeMethods.SetFocus(hwnd);
		  }
	  }

	  public void ShowImage(Bitmap bitmap)
	  {
		  this.Size = bitmap.Size;
		  this.BackgroundImage = bitmap;
		  Point pos = Control.MousePosition;
		  // For example, a 60x30 bitmap with the cursor at (500,300) is placed at (470,285).
		  NativeMethods.SetWindowPos(this.Handle, NativeMethods.HWND_TOP, pos.X - Size.Width / 2, pos.Y - Size.Height / 2, 0, 0, 0x0001 | 0x0010 | 0x0040);
		  Capture = true;
	  }

	  public void HideOverlay()
	  {
		  this.Visible = false;
		  Capture = false;
	  }

	  protected override void OnMouseMove(MouseEventArgs e)
	  {
		  Point pos = Control.MousePosition;
		  Location = new Point(pos.X - Size.Width / 2, pos.Y - Size.Height / 2);
		  base.OnMouseMove(e);
	  }

	  protected override void OnMouseUp(MouseEventArgs e)
	  {
		  base.OnMouseUp(e);
		  HideOverlay();
	  }

  }
}
