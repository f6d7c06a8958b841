/*
 * Represents an image placed on a sheet, with its size, cropping, recoloring, brightness, contrast
 * and effect, and converts these to and from the integer property dictionary that Shape uses. The
 * constructors measure the image with MeasureImage, which works in units of 1440 per inch of image
 * resolution, and then set the bounds; the cell-based constructor also scales, aligns and crops
 * the image to fit a cell. Crops are kept as fractions of ImageSize, while brightness and contrast
 * are ratios from 0 to 1 with 0.5 as neutral. ParseProperties runs the base decoding first and
 * handles the keys left over, while WriteProperties emits its own keys and then appends the base
 * keys. Reading an image index and writing both go through the owning sheet's workbook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
namespace C1.ZenraFen
{
	internal class PictureShape : Shape
	{
        private PictureEffect effect;
        private string imageName;
        private Color pictureColor;
        private float brightnessRatio;
        private float contrastRatio;
        internal Image Picture;
        /// <summary>
        /// One crop fraction per edge, from 0 for no crop up to at most 1 of ImageSize; the pixel
        /// getters and setters convert through ImageSize.
        /// </summary>
        internal float CropLeft;
        internal float CropTop;
        internal float CropRight;
        internal float CropBottom;

		/// <summary>
		/// A negative width or height tells the main constructor to take that side from
		/// MeasureImage.
		/// </summary>
		public PictureShape(Image image, int x, int y) : this(null, image, x, y, -1, -1)
		{
		}
		public PictureShape(Image image, int x, int y, int width, int height) : this(null, image, x, y, width, height)
		{
		}
		public PictureShape(Image image, Rectangle bounds) : this(null, image, bounds.X, bounds.Y, bounds.Width, bounds.Height)
		{
		}
		public PictureShape(Image image) : this(null, image, 0, 0, -1, -1)
		{
		}
		/// <summary>
		/// Lays the image out inside a cell of the given size: it picks a size from the sizing
		/// mode, offsets the rectangle for alignment, and in Absolute mode crops whatever overflows
		/// the cell. The image must not be null, since MeasureImage reads its resolution.
		/// </summary>
		public PictureShape(Image image, System.Drawing.Size cell, ContentAlignment alignment, ImageScaleMode sizing) : this(null, image, 0, 0, -1, -1)
		{
			Size size = PictureShape.MeasureImage(image);
			// Stretch takes the cell size, and Fit scales both sides by the tighter axis. Any
			// other mode keeps the measured size. Example for Fit: an image of 2000 by 1000 in a
			// 1000 by 1000 cell gives a scale of min(0.5, 1.0) = 0.5, so the size becomes 1000 by
			// 500.
			switch (sizing)
			{
			case ImageScaleMode.Stretch:
				size = cell;
				break;
			case ImageScaleMode.Fit:
			{
				float scale = Math.Min((float)cell.Width / (float)size.Width, (float)cell.Height / (float)size.Height);
				size.Width = (int)Math.Round((double)(size.Width * scale));
				size.Height = (int)Math.Round((double)(size.Height * scale));
				break;
			}
			}
			Rectangle value = new Rectangle(Point.Empty, size);
			ContentAlignment contentAlignment = alignment;
			// Vertical offset: the bottom alignments move down by the spare height, the middle
			// alignments by half of it, and the top alignments stay at 0. With the 1000 by 500
			// example and MiddleCenter, Y becomes 250.
			switch (contentAlignment)
			{
			case ContentAlignment.BottomLeft:
			case ContentAlignment.BottomCenter:
			case ContentAlignment.BottomRight:
				value.Offset(0, cell.Height - size.Height);
				break;
			case ContentAlignment.MiddleLeft:
			case ContentAlignment.MiddleCenter:
			case ContentAlignment.MiddleRight:
				value.Offset(0, (cell.Height - size.Height) / 2);
				break;
			}
			// The horizontal offset is handled in a second switch, so each alignment gets both its
			// row shift and its column shift.
			switch (alignment)
			{
			case ContentAlignment.TopCenter:
			case ContentAlignment.MiddleCenter:
			case ContentAlignment.BottomCenter:
				value.Offset((cell.Width - size.Width) / 2, 0);
				break;
			case ContentAlignment.TopRight:
			case ContentAlignment.MiddleRight:
			case ContentAlignment.BottomRight:
				value.Offset(cell.Width - size.Width, 0);
				break;
			}
			// Only Absolute mode can leave the rectangle outside the cell. The overflow on each
			// edge becomes a crop, and the rectangle is clipped to the cell. Example: a 2000 by
			// 1000 image in a 1000 by 1000 cell with MiddleCenter gets X = -500. That is a left
			// crop of 500, which is 0.25 of the width, so the width becomes 1500 at X = 0. Right
			// is then 1500, which exceeds 1000, so there is a right crop of 500 (0.25) and the
			// width becomes 1000.
			if (sizing == ImageScaleMode.Absolute)
			{
				if (value.Y < 0)
				{
					this.SetCropTopPixels(-value.Y);
					value.Height += value.Y;
					value.Y = 0;
				}
				if (value.X < 0)
				{
					this.SetCropLeftPixels(-value.X);
					value.Width += value.X;
					value.X = 0;
				}
				if (value.Right > cell.Width)
				{
                    this.SetCropRightPixels(value.Right - cell.Width);
					value.Width = cell.Width - value.X;
				}
				if (value.Bottom > cell.Height)
				{
                    this.SetCropBottomPixels(value.Bottom - cell.Height);
					value.Height = cell.Height - value.Y;
				}
			}
			// Replaces the bounds set by the chained constructor with the laid-out rectangle.
			base.SetBounds(value);
		}
        public PictureShape(Worksheet sheet, Image image, int x, int y, int width, int height) : this(sheet, image)
        {
            // Only negative sides are filled from the measured image. With a null image they stay
            // negative and go into the bounds as given.
            if ((image != null) && ((width < 0) || (height < 0)))
            {
                Size imageSize = MeasureImage(image);
                if (width < 0)
                {
                    width = imageSize.Width;
                }
                if (height < 0)
                {
                    height = imageSize.Height;
                }
            }
            base.SetBounds(new Rectangle(x, y, width, height));
        }
        internal PictureShape(Worksheet sheet, Image image) : base(sheet)
        {
            // 0.5 is the neutral point for both ratios and is the value WriteProperties skips;
            // Color.Empty means no recoloring.
            this.pictureColor = Color.Empty;
            this.brightnessRatio = 0.5f;
            this.contrastRatio = 0.5f;
            this.Picture = image;
        }

		public override bool HasNoProperties()
		{
            // A picture shape without an image counts as empty, so ShapeCollection.InsertAt
            // declines to add it.
            return this.Picture == null;
		}
#region  Properties
        public Image GetPicture()
		{
            return this.Picture;
		}

        public PictureEffect Mode()
		{
            return this.effect;
		}
        public void SetMode(PictureEffect value)
		{
            this.effect = value;
		}
		public float BrightnessRatio()
		{
            return this.brightnessRatio;
		}
		public void SetBrightnessRatio(float value)
		{
            // The value is clamped to 0..1, so out-of-range input saturates instead of failing.
            this.brightnessRatio = Math.Max(0f, Math.Min(1f, value));
		}
		public float ContrastRatio()
		{
            return this.contrastRatio;
		}
		public void SetContrastRatio(float value)
		{
            this.contrastRatio = Math.Max(0f, Math.Min(1f, value));
		}
		/// <summary>
		/// Maps the ratio to a scale of -100..100 around 0.5, and SetBrightness is the inverse.
		/// Example: SetBrightness(50) stores 0.75, and Brightness then returns 50.
		/// SetBrightness(150) clamps to 1 and reads back as 100. Contrast works the same way.
		/// </summary>
		public float Brightness()
		{
            return (this.brightnessRatio - 0.5f) * 200f;
		}
		public void SetBrightness(float value)
		{
            this.SetBrightnessRatio(value / 200f + 0.5f);
		}
		public float Contrast()
		{
            return (this.contrastRatio - 0.5f) * 200f;
		}
		public void SetContrast(float value)
		{
            this.SetContrastRatio(value / 200f + 0.5f);
		}
		public Color PictureColor()
		{
            return this.pictureColor;
		}
		public void SetPictureColor(Color value)
		{
            this.pictureColor = value;
		}
		public int CropLeftPixels()
		{
            // The crop getters and setters work in the units of ImageSize. A setter caps the
            // fraction at 1 but passes negative values through. Example: on an image 2000 wide,
            // SetCropLeftPixels(500) stores 0.25, and CropLeftPixels returns 500.
            return (int)Math.Round((double)(this.CropLeft * (float)this.ImageSize().Width));
		}
		public void SetCropLeftPixels(int value)
		{
            this.CropLeft = (float)Math.Min(1f, (float)value / (float)this.ImageSize().Width);
		}
		public int CropRightPixels()
		{
            return (int)Math.Round((double)(this.CropRight * (float)this.ImageSize().Width));
		}
		public void SetCropRightPixels(int value)
		{
            this.CropRight = (float)Math.Min(1f, (float)value / (float)this.ImageSize().Width);
		}
		public int CropTopPixels()
		{
            return (int)Math.Round((double)(this.CropTop * (float)this.ImageSize().Height));
		}
		public void SetCropTopPixels(int value)
		{
            this.CropTop = (float)Math.Min(1f, (float)value / (float)this.ImageSize().Height);
		}
		public int CropBottomPixels()
		{
            return (int)Math.Round((double)(this.CropBottom * (float)this.ImageSize().Height));
		}
		public void SetCropBottomPixels(int value)
		{
            this.CropBottom = (float)Math.Min(1f, (float)value / (float)this.ImageSize().Height);
		}
		public Size ImageSize()
		{
            // Without an image, the shape's own bounds size stands in, so crop conversions still
            // have a reference size.
            if (this.Picture == null)
			{
                return this.Bounds().Size;
			}
            return PictureShape.MeasureImage(this.Picture);
		}
		public string ImageName()
		{
            if (this.imageName == null)
			{
				return string.Empty;
			}
            return this.imageName;
		}
		public void SetImageName(string value)
		{
            this.imageName = value;
        }
        #endregion
        internal override ShapeType ShapeKind()
		{
            return ShapeType.PictureFrame;
		}

        /// <summary>
        /// Always reports the Picture anchor; a value given to SetAnchor is stored in the base
        /// field but not returned here.
        /// </summary>
        internal override AnchorType Anchor()
        {
            return AnchorType.Picture;
        }
		internal override bool HasTextBody()
		{
			return false;
		}

        protected internal override System.Collections.IDictionary ParseProperties(System.Collections.IDictionary properties)
        {
            Dictionary<ushort, int> result = new Dictionary<ushort, int>();
            // The base decoding runs first and returns only the keys it did not consume, so this
            // loop sees the remainder and in turn returns whatever neither layer handles.
            properties = base.ParseProperties(properties);
            foreach (ushort opID in properties.Keys)
            {
                int data = (int)properties[opID];
                // Masking with 16383 drops the top two bits of the key, so flagged variants of an
                // id reach the same case; unmatched keys are passed on unmasked.
                int num = opID & 16383;
                switch (num)
                {
                case 256:
                    // Crop values are fractions of 65535, capped at 1; for example, 16384 reads as
                    // about 0.25.
                    CropTop = (float)Math.Min(1f, data / 65535f);
                    break;
                case 257:
                    CropBottom = (float)Math.Min(1f, data / 65535f);
                    break;
                case 258:
                    CropLeft = (float)Math.Min(1f, data / 65535f);
                    break;
                case 259:
                    CropRight = (float)Math.Min(1f, data / 65535f);
                    break;
                case 260:
                    // The value is a 1-based index into LoadedImages. A value of 0 or an
                    // out-of-range index leaves Picture as it was.
                    if (data > 0 && data <= this.Workbook().LoadedImages.Count)
                    {
                        this.Picture = this.Workbook().LoadedImages[data - 1];
                    }
                    break;
                case 263:
                    pictureColor = Color.FromArgb(data);
                    break;
                case 264:
                    // Contrast goes through the nonlinear DecodeScale.
                    contrastRatio = DecodeScale(data);
                    break;
                case 265:
                    // Brightness is a plain signed offset from 0.5 in steps of 1/65536 and is not
                    // clamped here; for example, 16384 reads as 0.75.
                    brightnessRatio = 0.5f + data / 65536f;
                    break;
                case 319:
                    // Only the low byte selects the effect: 4 is Grayscale, 6 is BlackAndWhite,
                    // and anything else is None.
                    switch (data & 255)
                    {
                    case 4:
                        this.effect = PictureEffect.Grayscale;
                        break;
                    case 6:
                        this.effect = PictureEffect.BlackAndWhite;
                        break;
                    default:
                        this.effect = PictureEffect.None;
                        break;
                    }
                    break;
                default:
                    result.Add(opID, data);
                    break;
                }
            }
            return result;
        }

        protected internal override void WriteProperties(System.Collections.IDictionary properties)
        {
            // The image index is written every time. If IndexOf gives -1 for an image that is not
            // loaded, the value written is 0, which ParseProperties skips when reading.
            properties.Add((ushort)260, 1 + this.Workbook().LoadedImages.IndexOf(this.Picture));
            // The remaining keys are written only when their values differ from the defaults, so a
            // neutral picture yields just the image index plus the base keys.
            if (CropTop > 0f)
            {
                properties.Add((ushort)256, (int)Math.Round((double)(CropTop * 65535f)));
            }
            if (CropBottom > 0f)
            {
                properties.Add((ushort)257, (int)Math.Round((double)(CropBottom * 65535f)));
            }
            if (CropLeft > 0f)
            {
                properties.Add((ushort)258, (int)Math.Round((double)(CropLeft * 65535f)));
            }
            if (CropRight > 0f)
            {
                properties.Add((ushort)259, (int)Math.Round((double)(CropRight * 65535f)));
            }
            if (pictureColor != Color.Empty)
            {
                properties.Add((ushort)263, pictureColor.ToArgb());
            }
            if (contrastRatio != 0.5f)
            {
                properties.Add((ushort)264, EncodeScale(contrastRatio));
            }
            if (brightnessRatio != 0.5f)
            {
                // Inverse of the read for key 265: a ratio of 0.75 gives 16384.
                properties.Add((ushort)265, (int)Math.Round((double)((brightnessRatio - 0.5f) * 65536f), 0));
            }
            if (effect != PictureEffect.None)
            {
                // The low byte carries the effect code that ParseProperties reads, and the upper
                // bits are a fixed value written with it.
                int num = 393216;
                if (effect == PictureEffect.Grayscale)
                {
                    num |= 4;
                }
                else if (effect == PictureEffect.BlackAndWhite)
                {
                    num |= 6;
                }
                properties.Add((ushort)319, num);
            }
            // The base keys come after the picture keys, so the dictionary ends up holding both
            // sets.
            base.WriteProperties(properties);
        }

        /// <summary>
        /// Converts pixel dimensions to units of 1440 per inch using the image's resolution, and
        /// uses 96 per inch when a resolution is zero. Examples: 96 pixels at 96 per inch gives
        /// 1440, and 200 pixels at 72 per inch gives 4000.
        /// </summary>
        internal static Size MeasureImage(Image image)
        {
            float horizontalResolution = image.HorizontalResolution;
            float verticalResolution = image.VerticalResolution;
            if ((double)horizontalResolution == 0.0)
            {
                horizontalResolution = 96f;
            }
            if ((double)verticalResolution == 0.0)
            {
                verticalResolution = 96f;
            }
            int width = (int)Math.Round((double)((float)image.Width * 1440f / horizontalResolution));
            int height = (int)Math.Round((double)((float)image.Height * 1440f / verticalResolution));
            return new Size(width, height);
        }
        /// <summary>
        /// Turns a stored 16.16 fixed-point factor into a 0..1 ratio, with 0.5 for a factor of 1.
        /// Factors below 1 are halved, and factors above 1 map to 1 - 1/(2x). Examples: 32768 gives
        /// 0.25, 65536 gives 0.5 and 131072 gives 0.75. The value int.MaxValue is read as 1.
        /// </summary>
        internal static float DecodeScale(int val)
        {
            if (val == 2147483647)
            {
                return 1f;
            }
            float num = (float)val / 65536f;
            if (num == 1f)
            {
                num = 0.5f;
            }
            else
            {
                if (num > 1f)
                {
                    num = 1f - 1f / (num * 2f);
                }
                else
                {
                    if (num < 1f)
                    {
                        num /= 2f;
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// Inverse of DecodeScale, applied after clamping to 0..1. Ratios below 0.5 are doubled and
        /// ratios above 0.5 become 1/(2 - 2r). A ratio of 1 is written as int.MaxValue because the
        /// formula would divide by zero there. Examples: 0.25 gives 32768 and 0.75 gives 131072.
        /// </summary>
        internal static int EncodeScale(float val)
        {
            double num = (double)Math.Max(0f, Math.Min(val, 1f));
            if (num == 1.0)
            {
                return 2147483647;
            }
            if (num == 0.5)
            {
                num = 1.0;
            }
            else
            {
                if (num > 0.5)
                {
                    num = 1.0 / (2.0 - num * 2.0);
                }
                else
                {
                    if (num < 0.5)
                    {
                        num *= 2.0;
                    }
                }
            }
            return (int)Math.Round(num * 65536.0);
        }
	}
}
