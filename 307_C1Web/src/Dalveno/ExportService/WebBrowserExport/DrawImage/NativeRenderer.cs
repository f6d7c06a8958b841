namespace C1.Web.Dalveno.ExportService.WebBrowserExport.DrawImage
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Windows.Forms;

    /// <summary>
    /// Class provides the functionality to export WebBrowser Control to image, by using native method.
    /// </summary>
    internal class NativeRenderer : IRenderer
    {
        /// <summary>Render WebBrowerControl, draw image.</summary>
        /// <param name="webBrowser">WebBrowser to render.</param>
        /// <param name="image">Result image.</param>
        public void Render(WebBrowser webBrowser, Bitmap image)
        {
            // The bitmap is painted through a GDI device context taken from this Graphics, so the
            // COM view object draws straight into the image.
            using (Graphics g = Graphics.FromImage(image))
            {
                IntPtr hdc = IntPtr.Zero;
                // Left and Top default to 0, so the content is fitted to the whole bitmap; for an
                // 800 x 600 image the bounds are (0, 0, 800, 600).
                var rect = new RECT { Right = image.Width, Bottom = image.Height };

                // Clear before taking the device context, because GDI+ drawing on this Graphics is
                // not allowed while the HDC is held. Areas the control does not paint stay white.
                g.Clear(Color.White);

                try
                {
                    // Draw the WebBrowser control
                    hdc = g.GetHdc();
                    // The ActiveX instance is queried for IViewObject, whose Draw paints the
                    // current document view into any device context.
                    var normalAxInstance = webBrowser.ActiveXInstance as IViewObject;

                    // DVASPECT_CONTENT with lindex -1 asks for the whole content. The null device,
                    // metafile bounds and continue callback mean a default target device, no
                    // metafile and no way to stop drawing part way.
                    normalAxInstance.Draw((uint)DVASPECT.DVASPECT_CONTENT, -1,
                        IntPtr.Zero,
                        IntPtr.Zero,
                        IntPtr.Zero,
                        hdc,
                        ref rect,
                        IntPtr.Zero,
                        IntPtr.Zero, 0);

                }
                finally
                {
                    // The HDC is released only if GetHdc succeeded, so a failure before that point
                    // does not try to release an invalid handle.
                    if (hdc != IntPtr.Zero)
                    {
                        // Release must happen before the Graphics is disposed, or the bitmap stays
                        // locked by the device context.
                        g.ReleaseHdc(hdc);
                    }
                }
            }
        }
        #region Win32

        #region Structs

        /// <summary>
        /// Class to store internal data, used internally.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct RECT
        {
            /// <summary>
            /// X-coordinate of upper-left corner of the rectangle.
            /// </summary>
            public int Left;

            /// <summary>
            /// Y-coordinate of upper-left corner of the rectangle.
            /// </summary>
            public int Top;

            /// <summary>
            /// X-coordinate of lower-right corner of the rectangle.
            /// </summary>
            public int Right;

            /// <summary>
            /// Y-coordinate of lower-right corner of the rectangle.
            /// </summary>
            public int Bottom;
        }

        /// <summary>
        /// Interface to Render using unmanaged code.
        /// </summary>
        [ComImport, Guid("0000010d-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IViewObject
        {
            #region Methods

            /// <summary>Draw the control, used by Native Render.</summary>
            /// <param name="dwAspect">How the object is to be represented.</param>
            /// <param name="lindex">If much information is needed to draw an image, the lindex. Typically -1.</param>
            /// <param name="pvAspect">Extra information about the object.</param>
            /// <param name="ptd">Used to access extra information about the device.</param>
            /// <param name="hdcTargetDev">Reference device.</param>
            /// <param name="hdcDraw">Where to render the image.</param>
            /// <param name="lprcBounds">Where the image will be rendered.</param>
            /// <param name="lprcWBounds">The alternate position of the render on metafiles.</param>
            /// <param name="pfnContinue">Callback.</param>
            /// <param name="dwContinue">Data to pass back to Continuation function.</param>
            void Draw(
                [MarshalAs(UnmanagedType.U4)]uint dwAspect,
                int lindex,
                IntPtr pvAspect,
                [In] IntPtr ptd,
                IntPtr hdcTargetDev,
                IntPtr hdcDraw,
                [MarshalAs(UnmanagedType.Struct)] ref RECT lprcBounds,
                [In] IntPtr lprcWBounds,
                IntPtr pfnContinue,
                [MarshalAs(UnmanagedType.U4)] uint dwContinue);

            #endregion
        }

        #endregion
        #endregion Win32
    }
}
