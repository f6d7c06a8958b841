/*
 * Describes a picture placed on a sheet: the image, its bounds in twips, crop amounts, fill
 * colour, brightness, contrast and a picture mode. The constructors size the bounds from the
 * image's pixel size and resolution, or fit and align the image within a cell and turn any
 * overflow into crop. Crop values are kept as fractions of the image size, and the accessors
 * convert them to and from twips. ReadProperties and WriteProperties add picture ids to the base
 * ones and store the image as a 1-based position in a list reached through GetDrawingData, so the
 * shape must be attached to a sheet.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.ZenraFen
{
	internal class PictureShape : GraphicShape
	{
		internal System.Drawing.Image PictureImage;
		private ValueType3 pictureMode;
		private string imageName;
		private Color fillColor;
		/// <summary>
		/// 0.5 is the neutral value that WriteProperties leaves out; brightness uses the same
		/// neutral value.
		/// </summary>
		private float contrast = 0.5f;
		private float brightness = 0.5f;
		/// <summary>
		/// Crop amounts as fractions of the image width or height, capped at 1.
		/// </summary>
		internal float CropLeft;
		internal float CropTop;
		internal float CropRight;
		internal float CropBottom;
		/// <summary>
		/// A width and height of -1 ask for the image's own size in twips.
		/// </summary>
		public PictureShape( System.Drawing.Image image, int x, int y ) : this( null, image, x, y, -1, -1 )
		{
		}

		public PictureShape( System.Drawing.Image image, int x, int y, int width, int height ) : this( null, image, x, y, width, height )
		{
		}

		public PictureShape( System.Drawing.Image image, System.Drawing.Rectangle bounds ) : this( null, image, bounds.X, bounds.Y, bounds.Width, bounds.Height )
		{
		}

		public PictureShape( System.Drawing.Image image ) : this( null, image, 0, 0, -1, -1 )
		{
		}

		/// <summary>
		/// Starts from the image's natural size in twips. Scaling d stretches it to the cell.
		/// Scaling c multiplies both sides by the smaller ratio: a 2000x1000 image in a 1000x1000
		/// cell gives 0.5 and becomes 1000x500. Other scaling values keep the natural size.
		/// </summary>
		public PictureShape( System.Drawing.Image image, System.Drawing.Size cellSize, System.Drawing.ContentAlignment alignment, ValueType8 scaling ) : this( null, image, 0, 0, -1, -1 )
		{
			System.Drawing.Size size = MeasureInTwips( image );
			switch( scaling )
			{
				case ValueType8.d :
					size = cellSize;
					break;
				case ValueType8.c :
				{
					float num = System.Math.Min( (float)cellSize.Width / (float)size.Width, (float)cellSize.Height / (float)size.Height );
					size.Width = (int)System.Math.Round( (double)( (float)size.Width * num ) );
					size.Height = (int)System.Math.Round( (double)( (float)size.Height * num ) );
					break;
				}
			}
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle( System.Drawing.Point.Empty, size );
			// Bottom alignments place the image at cellHeight - height, middle alignments at half
			// of that, and top alignments at 0. The halving is integer division, so -251 becomes
			// -125.
			switch( alignment )
			{
				case System.Drawing.ContentAlignment.BottomLeft :
				case System.Drawing.ContentAlignment.BottomCenter :
				case System.Drawing.ContentAlignment.BottomRight :
					rect.Offset( 0, cellSize.Height - size.Height );
					break;
				case System.Drawing.ContentAlignment.MiddleLeft :
				case System.Drawing.ContentAlignment.MiddleCenter :
				case System.Drawing.ContentAlignment.MiddleRight :
					rect.Offset( 0, ( cellSize.Height - size.Height ) / 2 );
					break;
			}
			// Horizontal placement works the same way with widths. With the 1000x500 image above,
			// MiddleCenter gives X 0 and Y 250.
			switch( alignment )
			{
				case System.Drawing.ContentAlignment.TopRight :
				case System.Drawing.ContentAlignment.MiddleRight :
				case System.Drawing.ContentAlignment.BottomRight :
					rect.Offset( cellSize.Width - size.Width, 0 );
					break;
				case System.Drawing.ContentAlignment.TopCenter :
				case System.Drawing.ContentAlignment.MiddleCenter :
				case System.Drawing.ContentAlignment.BottomCenter :
					rect.Offset( ( cellSize.Width - size.Width ) / 2, 0 );
					break;
			}
			// With scaling b, the parts outside the cell become crop. A 1500-wide image centred in
			// a 1000-wide cell sits at X -250, so 250 is cropped on the left and the width drops
			// to 1250; then 250 more is cropped on the right and the width becomes 1000.
			if( scaling == ValueType8.b )
			{
				if( rect.Y < 0 )
				{
					this.SetCropTop( -rect.Y );
					rect.Height += rect.Y;
					rect.Y = 0;
				}
				if( rect.X < 0 )
				{
					this.SetCropLeft( -rect.X );
					rect.Width += rect.X;
					rect.X = 0;
				}
				if( rect.Right > cellSize.Width )
				{
					this.SetCropRight( rect.Right - cellSize.Width );
					rect.Width = cellSize.Width - rect.X;
				}
				if( rect.Bottom > cellSize.Height )
				{
					this.SetCropBottom( rect.Bottom - cellSize.Height );
					rect.Height = cellSize.Height - rect.Y;
				}
			}
			base.SetBounds( rect );
		}

		public PictureShape( Worksheet sheet, System.Drawing.Image image, int x, int y, int width, int height ) : this( sheet, image )
		{
			if( image != null )
			{
				// A negative size is replaced by the measured image size only when an image is
				// present.
				if( width < 0 || height < 0 )
				{
					System.Drawing.Size size = MeasureInTwips( image );
					if( width < 0 )
					{
						width = size.Width;
					}
					if( height < 0 )
					{
						height = size.Height;
					}
				}
			}
			base.SetBounds( new System.Drawing.Rectangle( x, y, width, height ) );
		}

		internal PictureShape( Worksheet sheet, System.Drawing.Image image )
		: base( sheet )
		{
			fillColor = System.Drawing.Color.Empty;
			PictureImage = image;
		}

		public override bool IsEmpty()
		{
			return PictureImage == null;
		}

		public System.Drawing.Image GetPictureImage()
		{
			return PictureImage;
		}

		public ValueType3 GetPictureMode()
		{
			return pictureMode;
		}

		public void SetPictureMode( ValueType3 value )
		{
			pictureMode = value;
		}

		public float GetContrast()
		{
			return contrast;
		}

		public void SetContrast( float value )
		{
			contrast = value;
		}

		public float GetBrightness()
		{
			return brightness;
		}

		public void SetBrightness( float value )
		{
			brightness = value;
		}

		public System.Drawing.Color GetFillColor()
		{
			return fillColor;
		}

		public void SetFillColor( System.Drawing.Color value )
		{
			fillColor = value;
		}

		/// <summary>
		/// Converts the stored fraction back to twips of the current image size; 0.25 on a
		/// 1500-wide image gives 375.
		/// </summary>
		public int GetCropLeft()
		{
			return (int)System.Math.Round( (double)( CropLeft * (float)this.GetImageSize().Width ) );
		}

		public void SetCropLeft( int value )
		{
			CropLeft = (float)System.Math.Min( 1, (float)value / (float)this.GetImageSize().Width );
		}

		public int GetCropRight()
		{
			return (int)System.Math.Round( (double)( CropRight * (float)this.GetImageSize().Width ) );
		}

		public void SetCropRight( int value )
		{
			CropRight = (float)System.Math.Min( 1, (float)value / (float)this.GetImageSize().Width );
		}

		public int GetCropTop()
		{
			return (int)System.Math.Round( (double)( CropTop * (float)this.GetImageSize().Height ) );
		}

		public void SetCropTop( int value )
		{
			CropTop = (float)System.Math.Min( 1, (float)value / (float)this.GetImageSize().Height );
		}

		public int GetCropBottom()
		{
			return (int)System.Math.Round( (double)( CropBottom * (float)this.GetImageSize().Height ) );
		}

		public void SetCropBottom( int value )
		{
			CropBottom = (float)System.Math.Min( 1, (float)value / (float)this.GetImageSize().Height );
		}

		/// <summary>
		/// Without an image, the size of the current bounds is used instead.
		/// </summary>
		public System.Drawing.Size GetImageSize()
		{
			if( PictureImage == null )
			{
				return this.GetBounds().Size;
			}
			return MeasureInTwips( PictureImage );
		}

		public string GetImageName()
		{
			if( imageName == null )
			{
				return string.Empty;
			}
			return imageName;
		}

		public void SetImageName( string value )
		{
			imageName = value;
		}

		internal override ShapeType GetShapeType()
		{
			return ShapeType.PictureFrame;
		}

		internal override AnchorType GetAnchorType()
		{
			return AnchorType.Picture;
		}

		internal override bool CanHoldText()
		{
			return false;
		}

		/// <summary>
		/// Runs the base reader first. Each loop sees every key and skips the ids it doesn't
		/// handle. Crop ids are read as value / 65535 capped at 1, so 16384 reads back as about
		/// 0.25.
		/// </summary>
		protected internal override void ReadProperties( System.Collections.IDictionary properties )
		{
			base.ReadProperties( properties );
			foreach (ushort keys in properties.Keys)
			{
				int num = (int)properties[keys];
				ushort num2 = (ushort)((int) keys & 16383);

				switch(num2)
				{
					case 256:
						this.CropTop = (float)System.Math.Min( 1, (float)num / 65535 );
						continue;
					case 257:
						this.CropBottom = (float)System.Math.Min( 1, (float)num / 65535 );
						continue;
					case 258:
						this.CropLeft = (float)System.Math.Min( 1, (float)num / 65535 );
						continue;
					case 259:
						this.CropRight = (float)System.Math.Min( 1, (float)num / 65535 );
						continue;
					case 260:
						// Image ids are 1-based positions in the drawing data list. Values outside
						// 1..Count leave the current image unchanged.
						if( num > 0 && num <= this.GetDrawingData().t.Count )
						{
							this.PictureImage = (System.Drawing.Image)this.GetDrawingData().t[num - 1];
							continue;
						}
						continue;
					case 263:
						this.fillColor = Color.FromArgb( num );
						continue;
					case 264:
						this.brightness = PictureShape.FromFixedPoint( num );
						continue;
					case 265:
						// Contrast is stored as its offset from 0.5 times 65536, so 16384 reads as
						// 0.75.
						this.contrast = 0.5F + (float)num / 65536f;
						continue;
					case 319:
						// Only the low byte picks the mode: 4 maps to Value1, 6 to Value2, and
						// anything else to Value0.
						switch( num & 255 )
						{
							case 4 :
								this.pictureMode = ValueType3.Value1;
								continue;
							case 6 :
								this.pictureMode = ValueType3.Value2;
								continue;
							default:
								this.pictureMode = ValueType3.Value0;
								continue;
						}
				}
			}
		}

		protected internal override void WriteProperties( System.Collections.IDictionary properties )
		{
			// The image position is always written first and is 1-based; an image that is not in
			// the list gives 0. The picture ids do not overlap the base ids, so the base call at
			// the end adds no duplicate keys.
			properties.Add( (System.UInt16)260, (System.Int32)( 1 + this.GetDrawingData().t.IndexOf( this.PictureImage ) ) );
			if( this.CropTop > 0 )
			{
				properties.Add( (System.UInt16)256, (System.Int32)System.Math.Round( (double)( this.CropTop * 65535 ) ) );
			}
			if( this.CropBottom > 0 )
			{
				properties.Add( (System.UInt16)257, (System.Int32)System.Math.Round( (double)( this.CropBottom * 65535 ) ) );
			}
			if( this.CropLeft > 0 )
			{
				properties.Add( (System.UInt16)258, (System.Int32)System.Math.Round( (double)( this.CropLeft * 65535 ) ) );
			}
			if( this.CropRight > 0 )
			{
				properties.Add( (System.UInt16)259, (System.Int32)System.Math.Round( (double)( this.CropRight * 65535 ) ) );
			}
			if( this.fillColor != System.Drawing.Color.Empty )
			{
				properties.Add( (System.UInt16)263, (System.Int32)this.fillColor.ToArgb() );
			}
			if( this.brightness != 0.5f )
			{
				properties.Add( (System.UInt16)264, (System.Int32)PictureShape.ToFixedPoint( this.brightness ) );
			}
			if( this.contrast != 0.5f )
			{
				properties.Add( (System.UInt16)265, (System.Int32)System.Math.Round( (double)( ( this.contrast - 0.5f ) * 65536 ), 0 ) );
			}
			if( this.pictureMode != default(ValueType3) )
			{
				// A fixed high part is combined with the low-byte mode code that ReadProperties
				// checks.
				System.Int32 num = 393216;
				if( this.pictureMode == ValueType3.Value1 )
				{
					num |= 4;
				}
				else if( this.pictureMode == ValueType3.Value2 )
				{
					num |= 6;
				}
				properties.Add( (System.UInt16)319, (System.Int32)num );
			}
			base.WriteProperties( properties );
		}

		/// <summary>
		/// Pixels times 1440 divided by dots per inch, using 96 when a resolution is zero; 100
		/// pixels at 96 dpi give 1500.
		/// </summary>
		internal static System.Drawing.Size MeasureInTwips( System.Drawing.Image image )
		{
			float num = image.HorizontalResolution;
			float num2 = image.VerticalResolution;
			if( num == 0 )
			{
				num = 96;
			}
			if( num2 == 0 )
			{
				num2 = 96;
			}
			int width = (int)System.Math.Round( (double)( (float)image.Width * 1440 / (float)num ) );
			int height = (int)System.Math.Round( (double)( (float)image.Height * 1440 / (float)num2 ) );
			return new System.Drawing.Size(width, height);
		}

		/// <summary>
		/// If value / 65536 equals 1, the result is the neutral 0.5. Below 1 it is halved, so 32768
		/// gives 0.25. Above 1 it becomes 0.5 plus num / 131072.
		/// </summary>
		internal static float FromFixedPoint( int value )
		{
			float num = (float)value / 65536f;
			if( num == 1 )
			{
				num = 0.5f;
			}
			else if( num > 1 )
			{
				num = 0.5f + num / 131072;
			}
			else if( num < 1 )
			{
				num /= 2;
			}
			return num;
		}

		/// <summary>
		/// Inverse of FromFixedPoint: 0.5 gives 65536 and 0.25 gives 32768. Values above 0.5 become
		/// (value - 0.5) * 131072 * 65536, capped at int.MaxValue, so anything from 0.75 up gives
		/// that cap.
		/// </summary>
		internal static int ToFixedPoint( float value )
		{
			float num = value;
			if( num == 0.5f )
			{
				num = 1f;
			}
			else if( num > 0.5f )
			{
				num = ( num - 0.5f ) * 131072f;
			}
			else if( num < 0.5f )
			{
				num *= 2f;
			}
			return (int)System.Math.Min( (double)int.MaxValue, System.Math.Round( (double)( num * 65536f ) ) );
		}
	}
}
