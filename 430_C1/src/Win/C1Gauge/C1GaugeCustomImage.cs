/*
 * Keeps an original image plus display settings (target size, rotation or flip, hue, saturation
 * and lightness shifts, opacity) and builds a processed copy only when the owner reads InnerImage.
 * The setters tell the owner node to redraw. The size and color setters also set _hasImage, which
 * makes the next InnerImage read rebuild the copy through Validate. The processed copy is disposed
 * by Discard only when _ownReady shows it was created here. A non-bitmap image with no rotation is
 * handed out as the stored image itself. ReadXml and WriteXml persist the settings and the image
 * under attribute names that match each other.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Encapsulates information about an image as well as proportionally scales images to be used, for example,
	/// on labels and indicators.
	/// </summary>
	public class C1GaugeCustomImage
	{
		//-----------------------------------------------
		#region ** fields

		private IGaugeNode _owner;
		/// <summary>
		/// Name of a shared image; changing it only asks the owner to redraw and does not rebuild
		/// the processed copy.
		/// </summary>
		private string _sharedImageName = string.Empty;
		/// <summary>
		/// NaN means use the image's own pixel size; other values are logical units that TryGetSize
		/// multiplies by a scale factor.
		/// </summary>
		private double _width = double.NaN;
		private double _height = double.NaN;
		private bool _keepAspectRatio = true;
		private bool _keepSize;
		private C1GaugeRotateFlipType _rotateFlipType;
		private double _hue, _saturation, _lightness;
		/// <summary>
		/// Original image as assigned; this class never disposes it.
		/// </summary>
		private Image _storedImage;
		/// <summary>
		/// Processed copy returned by InnerImage; it may be the same object as _storedImage when no
		/// processing was needed.
		/// </summary>
		private Image _readyImage;
		/// <summary>
		/// Acts as a "rebuild needed" flag: true makes the next InnerImage read call Validate, and
		/// Discard clears it after each rebuild.
		/// </summary>
		private bool _hasImage;
		/// <summary>
		/// True only when _readyImage was created here and so must be disposed before it is
		/// replaced.
		/// </summary>
		private bool _ownReady;

		/// <summary>
		/// Float forms of 1/3, 1/6, 1/360, 1/510 and 2/3, used by the HSL conversion in AdjustHsl.
		/// </summary>
		private const float onethird = 0.33333334f;
		private const float onesixth = 0.16666667f;
		private const float inv360 = 0.0027777778f;
		private const float inv510 = 0.0019607844f;
		private const float twothirds = 0.6666667f;
		private double _opacity = 1;

		#endregion

		//-----------------------------------------------
		#region ** to override

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeCustomImage"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeCustomImage()
		{
		}

		/// <summary>
		/// Only this constructor sets an owner; with the public constructor, change notifications
		/// are skipped.
		/// </summary>
		internal C1GaugeCustomImage(IGaugeNode owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Frees the processed copy and clears the rebuild flag, so InnerImage returns null until a
		/// new image or a size or color change marks it for rebuilding again.
		/// </summary>
		internal void ReleaseInnerImage()
		{
			Discard();
		}

		#endregion

		//-----------------------------------------------
		#region ** implementation

		internal void ReadXml(XmlNode node)
		{
			// Assigns through the properties, so each value is range-checked and may notify the
			// owner.
			this.CommonImageName = GaugeXmlHelper.ReadStringAttribute(node, "commonImageName", string.Empty);
			this.Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", double.NaN);
			this.Height = GaugeXmlHelper.ReadDoubleAttribute(node, "height", double.NaN);
			this.KeepAspectRatio = GaugeXmlHelper.ReadBoolAttribute(node, "keepAspectRatio", true);
			this.KeepSize = GaugeXmlHelper.ReadBoolAttribute(node, "keepSize", false);
			// A missing attribute falls back to no rotation; an unknown name makes Enum.Parse
			// throw.
			string p = GaugeXmlHelper.ReadStringAttribute(node, "rotateFlipType", string.Empty);
			if (p.Length > 0)
				this.RotateFlipType = (C1GaugeRotateFlipType)Enum.Parse(typeof(C1GaugeRotateFlipType), p);
			else
				this.RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
			this.Hue = GaugeXmlHelper.ReadDoubleAttribute(node, "hue", 0d);
			this.Saturation = GaugeXmlHelper.ReadDoubleAttribute(node, "saturation", 0d);
			this.Lightness = GaugeXmlHelper.ReadDoubleAttribute(node, "lightness", 0d);
			this.Opacity = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", 1d);
			// The image is read last, after all the settings that affect its processing have been
			// set.
			this.Image = GaugeXmlHelper.ReadImageAttribute(node, "image");
		}
		/// <summary>
		/// Each helper call gets the same default that ReadXml falls back to, so the pair
		/// round-trips.
		/// </summary>
		internal void WriteXml(XmlWriter writer, string xmlName)
		{
			writer.WriteStartElement(xmlName);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonImageName", this.CommonImageName, string.Empty);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "width", this.Width, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "height", this.Height, double.NaN);
			GaugeXmlHelper.WriteBoolAttribute(writer, "keepAspectRatio", this.KeepAspectRatio, true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "keepSize", this.KeepSize, false);
			// Written only when not the default, which matches ReadXml treating a missing
			// attribute as RotateNoneFlipNone.
			if (this.RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
				writer.WriteAttributeString("rotateFlipType", this.RotateFlipType.ToString());
			GaugeXmlHelper.WriteDoubleAttribute(writer, "hue", this.Hue, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "saturation", this.Saturation, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "lightness", this.Lightness, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", this.Opacity, 1d);
			GaugeXmlHelper.WriteImageAttribute(writer, "image", this.Image);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies fields directly, bypassing the setters, so the owner is not notified; the image
		/// reference is shared, not duplicated.
		/// </summary>
		internal void CopyFrom(C1GaugeCustomImage brush)
		{
			this._sharedImageName = brush._sharedImageName;
			this._width = brush._width;
			this._height = brush._height;
			this._keepAspectRatio = brush._keepAspectRatio;
			this._keepSize = brush._keepSize;
			this._rotateFlipType = brush._rotateFlipType;
			this._hue = brush._hue;
			this._saturation = brush._saturation;
			this._lightness = brush._lightness;
			this._opacity = brush._opacity;
			// Goes through SetStoredImage so this instance's old processed copy is discarded and
			// rebuilt from the shared image on the next read.
			this.SetStoredImage(brush._storedImage);
		}

		#endregion

		//-----------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets or sets the name of a common image that you want to use as a texture.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
		public string CommonImageName
		{
			get { return _sharedImageName; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._sharedImageName != value)
				{
					this._sharedImageName = value;
					this.EnabledChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the image after it is scaled. The NaN value indicates that the final image width should
		/// be taken from the original one. The value is a logical value and should be scaled for a particular dpi. This
		/// property is not used when <see cref="KeepSize"/> value is true.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Description("C1GaugeCustomImage.Width", "Logical value representing the width of the image.")]
		public double Width
		{
			get { return _width; }
			set
			{
				// Negative values are ignored; NaN is accepted and means the original width.
				if (this._width != value)
					if (double.IsNaN(value) || value >= 0)
					{
						this._width = value;
						this.SizeChanged();
					}
			}
		}

		/// <summary>
		/// Gets or sets the height of the image after it is scaled. The NaN value indicates that the final image height
		/// should be taken from the original one. The value is a logical value and should be scaled for a particular dpi.
		/// This property is not used when <see cref="KeepSize"/> value is true.
		/// </summary>
		[C1Description("C1GaugeCustomImage.Height", "Logical value representing the height of the image.")]
		[DefaultValue(double.NaN)]
		public double Height
		{
			get { return _height; }
			set
			{
				if (this._height != value)
					if (double.IsNaN(value) || value >= 0)
					{
						this._height = value;
						this.SizeChanged();
					}
			}
		}

		/// <summary>
		/// Gets or sets the image used as a texture.
		/// </summary>
		[C1Description("C1GaugeCustomImage.Image", "The original image.")]
		[DefaultValue(null)]
		public Image Image
		{
			get { return _storedImage; }
			set
			{
				// Compares by reference, so assigning the same instance does nothing, while a
				// different instance with identical pixels still resets the cache.
				if (!Object.ReferenceEquals(this._storedImage, value))
				{
					this.SetStoredImage(value);
					this.EnabledChanged();
				}
			}
		}

		/// <summary>
		/// Drops any processed copy, then marks the cache for rebuilding only when there is an
		/// image to process.
		/// </summary>
		void SetStoredImage(Image value)
		{
			this.Discard();
			this._storedImage = value;
			_hasImage = value != null;
		}

		/// <summary>
		/// Indicates whether the image aspect ratio should be maintained.
		/// </summary>
		[C1Description("C1GaugeCustomImage.KeepAspectRatio", "Indicates whether the image aspect ratio should be maintained.")]
		[DefaultValue(true)]
		public bool KeepAspectRatio
		{
			get { return this._keepAspectRatio; }
			set
			{
				if (this._keepAspectRatio != value)
				{
					this._keepAspectRatio = value;
					this.SizeChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the predefined size of the image should not changed.
		/// </summary>
		[C1Description("C1GaugeCustomImage.KeepSize", "Indicates whether the predefined size of the image should not changed.")]
		[DefaultValue(false)]
		public bool KeepSize
		{
			get { return this._keepSize; }
			set
			{
				if (this._keepSize != value)
				{
					this._keepSize = value;
					this.SizeChanged();
				}
			}
		}

		/// <summary>
		/// Specifies the direction of an image's rotation and the axis used to flip the image.
		/// </summary>
		[C1Description("C1GaugeCustomImage.RotateFlipType", "Specifies the direction of an image's rotation and the axis used to flip the image.")]
		[DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
		public C1GaugeRotateFlipType RotateFlipType
		{
			get { return this._rotateFlipType; }
			set
			{
				if (this._rotateFlipType != value)
				{
					this._rotateFlipType = value;
					this.SizeChanged();
				}
			}
		}

		/// <summary>
		/// Allows to modify the image hue by the specified amount (between -180 and 180).
		/// </summary>
		[C1Description("C1GaugeCustomImage.Hue", "Allows to modify the image hue by the specified amount (between -180 and 180).")]
		[DefaultValue(0d)]
		public double Hue
		{
			get { return this._hue; }
			set
			{
				if (!Double.IsNaN(value))
				{
					// Wraps the value into (-180, 180]: for example 270 becomes -90, and -540
					// becomes -180 and then 180.
					value %= 360;
					if (value > 180)
						value -= 360;
					else if (value <= -180)
						value += 360;
					if (this._hue != value)
					{
						this._hue = value;
						this.SizeChanged();
					}
				}
			}
		}

		/// <summary>
		/// Allows to modify the image saturation by the specified amount (between -100 and 100).
		/// </summary>
		[C1Description("C1GaugeCustomImage.Saturation", "Allows to modify the image saturation by the specified amount (between -100 and 100).")]
		[DefaultValue(0d)]
		public double Saturation
		{
			get { return this._saturation; }
			set
			{
				// A NaN passes both clamps because its comparisons are false, so the NaN check
				// below is what rejects it.
				if (value < -100)
					value = -100;
				if (value > 100)
					value = 100;
				if (this._saturation != value && !Double.IsNaN(value))
				{
					this._saturation = value;
					this.SizeChanged();
				}
			}
		}

		/// <summary>
		/// Allows to modify the image lightness by the specified amount (between -100 and 100).
		/// </summary>
		[C1Description("C1GaugeCustomImage.Lightness", "Allows to modify the image lightness by the specified amount (between -100 and 100).")]
		[DefaultValue(0d)]
		public double Lightness
		{
			get { return this._lightness; }
			set
			{
				if (value < -100)
					value = -100;
				if (value > 100)
					value = 100;
				if (this._lightness != value && !Double.IsNaN(value))
				{
					this._lightness = value;
					this.SizeChanged();
				}
			}
		}
		
		/// <summary>
		/// Specifies the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).
		/// This property is applied to bitmap images only.
		/// </summary>
		[DefaultValue(1d)]
		[TypeConverter(typeof(OpacityConverter))]
		[C1Description("C1GaugeCustomImage.Opacity", "Specifies the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).")]
		public double Opacity
		{
			get { return this._opacity; }
			set
			{
				// Values outside 0 to 1, or NaN, are silently ignored.
				if (_opacity != value && value >= 0 && value <= 1)
				{
					_opacity = value;
					SizeChanged();
				}
			}
		}

		/// <summary>
		/// Rebuilds lazily: Validate runs only when the flag is set, and Validate clears it again
		/// through Discard.
		/// </summary>
		internal Image InnerImage
		{
			get
			{
				if (this._hasImage)
					this.Validate();
				return this._readyImage;
			}
		}
		internal IGaugeNode OwnerInner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Asks for a redraw without invalidating the processed copy.
		/// </summary>
		private void EnabledChanged()
		{
			if (_owner != null)
				this._owner.SetVisible(true);
		}
		/// <summary>
		/// Marks the processed copy for rebuilding, but only when there is both an owner and a
		/// stored image.
		/// </summary>
		private void SizeChanged()
		{
			if (_owner != null && _storedImage != null)
			{
				this._hasImage = true;
				this._owner.SetVisible(true);
			}
		}
		/// <summary>
		/// Returns false with zero sizes when no processed image is available. For example, a Width
		/// of 20 with scaleFactor 1.5 gives 30, while a NaN Width gives the image's pixel width,
		/// unscaled.
		/// </summary>
		internal bool TryGetSize(double scaleFactor, out double width, out double height)
		{
			// Reading this property may trigger a full rebuild of the processed image.
			Image img = this.InnerImage;
			if (img == null)
			{
				width = 0;
				height = 0;
				return false;
			}
			width = double.IsNaN(this.Width) ? img.Width : this.Width * scaleFactor;
			height = double.IsNaN(this.Height) ? img.Height : this.Height * scaleFactor;
			return true;
		}

		#endregion

		//-----------------------------------------------
		#region ** private

		private void Discard()
		{
			// Disposes only copies made here, never the caller's stored image.
			if (this._readyImage != null)
			{
				if (this._ownReady)
				{
					this._readyImage.Dispose();
					this._ownReady = false;
				}
				_readyImage = null;
			}
			this._hasImage = false;
		}
		private void Validate()
		{
			this.Discard();
			// Default result: used as is when a non-bitmap image needs no rotation, in which case
			// _ownReady stays false.
			_readyImage = _storedImage;
			System.Drawing.RotateFlipType rflip = System.Drawing.RotateFlipType.RotateNoneFlipNone;
			// Cases that flip along Y or XY are turned into an equivalent System.Drawing value.
			// Flipping both axes equals a 180° rotation, so Rotate180FlipXY becomes no change and
			// RotateNoneFlipXY becomes Rotate180FlipNone.
			switch (this.RotateFlipType)
			{
				case C1GaugeRotateFlipType.Rotate180FlipNone:
					rflip = System.Drawing.RotateFlipType.Rotate180FlipNone;
					break;
				case C1GaugeRotateFlipType.Rotate180FlipX:
					rflip = System.Drawing.RotateFlipType.Rotate180FlipX;
					break;
				case C1GaugeRotateFlipType.Rotate180FlipXY:
					rflip = System.Drawing.RotateFlipType.RotateNoneFlipNone;
					break;
				// Rotating 180° and then flipping vertically gives the same result as a horizontal
				// flip alone.
				case C1GaugeRotateFlipType.Rotate180FlipY:
					rflip = System.Drawing.RotateFlipType.RotateNoneFlipX;
					break;
				case C1GaugeRotateFlipType.Rotate270FlipNone:
					rflip = System.Drawing.RotateFlipType.Rotate270FlipNone;
					break;
				case C1GaugeRotateFlipType.Rotate270FlipX:
					rflip = System.Drawing.RotateFlipType.Rotate270FlipX;
					break;
				case C1GaugeRotateFlipType.Rotate270FlipXY:
					rflip = System.Drawing.RotateFlipType.Rotate90FlipNone;
					break;
				case C1GaugeRotateFlipType.Rotate270FlipY:
					rflip = System.Drawing.RotateFlipType.Rotate90FlipX;
					break;
				case C1GaugeRotateFlipType.Rotate90FlipNone:
					rflip = System.Drawing.RotateFlipType.Rotate90FlipNone;
					break;
				case C1GaugeRotateFlipType.Rotate90FlipX:
					rflip = System.Drawing.RotateFlipType.Rotate90FlipX;
					break;
				case C1GaugeRotateFlipType.Rotate90FlipXY:
					rflip = System.Drawing.RotateFlipType.Rotate270FlipNone;
					break;
				case C1GaugeRotateFlipType.Rotate90FlipY:
					rflip = System.Drawing.RotateFlipType.Rotate270FlipX;
					break;
				case C1GaugeRotateFlipType.RotateNoneFlipNone:
					rflip = System.Drawing.RotateFlipType.RotateNoneFlipNone;
					break;
				case C1GaugeRotateFlipType.RotateNoneFlipX:
					rflip = System.Drawing.RotateFlipType.RotateNoneFlipX;
					break;
				case C1GaugeRotateFlipType.RotateNoneFlipXY:
					rflip = System.Drawing.RotateFlipType.Rotate180FlipNone;
					break;
				case C1GaugeRotateFlipType.RotateNoneFlipY:
					rflip = System.Drawing.RotateFlipType.Rotate180FlipX;
					break;
			}
			//----------------
			// BITMAP CASE
			if (this._storedImage is Bitmap)
			{
				double hue = Hue;
				double saturation = Saturation;
				double lightness = Lightness;
				bool noHSL = hue == 0 && saturation == 0 && lightness == 0;
				double opacity = this.Opacity;
				// No color or opacity change: the bitmap is just cloned into premultiplied format
				// and rotated if needed.
				if (noHSL && opacity == 1) // no changes - simply clone
				{
					_readyImage = (_storedImage as Bitmap).Clone(new Rectangle(0, 0, _storedImage.Width, _storedImage.Height), PixelFormat.Format32bppPArgb);
					
					if (rflip != System.Drawing.RotateFlipType.RotateNoneFlipNone)
						this._readyImage.RotateFlip(rflip);
				}
				else
				{
					// The pixel edits run on a non-premultiplied copy, so the channel math sees
					// straight color values.
					Bitmap onlyBmp = (_storedImage as Bitmap).Clone(new Rectangle(0, 0, _storedImage.Width, _storedImage.Height), PixelFormat.Format32bppArgb);
					if (rflip != System.Drawing.RotateFlipType.RotateNoneFlipNone)
						onlyBmp.RotateFlip(rflip);
					if (noHSL) // opacity only
						ApplyOpacity(onlyBmp, (float)opacity);
					else
						AdjustHsl(onlyBmp, (float)(hue), (float)(saturation * 0.01), (float)(lightness * 0.01), (float)opacity);
					// Converted to premultiplied format like the other branch; the temporary copy
					// is then disposed.
					_readyImage = onlyBmp.Clone(new Rectangle(0, 0, onlyBmp.Width, onlyBmp.Height), PixelFormat.Format32bppPArgb);
					onlyBmp.Dispose();
				}
				this._ownReady = true;
			}
			//----------------
			// OTHER FORMAT
			else
			{
				// Non-bitmap images get rotation only; the HSL and opacity settings are not
				// applied to them.
				if (rflip != System.Drawing.RotateFlipType.RotateNoneFlipNone)
				{
					_readyImage = (Image)_storedImage.Clone();
					try
					{
						// If RotateFlip throws, the unrotated clone is kept.
						this._readyImage.RotateFlip(rflip);
					}
					catch { }
					this._ownReady = true;
				}
			}
		}
		/// <summary>
		/// Scales each pixel's alpha byte by c with rounding: for example, alpha 200 with c 0.5
		/// gives 100.5, truncated to 100.
		/// </summary>
		private static void ApplyOpacity(Bitmap p, float c)
		{
			int width = p.Width;
			int height = p.Height;
			BitmapData bmpData = p.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, p.PixelFormat);
			int stride = bmpData.Stride;
			IntPtr ptr = bmpData.Scan0;
			int byteCount = stride * height;
			byte[] source = new byte[byteCount];
			Marshal.Copy(ptr, source, 0, byteCount);
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					// Four bytes per pixel, with alpha at offset 3. For example, row 1 and column
					// 2 with a stride of 400 gives index 400 + 8 + 3 = 411.
					int index = (i * stride) + (j << 2) + 3;
					source[index] = (byte)(((c * source[index])) + 0.5f);
				}
			}
			Marshal.Copy(source, 0, ptr, byteCount);
			p.UnlockBits(bmpData);
		}
		/// <summary>
		/// Validate passes the hue shift in degrees as aa, the saturation and lightness shifts as
		/// fractions from -1 to 1 as ee and gg, and the opacity as cc.
		/// </summary>
		private static void AdjustHsl(Bitmap p, float aa, float ee, float gg, float cc)
		{
			int width = p.Width;
			int height = p.Height;
			BitmapData bmpData = p.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, p.PixelFormat);
			IntPtr ptr = bmpData.Scan0;
			int pixelCount = width * height;
			int[] pixels = new int[pixelCount];
			// Each int holds one ARGB pixel, with the channels taken out by shifting below.
			Marshal.Copy(ptr, pixels, 0, pixelCount);
			for (int i = 0; i < pixelCount; i++)
			{
				int color = pixels[i];
				int red = (color >> 0x10) & 0xff;
				int green = (color >> 8) & 0xff;
				int blue = color & 0xff;
				// From here, color holds only the alpha value, 0 to 255.
				color = (int)((uint)color >> 0x18);
				int min = red;
				if (green < min)
					min = green;
				if (blue < min)
					min = blue;
				int max = red;
				// The hue sector comes from the largest channel: 0 for red (360 when green is
				// below blue, to keep the hue positive), 120 for green and 240 for blue.
				int radix = 0;
				int numer = green - blue;
				if (numer < 0)
					radix = 360;
				if (green > max)
				{
					max = green;
					radix = 120;
					numer = blue - red;
				}
				if (blue > max)
				{
					max = blue;
					radix = 240;
					numer = red - green;
				}
				int del = max - min;
				int add = max + min;
				float h = 0;
				// Lightness is (max + min) / 510, which maps 0 to 510 onto 0 to 1.
				float L = inv510 * add;
				float s;
				// A channel spread of 1 or less counts as gray: zero saturation and hue 0.
				if (del <= 1)
					s = 0;
				else
				{
					// For example, pure red (255, 0, 0) gives numer 0 and radix 0, so h = 0, L =
					// 0.5 and s = 255 / 255 = 1.
					h = (60f * numer / del) + radix;
					s = (float)del;
					if (L <= 0.5)
						s /= add;
					else
						s /= (510 - add);
				}
				h += aa;
				if (h < 0)
					h += 360;
				else if (h >= 360)
					h -= 360;
				//				s = 0, 1
				if (ee > 0)
					s += (1 - s) * ee;
				else
					s += s * ee;
				if (s < 0)
					s = 0;
				else if (s > 1)
					s = 1;
				//				l = 0, 1
				if (gg > 0)
					L += (1 - L) * gg;
				else
					L += L * gg;
				if (L < 0)
					L = 0;
				else if (L > 1)
					L = 1;
				// m1 and m2 are the lower and upper channel levels of the HSL to RGB conversion,
				// and d is the slope used between them.
				float m1, m2;
				if (L < 0.5)
					m2 = (s + 1) * L;
				else
					m2 = L + s - L * s;
				m1 = L + L - m2;
				float d = (m2 - m1) * 6;
				h *= inv360;
				// Alpha is scaled by the opacity with rounding and moved back to the top byte.
				color = (int)(uint)(cc * color + 0.5f) << 24;
				// Each channel samples the hue one third apart. For example, red shifted by 30°
				// gives h = 0.0833, so red reads 0.4167 and gets m2 = 1 (255), green is ramped to
				// 128, and blue wraps to 0.75 and gets m1 = 0, which makes orange.
				float hh = h + onethird;
				if (hh > 1)
					--hh;
				if (hh < onesixth) red = (int)(((d * hh) + m1) * 255.0f + 0.5f) << 16;
				else if (hh < 0.5f) red = (int)(m2 * 255.0f + 0.5f) << 16;
				else if (hh < twothirds) red = (int)(((twothirds - hh) * d + m1) * 255.0f + 0.5f) << 16;
				else red = (int)(m1 * 255.0f + 0.5f) << 16;
				hh = h;
				if (hh < onesixth) green = (int)(((d * hh) + m1) * 255.0f + 0.5f) << 8;
				else if (hh < 0.5f) green = (int)(m2 * 255.0f + 0.5f) << 8;
				else if (hh < twothirds) green = (int)(((twothirds - hh) * d + m1) * 255.0f + 0.5f) << 8;
				else green = (int)(m1 * 255.0f + 0.5f) << 8;
				hh = h - onethird;
				if (hh < 0) ++hh;
				if (hh < onesixth) blue = (int)(((d * hh) + m1) * 255.0f + 0.5f);
				else if (hh < 0.5f) blue = (int)(m2 * 255.0f + 0.5f);
				else if (hh < twothirds) blue = (int)(((twothirds - hh) * d + m1) * 255.0f + 0.5f);
				else blue = (int)(m1 * 255.0f + 0.5f);
				// The channels were shifted into place above, so OR-ing them rebuilds the ARGB
				// int.
				pixels[i] = color | red | green | blue;
			}
			Marshal.Copy(pixels, 0, ptr, pixelCount);
			p.UnlockBits(bmpData);
		}

		#endregion
	}
}
