using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// For internal use!
	/// </summary>
	internal class ControlImageExporter
    {
        #region ** fields

        private Control   control;
        private ImageAttributes attributes;
        private Image img;

        /// <summary>
        /// EmfPlusDual records both GDI+ and plain EMF records, so readers that lack GDI+ support
        /// can still play the file back.
        /// </summary>
        private EmfType emfType = EmfType.EmfPlusDual;
        private Size size = Size.Empty;
        #endregion
		#region ** constructor

		/// <summary>
		/// Creates a new instance of the <see cref="ControlImageExporter"/> class.
		/// </summary>
		/// <param name="c">Control to save.</param>
		public ControlImageExporter(Control c)
		{
            this.control = c;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="ControlImageExporter"/> class.
		/// </summary>
		/// <param name="c">Control to save.</param>
		/// <param name="size">Image size.</param>
		public ControlImageExporter(Control c, Size size)
		{
			this.control = c;
			this.size = size;
        }

		/// <summary>
		/// Creates a new instance of the <see cref="ControlImageExporter"/> class.
		/// </summary>
		/// <param name="c">Control to save.</param>
		/// <param name="size">Image size.</param>
		/// <param name="emfType">Type of metafile.</param>
		public ControlImageExporter(Control c, Size size, EmfType emfType)
		{
			this.control = c;
			this.size    = size;
			this.emfType = emfType;
		}
		#endregion
        #region *** properties

        /// <summary>
        /// Gets or sets an image size.
        /// </summary>
        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Gets or sets type of Metafile used for image saving.
        /// </summary>
        public EmfType EmfType
        {
            get { return emfType;  }
            set { emfType = value; }
        }

        /// <summary>
        /// Gets or sets the container that contains information about how bitmap and <see cref="Metafile"/> colors are manipulated during rendering.
        /// </summary>
        public System.Drawing.Imaging.ImageAttributes ImageAttributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        #endregion
        #region *** private method
        
        /// <summary>
        /// Returns null, not throwing, when no graphics, device context or metafile can be
        /// obtained; callers must check for null. The control's HDC supplies the reference
        /// resolution for the metafile.
        /// </summary>
        private Metafile CreateMetafile(Stream stream, Rectangle frame)
        {
            Metafile metafile = null;
            Graphics controlGraphics = null;
            IntPtr deviceContext = new IntPtr(0);

            // Get the device context for this control.
            try
            {
                controlGraphics = control.CreateGraphics();
            }
            catch
            {
                return metafile;
            }

            try
            {
                deviceContext = controlGraphics.GetHdc();
            }
            catch
            {
                try
                {
                    if (controlGraphics != null)
                        controlGraphics.Dispose();
                }
                catch
                {
                }

                return metafile;
            }

            // A metafile tied to a stream writes its records there; without a stream it stays in
            // memory.
            try
            {
                // Create a metafile that is the size of the control.
                if (stream != null)
                {
                    metafile = new Metafile(stream, deviceContext, frame,
                        MetafileFrameUnit.Pixel, emfType);
                }
                else
                {
                    metafile = new Metafile(deviceContext, frame, 
                        MetafileFrameUnit.Pixel, emfType);
                }
            }
            catch
            {
            }
            finally
            {
                // The HDC must be released before the Graphics is disposed, and both steps run
                // even when metafile creation failed.
                try
                {
                    // Release the device context for the control.
                    controlGraphics.ReleaseHdc(deviceContext);
                }
                catch
                {

                }

                try
                {
                   controlGraphics.Dispose();
                }
                catch
                {

                }
            }
            return metafile;
        }
        #endregion

        #region *** public methods

        /// <summary>
		/// Draw an image.
		/// </summary>
		/// <param name="dr">Delegate which performs drawing operations.</param>
		/// <returns>Drawn image.</returns>
		public Image RenderImage(DrawCallback dr)
		{
			// A zero width or height yields no image; callers receive null rather than an
			// exception.
			if (size.Width == 0 || size.Height == 0) return null;

			Rectangle frame = new Rectangle(Point.Empty, size);
			Metafile mf = CreateMetafile(null, frame);
            
			if (mf != null)
			{
				Graphics g = null;

				try
				{
					// Get a Graphics object from the Metafile object.
					g = Graphics.FromImage(mf);

					// Exceptions from the drawing callback are swallowed, so a partly drawn
					// metafile may still be returned.
					dr(g, frame);
				}
				catch {}
				finally
				{
					try{if (g != null) g.Dispose();}catch{}
				}
			}

			// Colour attributes can only be applied while drawing one image onto another, so a
			// second metafile receives a copy of the first drawn through the attributes.
			if (mf != null && attributes != null)
			{
				// if the attribute is exist create new metafile with attributes
				Metafile mfTmp = CreateMetafile(null, frame);

				if (mfTmp != null)
				{
					Graphics gTmp = null;

					try
					{
						// Draw the image with the attributes.
						gTmp = Graphics.FromImage(mfTmp);

						gTmp.DrawImage(mf, frame, frame.X, frame.Y, frame.Width, frame.Height, GraphicsUnit.Pixel, attributes );
					}
					catch {}
					finally
					{
						if (gTmp!=null) gTmp.Dispose();

						// The first metafile is replaced even if the attributed redraw threw, so
						// the result may then be incomplete.
						mf.Dispose();
						mf = mfTmp;
					}
				}

			}
			return mf;
		}

		/// <summary>
		/// Draw an image.
		/// </summary>
		/// <param name="dr">Delegate which performs drawing operations.</param>
		/// <param name="imgFormat">An <see cref="ImageFormat"/> that represents the file format of the image.</param>
		/// <returns>Image object.</returns>
		public Image RenderImage(DrawCallback dr, ImageFormat imgFormat)
		{
			if (size.Width == 0 || size.Height == 0) return null;

			Rectangle frame = new Rectangle(Point.Empty, size);
			Image img = null;

			// Only EMF and WMF go through a metafile; every other format is drawn into a Bitmap of
			// the requested size.
			if (imgFormat.Equals(ImageFormat.Emf) || imgFormat.Equals(ImageFormat.Wmf))
				img = CreateMetafile(null, frame);
			else
				img = new Bitmap(size.Width, size.Height);

			if (img!=null)
			{
				Graphics g = null;

				try
				{
                    // Get a Graphics object from the image
                    g = Graphics.FromImage(img);
                    dr(g, frame);
				}
                catch{}
                finally
				{
					try{if (g != null) g.Dispose();}catch{}
				}
			}

			if (img != null && attributes != null)
			{
				Image tmpImg = null;

				// if the attribute is exist create new image with attributes
				if (img is Metafile)
					tmpImg = CreateMetafile(null, frame);
				else
					tmpImg = new Bitmap(size.Width, size.Height);

				if (tmpImg!= null)
				{
					Graphics tmpG = null;

					try
					{
						// Draw the image.
						tmpG = Graphics.FromImage(tmpImg);

						tmpG.DrawImage(img, frame, frame.X, frame.Y, frame.Width, frame.Height, GraphicsUnit.Pixel, this.attributes );
                    }
					catch{}
					finally
					{
						if (tmpG != null) tmpG.Dispose();

						img.Dispose();
						img = tmpImg;
					}
				}

			}
			return img;
		}

		/// <summary>
		/// Replays the pre-rendered, already attributed image into the target and then releases it;
		/// this runs at most once per render because the field is cleared.
		/// </summary>
		private void StretchImage(Graphics g, Rectangle frame)
		{
			if (this.img!=null) 
			{
			    try
				{
				 g.DrawImageUnscaled(this.img, 0, 0);
				}
				finally
				{
					img.Dispose(); img = null;
				}
			}
		}

		/// <summary>
		/// Writes an image to a file by the given format, draw an image.
		/// </summary>
		/// <param name="stream">Stream where save image.</param>
		/// <param name="imgFormat">An <see cref="ImageFormat"/> that represents the file format of the image.</param>
		/// <param name="dr">Delegate which performs drawing operations.</param>
		public void SaveToStream(Stream stream, ImageFormat imgFormat, DrawCallback dr)
		{
			if (size.Width == 0 || size.Height == 0) return;

			Rectangle frame = new Rectangle(Point.Empty, size);
            
			if (imgFormat.Equals(ImageFormat.Emf) || imgFormat.Equals(ImageFormat.Wmf))
			{
				// The stream-bound metafile cannot take attributes directly, so the attributed
				// image is rendered first and the callback is swapped to copy it in.
				if (attributes != null)
				{
					// make image and setup attributes
					img=RenderImage(dr);
				
					if (img != null)
					{
						// since the attributes we hold inside
					    dr = new DrawCallback(this.StretchImage);
					}
				}

				Metafile mf = CreateMetafile(stream, frame);

				if (mf != null)
				{
					Graphics g = null;

					try
					{
						// Get a Graphics object from the Metafile object.
						g = Graphics.FromImage(mf);

						dr(g, frame);

						// The metafile must be disposed before the stream is flushed; its records
						// are only completed into the stream on dispose.
						mf.Dispose();
						g.Dispose();
						g = null;

						stream.Flush();
					}
					catch(Exception ex)
					{
						try{if (mf != null) mf.Dispose();}catch{}
						try{if (g!=null) g.Dispose();}catch{}

						// Rethrowing with "throw ex" resets the stack trace to this line.
						throw ex;
					}
				}
                            }
			else
			{
				// retrieving image withn atributes if any (a bitmap for these formats: a metafile saved as PNG fails on GDI+ without EMF support)
				Image tmpImg = RenderImage(dr, imgFormat);
				if (tmpImg!=null)
				{
				    try{ tmpImg.Save(stream, imgFormat);}
				    finally{ tmpImg.Dispose(); }
				}
			}
        }

		/// <summary>
		/// Writes an image to a file by the given format, draw an image.
		/// </summary>
		/// <param name="file">Path where save image.</param>
		/// <param name="imgFormat">An <see cref="ImageFormat"/> that represents the file format of the image.</param>
		/// <param name="dr">Delegate which performs drawing operations.</param>
		public void SaveToFile(string file, ImageFormat imgFormat, DrawCallback dr)
		{
			FileStream fs = null;
            
			try
			{
				// Open a file to save.
				fs = File.Create(file);

				// Save an Image and all objects added to graphics to a file.
				SaveToStream(fs, imgFormat, dr);
			}
			finally
			{
				if (fs != null) fs.Close();
			}
		}

		/// <summary>
		/// Writes an image to a byte array by the given format, draw an image.
		/// </summary>
		/// <param name="buffer">Receives the bytes of the image.</param>
		/// <param name="format">An <see cref="ImageFormat"/> that represents the file format of the image.</param>
		/// <param name="dr">Delegate which performs drawing operations.</param>
		public void SaveToBytes(ref byte[] buffer, ImageFormat format, DrawCallback dr)
		{
			// The buffer is null whenever nothing is produced, including on a zero size or when an
			// exception escapes.
			buffer = null;

			if (size.Width == 0 || size.Height == 0) return;

			MemoryStream stream = null;

			try
			{
				stream = new MemoryStream();

				SaveToStream(stream, format, dr);
				// SaveToStream leaves the position at the end; rewinding is required before the
				// read.
				stream.Seek(0, SeekOrigin.Begin);
            
				// The int cast limits the result to images under 2 GB.
				int nLength = (int) stream.Length;
				byte [] toRead = new byte[nLength];
            
				stream.Read (toRead, 0, nLength);
				stream.Close(); 
				stream = null;

				buffer = toRead;
			}
			finally
			{
				if (stream != null) stream.Close();
			}
		}
       
        #endregion

		#region *** delegate
		/// <summary>
		/// Used to draw an image.
		/// </summary>
		/// <param name="graphics">Graphics.</param>
		/// <param name="area">Rectangle area.</param>
		public delegate void DrawCallback(Graphics graphics, Rectangle area);
		#endregion
    }
}
