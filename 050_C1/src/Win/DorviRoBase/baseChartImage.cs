using C1.Util;
using C1.Util.Licensing;
using C1.Util.Styles;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;


namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Renders a DrawFunction delegate into a metafile or bitmap of m_size, optionally redrawing it
    /// through ImageAttributes. The result can go to a stream, a file or a byte array. Metafiles
    /// borrow a reference device context from the parent control.
    /// </summary>
    internal class baseChartImage
    {
        #region DrawFunction

        /// <summary>
        /// Function that draw delegate image.
        /// </summary>
        public delegate void DrawFunction(Graphics e, Rectangle r);

        #endregion
        #region Constructors

        public baseChartImage(Control ctl)
        {
            m_parentControl = ctl;
        }
        public baseChartImage(Control ctl, Size sz)
        {
            this.m_parentControl = ctl;
            this.m_size = sz;
        }
        public baseChartImage(Control ctl, Size sz, EmfType emfType)
        {
            this.m_parentControl = ctl;
            this.m_size = sz;
            this.m_emfType = emfType;
        }

        #endregion
        #region Public properties

        public Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public EmfType EmfType
        {
            get { return m_emfType; }
            set { m_emfType = value; }
        }

        public ImageAttributes ImageAttributes
        {
            get { return m_imageAttributes; }
            set { m_imageAttributes = value; }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// _makeMetafile creates an instance of System.Drawing.Imaging.Metafile image using internal variables for type
        /// and parent control. If stream is provide uses it or uses instead an "in memory" Metafile image.
        /// </summary>
        /// <param name="stream">Using stream or <c>null</c> if in memory Metafile is required.</param>
        /// <param name="r">Rectangle data for starting location and drawing dimensions.</param>
        /// <returns>Requested Metafile image.</returns>
        private Metafile _makeMetafile(Stream stream, Rectangle r)
        {
            // Metafile 
            Metafile result = null;
            // grphics for referenced control (not created by code)
            // parent control whitout handle ?
            Graphics graphics = null;
            // grphics for referenced control (not created by code)
            IntPtr hdc = new IntPtr(0);
            // Every failure to get the reference context returns null instead of throwing, so
            // callers must handle null.
            try
            {
                graphics = m_parentControl.CreateGraphics();
            }
            catch
            {
                // FAILED ! can't create the graphics for reference.
                return null;
            }
            try
            {
                hdc = graphics.GetHdc();
            }
            catch
            {
                // The graphics is disposed when its HDC cannot be obtained.
                try
                {
                    if (graphics != null) graphics.Dispose();
                }
                catch { }
                return null;
            }
            try
            {
                // Create the metafile and release it graphics after that.
                if (stream != null)
                {
                    // A stream-backed metafile writes its records into the stream. Without a
                    // stream it stays in memory.
                    result = new Metafile(stream, hdc, r, MetafileFrameUnit.Pixel, this.m_emfType);
                }
                else
                {
                    result = new Metafile(hdc, r, MetafileFrameUnit.Pixel, this.m_emfType);
                }
            }
            catch  //ok
            {
            }
            finally
            {
                try
                {
                    // The HDC must be released before the graphics is disposed, because a graphics
                    // with an outstanding GetHdc cannot be used.
                    graphics.ReleaseHdc(hdc);
                }
                catch { }
                try
                {
                    graphics.Dispose();
                }
                catch { }
            }

            return result;
        }

        #endregion
        #region Public methods

        /// <summary>
        /// CreateImage creates an instance of a System.Drawing.Image using the associated control to obtain a
        /// valid handle device context and delegating the drawing to the function provided (DrawFunc) with specific size 
        /// represented by m_size and m_imageAttributes if any.
        /// </summary>
        /// <param name="DrawFunc">Function used by the image to draw itself.</param>
        /// <returns>Created instance of the image if success or <c>null</c> (Nothing in Visual Basic) if fails.</returns>
        public System.Drawing.Image CreateImage(DrawFunction DrawFunc)
        {
            // Sanity checks
            if (this.m_size.Width == 0 || this.m_size.Height == 0) return null;
            //
            Rectangle r = new Rectangle(Point.Empty, m_size);
            ///////////////////////////////////////////////
            // 1. Create base chart image from metafile.
            //
            Metafile m = _makeMetafile(null, r);
            // Exceptions from DrawFunc are swallowed, so a failed draw returns a partly drawn
            // metafile rather than null. A zero width or height has already returned null.
            if (m != null)
            {
                Graphics g = null;
                try
                {
                    g = System.Drawing.Graphics.FromImage(m);
                    DrawFunc(g, r);
                }
                catch { }
                finally
                {
                    try
                    {
                        if (g != null) g.Dispose();
                    }
                    catch { }
                }
            }
            //
            /////////////////////////////////////////////////
            // 2. If the image attributes is provide then
            // create a copy of the result using that. 
            // Image attributes provides us with transparency and
            // gamma correction facilities.
            // If no attribute image is provided OR creation fails (null)
            // results are the original within m.
            if ((m != null) && (m_imageAttributes != null))
            {
                // Attributes are applied by drawing the first metafile into a fresh one. If the
                // fresh one cannot be made, the original is returned unchanged.
                Metafile temp = _makeMetafile(null, r);
                if (temp != null)
                {
                    Graphics g = null;
                    try
                    {
                        // Create a temporal graphics from the initial
                        // metafile to afect it through the attributes to the second.
                        g = System.Drawing.Graphics.FromImage(temp);
                        g.DrawImage(m, r, r.X, r.Y, r.Width, r.Height, GraphicsUnit.Pixel, m_imageAttributes);
                    }
                    catch { }
                    finally
                    {
                        // Release and destroy the temporal graphics destroy.
                        if (g != null) g.Dispose();
                        // Before leaving destroy the inital metafile provide the
                        // new to the caller.
                        m.Dispose();
                        // The swap happens in finally, so it also occurs when the redraw throws.
                        m = temp;
                    }
                }
            }
            //
            ///////////////////////////////////////////////
            return m;
        }

        /// <summary>
        /// CreateImage creates an instance of a System.Drawing.Image using the associated control to obtain a
        /// valid handle device context (very important for the creation of Metafile images) and delegating
        /// the drawing to the function provided (DrawFunc) with specific size and image format.
        /// If the size of the image is (0,0) no image is created at all.
        /// </summary>
        /// <param name="DrawFunc">Function used by the image to draw itself.</param>
        /// <param name="imgfmt">Image format used on new created image.</param>
        /// <returns>Created instance of the image if success or <c>null</c> (<c>Nothing</c> in Visual Basic) if fails.</returns>
        public System.Drawing.Image CreateImage(DrawFunction DrawFunc, ImageFormat imgfmt)
        {
            // Sanity check
            if (this.m_size.Width == 0 || this.m_size.Height == 0) return null;
            //
            Rectangle r = new Rectangle(Point.Empty, m_size);
            ///////////////////////////////////////////////
            // 1. Create base chart image (bitmap, metafile)
            Image img = null;
            // Emf or Wmf produce a metafile of type m_emfType. Any other format produces a 32bpp
            // ARGB bitmap.
            if (imgfmt.Equals(ImageFormat.Emf) || imgfmt.Equals(ImageFormat.Wmf))
            {
                img = _makeMetafile(null, r);
            }
            else //
            {
                img = new Bitmap(m_size.Width, m_size.Height);
            }
            if (img != null)
            {
                Graphics g = null;
                try
                {
                    g = System.Drawing.Graphics.FromImage(img);
                    DrawFunc(g, r);
                }
                catch { }
                finally
                {
                    try
                    {
                        if (g != null) g.Dispose();
                    }
                    catch { }
                }
            }
            //
            /////////////////////////////////////////////////

            /////////////////////////////////////////////////
            // 2. If the image attributes is provide then
            // create a copy of the result using that. 
            // Image attributes provides us with transparency and
            // gamma correction facilities.
            // If no attribute image is provided OR creation fails (null)
            // results are the original within m.
            if ((img != null) && (m_imageAttributes != null))
            {
                Image temp = null;
                // The copy is the same kind of image as the source.
                if (img is Metafile)
                {
                    temp = _makeMetafile(null, r);
                }
                else
                {
                    temp = new Bitmap(m_size.Width, m_size.Height);
                }
                if (temp != null)
                {
                    Graphics g = null;
                    try
                    {
                        // Create a temporal graphics from the initial
                        // metafile to afect it through the attributes to the second.
                        g = System.Drawing.Graphics.FromImage(temp);
                        g.DrawImage(img, r, r.X, r.Y, r.Width, r.Height, GraphicsUnit.Pixel, m_imageAttributes);
                    }
                    catch { }
                    finally
                    {
                        // Release and destroy the temporal graphics destroy.
                        if (g != null) g.Dispose();
                        // Before leaving destroy the inital metafile provide the
                        // new to the caller.
                        img.Dispose();
                        img = temp;
                    }
                }
            }
            //
            ///////////////////////////////////////////////
            return img;
        }

        /// <summary>
        /// My very own quicky internal draw function delegate to draw metafile image when the image
        /// attributes is provide.
        /// </summary>
        /// <param name="g">Target graphics.</param>
        /// <param name="r">Drawing rectangle.</param>
        void _internalMetafileImageDrawFunc(Graphics g, Rectangle r)
        {
            // One-shot: the stored image is drawn once, then disposed and cleared, so a second
            // call draws nothing.
            if (_tmpMetafileImage != null)
            {
                try
                {
                    g.DrawImageUnscaled(_tmpMetafileImage, 0, 0);
                }
                finally
                {
                    _tmpMetafileImage.Dispose();
                    _tmpMetafileImage = null;
                }
            }
        }

        /// <summary>
        /// SaveImageToStream creates an instance of a System.Drawing.Image using the associated control to obtain a
        /// valid handle device context (very important for the creation of Metafile images) and delegating
        /// the drawing to the function provided (DrawFunc) with specific size and image format, in the end outputting
        /// the results and saving it as a file into the given stream.
        /// If the size of the image is (0,0) no image is created at all.
        /// </summary>
        /// <param name="stream">Stream intended to receive the image in specified image format.</param>
        /// <param name="imgfmt">Image format used on new created image.</param>
        /// <param name="DrawFunc">Function used by the image to draw itself.</param>
        public void SaveImageToStream(Stream stream, ImageFormat imgfmt, DrawFunction DrawFunc)
        {
            // Sanity checks
            if (this.m_size.Width == 0 || this.m_size.Height == 0) return;
            //
            if (imgfmt.Equals(ImageFormat.Emf) || imgfmt.Equals(ImageFormat.Wmf))
            {
                // With attributes, the drawing is first made in memory with the attributes
                // applied, then replayed into the stream-backed metafile. If that first image
                // cannot be made, the original DrawFunc is used without attributes.
                if (m_imageAttributes != null)
                {
                    _tmpMetafileImage = CreateImage(DrawFunc);
                    if (_tmpMetafileImage != null)
                    {
                        // Set the new DrawFunction
                        DrawFunc = new DrawFunction(_internalMetafileImageDrawFunc);
                    }
                }
                ///////////////////////////////////////////////
                Rectangle r = new Rectangle(Point.Empty, m_size);
                // When this returns null, nothing is written and no error is raised.
                Metafile m = _makeMetafile(stream, r);
                if (m != null)
                {
                    Graphics g = null;
                    try
                    {
                        g = System.Drawing.Graphics.FromImage(m);
                        // Invoque the function draw with the graphics for the image
                        DrawFunc(g, r);
                        // Metafile drawing needs to be destroyed before graphics.
                        m.Dispose();
                        // What ever graphics destroyed.
                        g.Dispose();
                        // Cleared so the catch block does not dispose it a second time.
                        g = null;
                        // Flush the stream to not lost the last part of the stream data.
                        stream.Flush();
                    }
                    catch (Exception e)
                    {
                        // On failure both objects are released before the exception reaches the
                        // caller.
                        try
                        {
                            m.Dispose();
                        }
                        catch { }
                        try
                        {
                            if (g != null) g.Dispose();
                        }
                        catch { }
                        throw e;
                    }
                }
                ///////////////////////////////////////////////
            }
            else
            {
                //
                ///////////////////////////////////////////////
                Image img = CreateImage(DrawFunc);
                // When no image is produced, the stream is left untouched.
                if (img != null)
                {
                    try
                    {
                        // Save the file to the stream.
                        img.Save(stream, imgfmt);
                    }
                    finally
                    {
                        img.Dispose();
                    }
                }
                ///////////////////////////////////////////////
            }
        }

        /// <summary>
        /// Creates an instance of a System.Drawing.Image using the associated control to obtain a
        /// valid handle device context (very important for the creation of Metafile images) and delegating
        /// the drawing to the function provided (DrawFunc) with specific size and image format, in the end outputting
        /// the results and saving it as a file into the given rich path filename.
        /// If the size of the image is (0,0) no image is created at all.
        /// </summary>
        /// <param name="filename">Name of the file.</param>
        /// <param name="imgfmt">Image format used on new created image.</param>
        /// <param name="DrawFunc">Function used by the image to draw itself.</param>
        public void SaveImageToFile(string filename, ImageFormat imgfmt, DrawFunction DrawFunc)
        {
            FileStream fs = null;
            try
            {
                // File.Create truncates an existing file. The file is created even when the size
                // is zero, so it is left empty.
                fs = System.IO.File.Create(filename);
                SaveImageToStream(fs, imgfmt, DrawFunc);
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// Creates an instance of a System.Drawing.Image using the associated control to obtain a
        /// valid handle device context (very important for the creation of Metafile images) and delegating
        /// the drawing to the function provided (DrawFunc) with specific size and image format, in the end outputting
        /// the results as an array of bytes.
        /// If the size of the image is (0,0) no image is created at all.
        /// </summary>
        /// <param name="ByteArray">Array of bytes returned from the save.</param>
        /// <param name="imgfmt">Image format used on new created image.</param>
        /// <param name="DrawFunc">Function used by the image to draw itself.</param>
        public void SaveImageToByteArray(ref byte[] ByteArray, ImageFormat imgfmt, DrawFunction DrawFunc)
        {
            // Stays null for a zero size or when an exception occurs before the copy.
            ByteArray = null;
            // Sanity checks
            if (this.m_size.Width == 0 || this.m_size.Height == 0) return;
            //
            MemoryStream ms = null;
            try
            {
                ms = new MemoryStream();
                this.SaveImageToStream(ms, imgfmt, DrawFunc);
                // Prepare to read into the byte array of size the size of the stream ms.
                ms.Seek(0, SeekOrigin.Begin);
                // MemoryStream.Read returns every requested byte still in its buffer, so one call
                // fills the array.
                int size = (int)ms.Length;
                byte[] data = new byte[size];
                ms.Read(data, 0, size);
                // Get rid of this stream before leaving.
                ms.Close(); ms = null;
                ByteArray = data;
            }
            finally
            {
                if (ms != null) ms.Close();
            }
        }

        #endregion
        #region Private members

        // URL base 64 generation members.
        Control m_parentControl;
        /// <summary>
        /// Null means no second pass through attributes.
        /// </summary>
        ImageAttributes m_imageAttributes;
        Image _tmpMetafileImage = null;
        /// <summary>
        /// EmfPlusDual records both EMF+ and plain EMF records, so readers without EMF+ support
        /// still see the drawing.
        /// </summary>
        EmfType m_emfType = EmfType.EmfPlusDual;
        Size m_size = Size.Empty;

        #endregion
    }
}
