/*
 * Represents an RTF picture: an image plus size, crop and picture-property settings that become a
 * \pict group. Reading keeps nested groups as RtfDestination or NestedGroup children. BeforeWrite
 * must run before Write: it fills an unset width and height from the document's content bounds,
 * and Write uses these as the box the image is shrunk to fit. Write rebuilds the children on every
 * call, adding format, size, scale and crop controls and then the image bytes as hex text. It
 * writes them and then clears them again.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace C1.C1Rtf.Objects
{
	/// <summary>
	/// Represents an RTF picture element.
	/// </summary>
	internal class RtfPicture : RtfContainer
	{
		// private field
		private Image					image						= null;
		/// <summary>
		/// Picture-property group; Write adds it as a child only when it has entries.
		/// </summary>
		private RtfDestination			picProperty					= new RtfDestination("picprop");
		/// <summary>
		/// A width or height of 0 means unset. The getters then fall back to the image's pixel
		/// size, and BeforeWrite replaces it with the content bounds.
		/// </summary>
		private float					width						= 0.0f;
		private float					height						= 0.0f;
		private float					leftCrop					= 0.0f;
		private float					rightCrop					= 0.0f;
		private float					topCrop						= 0.0f;
		private float					bottomCrop					= 0.0f;

		// constructs
		public RtfPicture(Image img) 
			: base("pict", img)
		{
			this.image = img;
		}
		
		internal RtfPicture(RtfReader reader) 
		{
			Read(reader);
		}

		/// <summary>
		/// Calculate picture height and width of picture.
		/// </summary>
		/// <param name="img">A specified object.</param>
		/// <returns>Return the result of the calculation</returns>
		internal static SizeF GetImageSize(Image img)
		{
			float x = img.HorizontalResolution;
			float y = img.VerticalResolution;
			// A zero resolution falls back to 96 dpi. For example, 300 pixels at 96 dpi give 300 ×
			// 72 / 96 = 225 points.
			if (x == 0)
			{
				x = 96F;
			}
			if(y == 0)
			{
				y = 96F;
			}			
			float width = (float) Math.Round((double) (img.Width * 72.0F / x), 4);
			float height = (float) Math.Round((double) (img.Height * 72.0F / y), 4);

			return new SizeF(width, height);
		}

		private Metafile ConvertMetafile(Metafile emf)
		{
			// EMF metafiles are returned unchanged. Any other metafile type is redrawn unscaled
			// into a new EMF-only metafile, framed at the point size from GetImageSize, with a
			// screen device context as the reference.
			if (emf.GetMetafileHeader().Type == System.Drawing.Imaging.MetafileType.Emf)
			{
				return emf;
			}
			SizeF sizef1 = RtfPicture.GetImageSize(emf);
			RectangleF ef1 = new RectangleF(PointF.Empty, sizef1);
			using (Graphics graphics1 = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
			{
				IntPtr ptr1 = graphics1.GetHdc();
				Metafile metafile1 = new Metafile(ptr1, ef1, System.Drawing.Imaging.MetafileFrameUnit.Point, System.Drawing.Imaging.EmfType.EmfOnly);
				using (Graphics graphics2 = Graphics.FromImage((Image) metafile1))
				{
					graphics2.DrawImageUnscaled((Image) emf, 0, 0);
				}
				emf = metafile1;
				graphics1.ReleaseHdc(ptr1);
			}

			return emf;
		}

		/// <summary>
		/// Get image instance of picture instance.
		/// </summary>
		public Image Image 
		{
			get
			{
				return this.image;
			}
		}

		/// <summary>
		/// Get the picture properties.
		/// </summary>
		public RtfDestination PictureProperties
		{
			get { return picProperty; }
		}

		internal float CroppedWidth 
		{
			get
			{
				// With the width unset and a 200-pixel image, crops of 10 and 20 give 170.
				return ((width == 0.0f ? ((Image) Value).Width : this.width)) - leftCrop - rightCrop;
			}
		}

		internal float CroppedHeight
		{
			get 
			{
				return ((height == 0.0f ? ((Image) Value).Height : this.height)) - topCrop - bottomCrop;
			}
		}

		internal float Width
		{
			get 
			{
				return (width == 0.0f ? ((Image) Value).Width : this.width);
			}
			set 
			{
				width = value;
			}
		}

		internal float Height
		{
			get 
			{
				return (height == 0.0f ? ((Image) Value).Height : this.height);
			}
			set 
			{
				height = value; 
			}
		}

		internal float CropLeft
		{
			get 
			{
				return leftCrop;
			}
			set 
			{
				leftCrop = value;
			}
		}

		internal float CropTop
		{
			get
			{
				return topCrop;
			}
			set
			{
				topCrop = value;
			}
		}

		internal float CropRight
		{
			get 
			{
				return rightCrop;
			}
			set
			{
				rightCrop = value;
			}
		}

		internal float CropBottom
		{
			get 
			{
				return bottomCrop;
			}
			set
			{
				bottomCrop = value;
			}
		}

		public override bool IsEmpty 
		{
			// Any Value that is not an Image, null included, makes the picture count as empty.
			get { return !(this.Value is Image); }
		}

		protected internal override RtfContainer ReadGroupContent(RtfReader reader, string name)
		{
			// we always want read a whole object and avoid read outside of the group
			// if name is "*" create a new RtfDestination
			switch (name)
			{
				case "*":
					RtfDestination rtfDestination = new RtfDestination(reader);
					this.Add(rtfDestination);
					return rtfDestination;
			}

			// otherwise create an unknow group
			NestedGroup nestedGroup = new NestedGroup(reader);
			this.Add(nestedGroup);
			return nestedGroup;
		}

		public override void Read(RtfReader reader)
		{
			base.Read (reader);
		}

		public override void Write(RtfWriter writer)
		{
			// Clearing first drops the children left by a previous Write, so repeated writes do
			// not duplicate controls.
			Clear();

			Image img = (Image) this.Value;
			// picprop settings
			if(picProperty.Count > 0)
			{
				Add(picProperty);
			}

			// picture format
			ImageFormat format;

			// Every metafile is written as EMF, JPEG sources keep JPEG encoding, and all other
			// images are re-encoded as PNG.
			if (img is Metafile)
			{
				Add(new RtfControlWord("emfblip"));
				format = ImageFormat.Emf;
			}
			else if (img.RawFormat.Equals(ImageFormat.Jpeg))
			{
				Add(new RtfControlWord("jpegblip"));
				format = ImageFormat.Jpeg;
			}
			else
			{
				Add(new RtfControlWord("pngblip"));
				format = ImageFormat.Png;
			}

			// Picture Wrap & Content
			float imgWidth = img.Width;
			float imgHeight = img.Height;

			float newWidth = this.width;
			float newHeight = this.height;

			// recalc picture width and height
			if (imgWidth > newWidth && imgHeight > newHeight)
			{
				if (imgWidth / newWidth > imgHeight / newHeight)
				{
					imgHeight = (newWidth / imgWidth * imgHeight);
					imgWidth = newWidth;
				}
				else
				{
					imgWidth = (newHeight / imgHeight * imgWidth);
					imgHeight = newHeight;
				}
			}
			else if (imgWidth > newWidth)
			{
				imgHeight = (newWidth / imgWidth * imgHeight);
				imgWidth = newWidth;
			}
			else if (imgHeight > newHeight)
			{
				imgWidth = (newHeight / imgHeight * imgWidth);
				imgHeight = newHeight;
			}

			// picture width and height
			Add(new RtfNumericControl("picw", (double) (img.PhysicalDimension.Width)));
			Add(new RtfNumericControl("pich", (double) (img.PhysicalDimension.Height)));

			// picture goal width & height
			Add(new RtfNumericControl("picwgoal", (double) (imgWidth)));
			Add(new RtfNumericControl("pichgoal", (double) (imgHeight)));

			// For EMF the scale stays 100. For other formats it is the physical size over the
			// pixel size, so 150 over 200 pixels gives 75. Each scale control is written only when
			// that dimension is positive.
			int scale = 100;
			if (img.Width > 0)
			{
				if (format != ImageFormat.Emf)
				{
					scale = (int) (100d / img.Width * img.PhysicalDimension.Width);
				}
				Add(new RtfNumericControl("picscalex", scale));
			}

			if (img.Height > 0)
			{
				if (format != ImageFormat.Emf)
				{
					scale = (int) (100d / img.Height * img.PhysicalDimension.Height);
				}
				Add(new RtfNumericControl("picscaley", scale));
			}

			// pictures crop
			Add(new RtfNumericControl("piccropl", (double) this.leftCrop));
			Add(new RtfNumericControl("piccropr", (double) this.rightCrop));
			Add(new RtfNumericControl("piccropt", (double) this.topCrop));
			Add(new RtfNumericControl("piccropb", (double) this.bottomCrop));
			// Picture Data
			this.ActiveItem.HasSpace = true;			
			using (MemoryStream memoryStream = new MemoryStream())
			{
				if (format == ImageFormat.Emf)
				{
					using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
					{
						IntPtr ptrDC = graphics.GetHdc();
						RectangleF frame = new RectangleF(0, 0, imgWidth, imgHeight);
		
						// The image is redrawn into a new EMF that records straight into the
						// memory stream, framed in points at the fitted size.
						Metafile metafile = new Metafile(memoryStream, ptrDC, frame, MetafileFrameUnit.Point, EmfType.EmfOnly);
						using (Graphics newg = Graphics.FromImage(metafile))
						{
							newg.DrawImage(img, frame);
						}
		
						graphics.ReleaseHdc(ptrDC);
						memoryStream.Flush();
					}
				}
				else
				{
					img.Save(memoryStream, format);
				}

				int startIndex = 0;
				byte[] returnValue = memoryStream.ToArray();
				StringBuilder builder = new StringBuilder();
				// Each byte becomes two uppercase hex digits; for example, 10 becomes 0A.
				for (int length = startIndex; length < returnValue.Length; length++)
				{
					builder.Append(returnValue[length].ToString("X2"));
				}
				Add(new TextRun(builder.ToString()));
			}

			base.Write(writer);
			// Clearing again leaves no generated children behind after writing.
			Clear();
		}

		public override void BeforeWrite(global::C1.C1Rtf.RtfDocument document)
		{
			// Only unset sizes are filled, so an explicit Width or Height survives.
			if (width == 0.0f)
			{
				width = document.ContentBounds.Width;
			}
			if (height == 0.0f)
			{
				height = document.ContentBounds.Height;
			}

			base.BeforeWrite (document);
		}

		public override string ToString()
		{
			return base.ToString ();
		}
	}
}
