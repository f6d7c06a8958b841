/*
 * Draws RTF text through a hidden RichTextBox by sending it EM_FORMATRANGE. The box is created on
 * first use, and Rtf and BackgroundColor are loaded into it. MeasureHeight then asks the control
 * for the height of the text at a given width without drawing. RenderToGraphics draws straight
 * onto a Graphics. DrawMetafile draws into an EMF+ metafile and then paints that image. All three
 * share one FormatRange struct and express its rectangles in twips, which is pixels times 1440
 * divided by the DPI.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Renders rich text through a RichTextBox, which formats the text
	/// with the EM_FORMATRANGE message.
	/// </summary>
    internal class RichTextRenderer : IDisposable
    {
        #region private
        /// <summary>
        /// Reset to null by Dispose, so a later property access through rtbBufferBox creates a
        /// fresh box instead of touching a disposed one.
        /// </summary>
        private RichTextBox rtb = null;
        #endregion

        #region RichTextBox dll import
        /// <summary>
        /// Passing FormatRange by ref lets the control write the measured bottom back into
        /// DrawRect, which MeasureHeight reads afterwards.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref FormatRange lp);
        /// <summary>
        /// This overload lets ClearFormatCache pass a null lParam.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lp);
        /// <summary>
        /// EM_FORMATRANGE, WM_USER (1024) plus 57.
        /// </summary>
        internal const int FormatRangeMessage = 1081;
        #endregion

        #region Constructor
        public RichTextRenderer()
        {
            // Min 0 with Max -1 selects all of the text, and nothing else changes CharRange, so
            // every call formats from the first character.
            _cr.CharRange.Min = 0;
            _cr.CharRange.Max = -1; 
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            if (rtb != null)
            {
                rtb.Dispose();
                rtb = null;
            }
        }
        #endregion

        #region Private
        private RichTextBox rtbBufferBox
        {
            get 
            {
                if (rtb == null)
                    rtb = new RichTextBox();
                return rtb;
            }
        }
        #endregion

        #region Public
        public Color BackgroundColor
        {
            get
            {
                return rtbBufferBox.BackColor;
            }
            set
            {
                // Color.Transparent is ignored and the current color stays; any other color with
                // partial alpha is made opaque, so ARGB(128, 255, 0, 0) becomes (255, 255, 0, 0).
                if (value != Color.Transparent)
                {
					if (value.A != (byte)255)
					{
						rtbBufferBox.BackColor = Color.FromArgb(255, value);
					}
					else
					{
						if (rtbBufferBox.BackColor != value)
							rtbBufferBox.BackColor = value;
					}
                }
            }
        }
        public string Rtf
        {
            get 
            { 
                return rtbBufferBox.Rtf; 
            }
            set 
            {
                // Assigning only on change avoids re-parsing identical RTF on every paint.
                if (rtbBufferBox.Rtf != value)
                    rtbBufferBox.Rtf = value; 
            }
        }
        /// <summary>
        /// Width and height are converted with the buffer box's own graphics, not with e. For
        /// example, wRect 200 at 96 DPI gives Right = 1440 * 200 / 96 = 3000 twips.
        /// </summary>
        public int MeasureHeight(Graphics e, int wRect)
		{
			Graphics g = null;
            int result = 0;
			try 
			{
				g = rtbBufferBox.CreateGraphics();
				_cr.DrawRect.Left = 0;
				
				// react to (class) user defined
				// max box width:
				// This value will also force the __necessary__ line wrap
				_cr.DrawRect.Right = (int)(1440 * wRect / g.DpiX);
				
				_cr.DrawRect.Top = 0;
                // 14400 twips is ten inches, the tallest page the measurement allows; text beyond
                // it is not counted.
                _cr.DrawRect.Bottom = 14400;

				_cr.PageRect = _cr.DrawRect;
                IntPtr hdc = g.GetHdc();
				_cr.Hdc = hdc;
				_cr.HdcTarget = hdc;

				// wParam 0 formats without drawing, and the control overwrites DrawRect.Bottom
				// with where the text ended.
				SendMessage(rtbBufferBox.Handle, FormatRangeMessage, 0 /* no output */, ref _cr);
                // The bottom is converted back to pixels after release, so 720 twips at DpiY 96
                // gives 720 * 96 / 1440 = 48.
                g.ReleaseHdc(hdc);
                // return height
				result = (int)(_cr.DrawRect.Bottom * g.DpiY / 1440.0f);
			} 
			finally
			{
				if (g != null)
					g.Dispose();
            }
            return result;
        }
        /// <summary>
        /// Uses e's DPI, so left 10 and width 100 at 96 DPI give DrawRect.Left 150 and Right 1650
        /// twips; only text that fits the rectangle is drawn.
        /// </summary>
        public void RenderToGraphics(Graphics e, int left, int top, int width, int height)
        {
			_cr.DrawRect.Left = (int)(1440 * left / e.DpiX);
			_cr.DrawRect.Right = (int)(1440 * (left + width) / e.DpiX);
			_cr.DrawRect.Top = (int)(1440 * top / e.DpiY);
			_cr.DrawRect.Bottom = (int)(1440 * (top + height) / e.DpiY);
			_cr.PageRect = _cr.DrawRect;
            // While the HDC is held, GDI+ drawing on e fails, so it is released right after the
            // message.
            IntPtr hdc = e.GetHdc();
			_cr.Hdc = hdc;
			_cr.HdcTarget = hdc;
			SendMessage(rtbBufferBox.Handle, FormatRangeMessage, 1, ref _cr);
            e.ReleaseHdc(hdc);
        }
        /// <summary>
        /// Sizes of zero or less return before any handle is taken. Any exception inside is
        /// swallowed, and nothing is drawn then.
        /// </summary>
        public void DrawMetafile(Graphics g, int left, int top, int width, int height)
        {
            Metafile mf = null;
            Graphics tgo = null;
            Graphics gcr = null;
            IntPtr ghdc = IntPtr.Zero;
            if (width <= 0 || height <= 0)
                return;
            try
            {
                try
                {
                    gcr = rtbBufferBox.CreateGraphics();
                    // The screen DC only serves as the reference device for the metafile and is
                    // released as soon as the metafile exists.
                    ghdc = gcr.GetHdc();
                    mf = new Metafile(
                        ghdc,
                        new Rectangle(0, 0, width, height), 
                        MetafileFrameUnit.Pixel,
                        EmfType.EmfPlusOnly);
                    if (gcr != null)
                    {
                        if (ghdc != IntPtr.Zero)
                        {
                            gcr.ReleaseHdc(ghdc);
                            ghdc = IntPtr.Zero;
                        }
                        gcr.Dispose();
                        gcr = null;
                    }
                    tgo = Graphics.FromImage(mf);
                    // The page starts at 0,0 in the metafile's own coordinates; left and top are
                    // applied only by DrawImage.
                    _cr.DrawRect.Left = (int)(0 / tgo.DpiX);
                    _cr.DrawRect.Right = (int)(1440 * width / tgo.DpiX);
                    _cr.DrawRect.Top = (int)(0 / g.DpiY);
                    _cr.DrawRect.Bottom = (int)(1440 * height / tgo.DpiY);
                    _cr.PageRect = _cr.DrawRect;
                    IntPtr hdc = tgo.GetHdc();
                    _cr.Hdc = hdc;
                    _cr.HdcTarget = hdc;
                    SendMessage(rtbBufferBox.Handle, FormatRangeMessage, 1, ref _cr);
                    tgo.ReleaseHdc(hdc);
                    if (tgo != null)
                    {
                        tgo.Dispose();
                        tgo = null;
                    }
                    // DrawImage scales the recorded metafile into the target rectangle on g.
                    g.DrawImage(mf, left, top, width, height);
                }
                catch
                {
                }
            }
            finally
            {
                // Releases whatever the inner block left open when an exception skipped its own
                // cleanup.
                if (gcr != null)
                {
                    if (ghdc != IntPtr.Zero)
                    {
                        gcr.ReleaseHdc(ghdc);
                        ghdc = IntPtr.Zero;
                    }
                    gcr.Dispose();
                }
                if (tgo != null)
                    tgo.Dispose();
                if (mf != null)
                    mf.Dispose();
            }
        }
		/// <summary>
		/// A null lParam makes the control free the formatting data it cached during earlier
		/// EM_FORMATRANGE calls.
		/// </summary>
		public void ClearFormatCache()
		{
            SendMessage(rtbBufferBox.Handle, FormatRangeMessage, 0, IntPtr.Zero);
		}
		#endregion

        #region private
        /// <summary>
        /// Mirrors the Win32 FORMATRANGE layout (hdc, hdcTarget, rc, rcPage, chrg), so field order
        /// must not change.
        /// </summary>
        private struct FormatRange 
        {
            public IntPtr Hdc;
            public IntPtr HdcTarget;
            public PageBounds DrawRect;
            public PageBounds PageRect;
            public CharRangeBounds CharRange;
        }

        private struct PageBounds 
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private struct CharRangeBounds 
        {
            public int Min;
            public int Max;
        }
        /// <summary>
        /// Every method overwrites its rectangles and handles, so calls on one renderer must not
        /// overlap.
        /// </summary>
        private FormatRange _cr;
        #endregion ///FORMATRANGE DLL struct and constants
    }
}
