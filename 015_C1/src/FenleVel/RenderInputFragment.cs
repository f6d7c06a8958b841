/*
 * Turns an input-control fragment into printed output and reports its auto size. When input
 * controls are rendered, InternalDraw first embeds a binary field description as a GDI comment,
 * then creates the Windows Forms control, snapshots it into an image and draws that image into the
 * fragment's bounds. Controls that need a parent to paint are hosted briefly in an off-screen
 * form. Auto sizing asks the render object for a pixel size and converts it into the document's
 * unit.
 */
using System;
using System.Drawing;
using System.Text;
using C1.Util.Win;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents the processed, measured and formatted fragment of <see cref="RenderInputBase"/>.
	/// </summary>
	public class RenderInputFragment : RenderFragment
	{
		internal RenderInputFragment()
		{
		}

		internal RenderInputFragment(RenderObject ro)
			: base(ro)
		{
		}

		#region Acrobat Privates

		/// <summary>
		/// Writes a UTF-16 code-unit count, then two bytes per unit. For example, "AB" gives 2
		/// followed by 4 bytes. Null and empty strings both give a lone 0, so a reader cannot tell
		/// them apart.
		/// </summary>
		private void WriteString(System.IO.BinaryWriter bw, string s)
		{
			if (s == null || s.Length <= 0)
			{
				bw.Write(0);
			}
			else
			{
				bw.Write(s.Length);
				bw.Write(System.Text.Encoding.Unicode.GetBytes(s));
			}
		}

		/// <summary>
		/// Field order here is the binary layout, so any change must match whatever reads these
		/// bytes. The inner using disposes the writer, which flushes it, before ToArray copies the
		/// stream.
		/// </summary>
		private byte[] BuildAcrofieldInfo(System.Drawing.Rectangle bounds)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms))
				{
					bw.Write(2290614277u);

					// The bounds go out as left, top, right and bottom edges, not as width and
					// height.
					bw.Write(bounds.Left);
					bw.Write(bounds.Top);
					bw.Write(bounds.Right);
					bw.Write(bounds.Bottom);

					bw.Write((int)RenderObject.GetPdfFieldType(this));

					bw.Write((int)RenderObject.GetPdfFieldFlags(this));
					bw.Write((int)Document.FormsStyle);

					bw.Write(Utils.FromWpfColor(RenderObject.Style.BackColor).ToArgb());
					bw.Write(Utils.FromWpfColor(RenderObject.Style.TextColor).ToArgb());

					WriteString(bw, RenderObject.Style.FontName);
					bw.Write(RenderObject.Style.FontSize);

					// Each true style flag adds one FontStyle bit, so bold plus underline is
					// written as their combined integer.
					FontStyle fs = FontStyle.Regular;
					if (RenderObject.Style.FontBold)
					{
						fs |= FontStyle.Bold;
					}
					if (RenderObject.Style.FontItalic)
					{
						fs |= FontStyle.Italic;
					}
					if (RenderObject.Style.FontUnderline)
					{
						fs |= FontStyle.Underline;
					}
					if (RenderObject.Style.FontStrikeout)
					{
						fs |= FontStyle.Strikeout;
					}
					bw.Write((int)fs);

					bw.Write((int)RenderObject.GetTextAlignment(this));

					bw.Write(0);//Max Length;
					bw.Write(RenderObject.GetGroupIndexValue(this));

					WriteString(bw, RenderObject.GetFieldValue(this));
					WriteString(bw, RenderObject.ToolTip);
					WriteString(bw, RenderObject.GetItemsText(this));
					WriteString(bw, RenderObject.Name);

					WriteString(bw, (RenderObject.HasInputActions ? RenderObject.InputActions.ToSerializedString() : null));
				}

				return ms.ToArray();
			}
		}

		#endregion

		/// <summary>
		/// Both single-axis overloads ignore the fixed dimension and compute the full auto size,
		/// overwriting the ref value.
		/// </summary>
		protected internal override void GetContentAutoWidth(double height, ref double width)
		{
			GetContentAutoSize(ref width, ref height);
		}

		protected internal override void GetContentAutoHeight(double width, ref double height)
		{
			GetContentAutoSize(ref width, ref height);
		}

		protected internal override void GetContentAutoSize(ref double width, ref double height)
		{
			int w = 0;
			int h = 0;
			RenderObject.GetAutoSize(this, ref w, ref h);
			// The render object measures in screen pixels, so the screen DPI is the source
			// resolution for the conversion into the document unit.
			width = Utils.ConvertUnits(w, UnitTypeEnum.Pixel, Document.ResolvedUnit, GraphicsUtils.ScreenDpiX, Document.CreationDpi);
			height = Utils.ConvertUnits(h, UnitTypeEnum.Pixel, Document.ResolvedUnit, GraphicsUtils.ScreenDpiY, Document.CreationDpi);
		}

		protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
		{
			// Without input controls, the fragment still opens a hyperlink but is flagged as
			// having no content, which matches the early return in InternalDraw.
			DrawingFlagsEnum f = DrawingFlagsEnum.BeginHyperlink;
			if (!renderInputControls)
			{
				f |= DrawingFlagsEnum.ContentIsEmpty;
			}
			return f;
		}

		protected override void InternalDraw(System.Drawing.Graphics graphics, System.Drawing.Rectangle boundsRect, System.Drawing.Rectangle drawingBoundsRect, bool renderInputControls, bool renderChildren)
		{
			if (!renderInputControls)
            {
                return;
            }
            
            // Scales the drawing rectangle from the target device's DPI to screen DPI. For
            // example, a 200-unit width at DpiX 192 with a screen at 96 gives a 100-pixel control.
            Size ctrlSize = new Size(Utils.Round(drawingBoundsRect.Width * GraphicsUtils.ScreenDpiX / graphics.DpiX),
                       Utils.Round(drawingBoundsRect.Height * GraphicsUtils.ScreenDpiY / graphics.DpiY));
            
            // Render Acrobat Field Info
            byte[] acrofieldInfo = BuildAcrofieldInfo(drawingBoundsRect);

            // Render (Draw) Acrobat Field Info
            System.IntPtr hdc = graphics.GetHdc();
            // The HDC must be released before the Graphics object is used again, so the release
            // sits in finally and comes before the DrawImage calls below.
            try
            {
                Win32.GdiComment(hdc, (uint)acrofieldInfo.Length, acrofieldInfo);
            }
            finally
            {
                graphics.ReleaseHdc();
            }

            using (System.Windows.Forms.Control ctrl = RenderObject.CreateControl(this))
            {
                // Scalable controls take a scale factor of 1.0, so they keep the pixel size
                // computed above.
                if (ctrl is IScalableControl)
                {
                    // Scale input box to document DPI
                    ((IScalableControl)ctrl).SetBounds(0, 0, ctrlSize.Width, ctrlSize.Height, 1.0);
                }
                else
                {
                    ctrl.SetBounds(0, 0, ctrlSize.Width, ctrlSize.Height);
                }

                ctrl.Font = RenderObject.Style.Font;
                
                // Some controls will only paint when they have a parent window, so they are
                // parented to a hidden host form for the capture.
                if (RenderObject.IsControlNeededParentForWmPrint())
                {
                    using (FormForWmPrint fwmp = new FormForWmPrint(ctrlSize))
                    {
                        fwmp.Show();
                        ctrl.Parent = fwmp;

                        using (Image img = GraphicsUtils.GetWindowImage(ctrl, IntPtr.Zero, false, true, true))
                        {
                            GraphicsUtils.DrawImage(graphics, img, drawingBoundsRect, s_Align, null, RenderObject.Clip);
                        }

                        // Detaching before the form is disposed keeps the form's disposal from
                        // taking the control with it, leaving disposal to the outer using.
                        ctrl.Parent = null;
                    }
                }
                else
                {
                    using (Image img = GraphicsUtils.GetWindowImage(ctrl, IntPtr.Zero, false, true, true))
                    {
                        GraphicsUtils.DrawImage(graphics, img, drawingBoundsRect, s_Align, null, RenderObject.Clip);
                    }
                }
            }
        }

		/// <summary>
		/// Gets corresponding <see cref="RenderInputBase"/> object.
		/// </summary>
		public RenderInputBase RenderObject
		{
			get
			{
				return (RenderInputBase)base.RenderObject;
			}
		}

		#region Private

        /// <summary>
        /// One centering alignment shared by both capture paths.
        /// </summary>
        static ImageAlign s_Align = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);

        private class FormForWmPrint : System.Windows.Forms.Form
        {
            public FormForWmPrint(System.Drawing.Size clientSize)
            {
                // Manual start position lets the SetWindowPos call in Show decide where the window
                // goes, and the white background fills the captured image behind the control.
                this.Visible = false;
                this.ClientSize = clientSize;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.BackColor = System.Drawing.Color.White;
            }

            /// <summary>
            /// Places the window at twice the primary screen's width and height, outside that
            /// screen's visible area, and shows it without activating it.
            /// </summary>
            public void Show()
            {
                Win32.SetWindowPos(
                    Handle, IntPtr.Zero,
                    System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * 2,
                    System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height * 2,
                    Width, Height,
                    0x0050u); // SWP_NOACTIVATE | SWP_SHOWWINDOW

                // Calls the cached non-public SetState method with its fixed arguments on this
                // form.
                s_SetStateMethodInfo.Invoke(this, s_SetStateParameters);
            }

            /// <summary>
            /// The reflection lookup runs once per type, and every instance reuses the cached
            /// method and argument array.
            /// </summary>
            static FormForWmPrint()
            {
                s_SetStateParameters = new object[] { (int)2, (bool)true };
                s_SetStateMethodInfo = typeof(System.Windows.Forms.Control).GetMethod(
                    "SetState",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                    null,
                    new Type[] { typeof(int), typeof(bool) },
                    null);
            }

            private static System.Reflection.MethodInfo s_SetStateMethodInfo;
            private static object[] s_SetStateParameters;
        }

        #endregion
    }
}
