/*
 * Draws a soft drop shadow behind a form that has a custom Region, using a separate layered popup
 * window. Attach creates the window at the form's position, slightly larger than the form, and
 * paints it once by stacking four offset copies of the form's outline into a bitmap. The form's
 * Closed and SizeChanged events share one handler, which unhooks itself and destroys the shadow
 * window. The shadow is not redrawn after creation.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
  internal class FormShadow : NativeWindow
  {
    private Form _form;

    public static void Attach(Form form)
    {
      // The instance is not stored here; the form's event delegates keep a reference to it until
      // the handler removes them.
      new FormShadow(form);
    }

    private Rectangle _bounds = Rectangle.Empty;

    private FormShadow(Form form)
    {
      _form = form;
      _form.Closed += new EventHandler(OnFormClosedOrResized);
      _form.SizeChanged += new EventHandler(OnFormClosedOrResized);
      // The extra 4 pixels in each dimension match the largest offset used in UpdateShadow, so the
      // farthest copy of the outline still fits in the bitmap.
      _bounds = new Rectangle(_form.Left, _form.Top, _form.Width + 4, _form.Height + 4);
      CreateParams c = new CreateParams();
      c.Parent = _form.Handle;
      c.X = _bounds.X;
      c.Y = _bounds.Y;
      c.Width = _bounds.Width;
      c.Height = _bounds.Height;

      // WS_POPUP
      c.Style = unchecked((int)0x80000000);

      // WS_EX_TOPMOST
      c.ExStyle = 0x08 |

        // WS_EX_TOOLWINDOW
        0x80 |

        // WS_EX_LAYERED
        0x80000 |

        // WS_EX_NOACTIVATE
        0x8000000 |

        // WS_EX_LEFT | WS_EX_RTLREADING | WS_EX_LTRREADING | WS_EX_RIGHTSCROLLBAR
        0x00000000;

      CreateHandle(c);
      C1.Util.Win.NativeMethods.ShowWindow(Handle, 4);
      UpdateShadow();
    }

    private void OnFormClosedOrResized(object sender, EventArgs e)
    {
      _form.Closed -= new EventHandler(OnFormClosedOrResized);
      _form.SizeChanged -= new EventHandler(OnFormClosedOrResized);
      _form = null;
      C1.Util.Win.NativeMethods.ShowWindow(Handle, 0);
      DestroyHandle();
    }

    /// <summary>
    /// Requires the form to have a Region. The form's outline, minus a 3-pixel band on its top and
    /// left edges, is shifted by offset, and the form itself is cut out. For a 100x50 rectangle and
    /// offset 4 this leaves a 4-pixel L-shaped strip along the right and bottom.
    /// </summary>
    private Region CreateShadowRegion(int offset)
    {
      Region region = _form.Region.Clone();
      Region region2 = region.Clone();
      region2.Translate(3, 3);
      region.Intersect(region2);
      region2.Dispose();
      region.Translate(offset, offset);
      region.Exclude(_form.Region);
      return region;
    }

    private void UpdateShadow()
    {
      Bitmap bitmap = new Bitmap(_bounds.Width, _bounds.Height, PixelFormat.Format32bppArgb);
      Graphics graphics = Graphics.FromImage(bitmap);
      SolidBrush brush = new SolidBrush(Color.FromArgb(25, 0, 0, 16));
      // The four passes overlap, so pixels nearer the form get more layers of the translucent
      // brush and end up darker.
      for (int i = 4; i > 0; i--)
      {
        Region region = CreateShadowRegion(i);
        graphics.FillRegion(brush, region);
        region.Dispose();
      }
      brush.Dispose();
      IntPtr dC = C1.Util.Win.NativeMethods.GetDC(IntPtr.Zero);
      IntPtr hdc = C1.Util.Win.NativeMethods.CreateCompatibleDC(dC);
      IntPtr hbitmap = bitmap.GetHbitmap(Color.FromArgb(0));
      IntPtr hgdiobj = C1.Util.Win.NativeMethods.SelectObject(hdc, hbitmap);
      NativeMethods.SIZE size;
      size.X = _bounds.Width;
      size.Y = _bounds.Height;
      NativeMethods.POINT pPTDest;
      pPTDest.X = _bounds.Left;
      pPTDest.Y = _bounds.Top;
      NativeMethods.POINT pPTSrc;
      pPTSrc.X = 0;
      pPTSrc.Y = 0;
      NativeMethods.BLENDFUNCTION pBlend = default(NativeMethods.BLENDFUNCTION);
      pBlend.BlendOp = 0;
      pBlend.BlendFlags = 0;
      pBlend.SourceConstantAlpha = byte.MaxValue;
      pBlend.AlphaFormat = 1;

      // http://msdn.microsoft.com/en-us/library/ms633556%28VS.85%29.aspx
      C1.Util.Win.NativeMethods.UpdateLayeredWindow(Handle, dC, ref pPTDest, ref size, hdc, ref pPTSrc,
        (int)0, ref pBlend, (int)(2));

      // Restores the DC's previous object before the bitmap and DC are freed.
      C1.Util.Win.NativeMethods.SelectObject(hdc, hgdiobj);
      C1.Util.Win.NativeMethods.ReleaseDC(IntPtr.Zero, dC);
      C1.Util.Win.NativeMethods.DeleteObject(hbitmap);
      C1.Util.Win.NativeMethods.DeleteDC(hdc);
      bitmap.Dispose();
      graphics.Dispose();
    }

    protected override void WndProc(ref Message m)
    {
      // These two messages return without calling base, so default handling never receives them.
      switch (m.Msg)
      {
      case 0x14:
        return;

      case 0x21:
        m.Result = (IntPtr)4;
        return;
      }
      base.WndProc(ref m);
    }
  }
}
