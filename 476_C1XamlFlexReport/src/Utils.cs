#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif
using System;
using System.Globalization;
using System.Reflection;
#if WINFORMS
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
// a picture is a GDI+ image on Windows Forms
using C1ImageHelper = System.Drawing.Image;
#else
using Windows.UI;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Conversions between report settings and document types. Lengths are in twips, 1440 per inch.
	/// </summary>
	internal static partial class Utils
	{
		//Returns embedded image resource.
		public static C1ImageHelper GetImageEmbeddedResource(string imageName)
		{
			// The resource is looked up in the assembly that defines BraneLia, with the name
			// prefixed by "C1.Xaml.FlexReport.Resources.".
			var ms = new System.IO.MemoryStream();
			using (var s = typeof(Utils).GetTypeInfo().Assembly.GetManifestResourceStream(
#if WINFORMS
                "C1.Win.FlexReport.Resources." + imageName))
#else
                "C1.Xaml.FlexReport.Resources." + imageName))
#endif
				s.CopyTo(ms);
			ms.Position = 0;
			return C1ImageHelper.FromStream(ms);
		}

		public static double FromTwips(double valueTw, double dpi)
		{
			// 720 twips at 96 dpi gives 720 / 1440 * 96 = 48 pixels.
			return valueTw / 1440d * dpi;
		}

#if WINFORMS
		public static C1.Win.Interop.Size GetImageSize(C1ImageHelper image)
#else
		public static Windows.Foundation.Size GetImageSize(C1ImageHelper image)
#endif
		{
			// The result is in twips: an image 96 pixels wide at 96 dpi is 1440 twips wide.
#if WINFORMS
			return new C1.Win.Interop.Size(image.Width / image.HorizontalResolution * 1440d, image.Height / image.VerticalResolution * 1440d);
#else
			return new Windows.Foundation.Size(image.Width / image.HorizontalResolution * 1440d, image.Height / image.VerticalResolution * 1440d);
#endif
		}

		// compatibility conversions:
		public static void PictureAlignToDocAlign(PictureAlignEnum pa, out ImageAlignHorzEnum h, out ImageAlignVertEnum v)
		{
			// Each of the nine values maps to a horizontal and a vertical part. Any other value
			// throws.
			switch (pa)
			{
				case PictureAlignEnum.LeftTop:
					h = ImageAlignHorzEnum.Left;
					v = ImageAlignVertEnum.Top;
					return;
				case PictureAlignEnum.CenterTop:
					h = ImageAlignHorzEnum.Center;
					v = ImageAlignVertEnum.Top;
					return;
				case PictureAlignEnum.RightTop:
					h = ImageAlignHorzEnum.Right;
					v = ImageAlignVertEnum.Top;
					return;
				case PictureAlignEnum.LeftMiddle:
					h = ImageAlignHorzEnum.Left;
					v = ImageAlignVertEnum.Center;
					return;
				case PictureAlignEnum.CenterMiddle:
					h = ImageAlignHorzEnum.Center;
					v = ImageAlignVertEnum.Center;
					return;
				case PictureAlignEnum.RightMiddle:
					h = ImageAlignHorzEnum.Right;
					v = ImageAlignVertEnum.Center;
					return;
				case PictureAlignEnum.LeftBottom:
					h = ImageAlignHorzEnum.Left;
					v = ImageAlignVertEnum.Bottom;
					return;
				case PictureAlignEnum.CenterBottom:
					h = ImageAlignHorzEnum.Center;
					v = ImageAlignVertEnum.Bottom;
					return;
				case PictureAlignEnum.RightBottom:
					h = ImageAlignHorzEnum.Right;
					v = ImageAlignVertEnum.Bottom;
					return;
				default:
					throw new InvalidOperationException();
			}
		}
		public static void FieldAlignEnumToDocAlign(FieldAlignEnum align, object value, out AlignHorzEnum horz, out AlignVertEnum vert)
		{
			switch (align)
			{
				case FieldAlignEnum.General:
					// General right-aligns numeric values and left-aligns everything else, always
					// at the top.
#if WINFORMS
					horz = C1.Win.BeldaTor.Utils.IsNumber(value) ? AlignHorzEnum.Far : AlignHorzEnum.Near;
#else
					horz = C1.Xaml.Document.Utils.IsNumber(value) ? AlignHorzEnum.Far : AlignHorzEnum.Near;
#endif
					vert = AlignVertEnum.Top;
					return;

				case FieldAlignEnum.CenterBottom:
					horz = AlignHorzEnum.Center;
					vert = AlignVertEnum.Bottom;
					return;
				case FieldAlignEnum.CenterMiddle:
					horz = AlignHorzEnum.Center;
					vert = AlignVertEnum.Center;
					return;
				case FieldAlignEnum.CenterTop:
					horz = AlignHorzEnum.Center;
					vert = AlignVertEnum.Top;
					return;

				case FieldAlignEnum.JustBottom:
					horz = AlignHorzEnum.Justify;
					vert = AlignVertEnum.Bottom;
					return;
				case FieldAlignEnum.JustMiddle:
					horz = AlignHorzEnum.Justify;
					vert = AlignVertEnum.Center;
					return;
				case FieldAlignEnum.JustTop:
					horz = AlignHorzEnum.Justify;
					vert = AlignVertEnum.Top;
					return;

				case FieldAlignEnum.LeftBottom:
					horz = AlignHorzEnum.Near;
					vert = AlignVertEnum.Bottom;
					return;
				case FieldAlignEnum.LeftMiddle:
					horz = AlignHorzEnum.Near;
					vert = AlignVertEnum.Center;
					return;
				case FieldAlignEnum.LeftTop:
					horz = AlignHorzEnum.Near;
					vert = AlignVertEnum.Top;
					return;

				case FieldAlignEnum.RightBottom:
					horz = AlignHorzEnum.Far;
					vert = AlignVertEnum.Bottom;
					return;
				case FieldAlignEnum.RightMiddle:
					horz = AlignHorzEnum.Far;
					vert = AlignVertEnum.Center;
					return;
				case FieldAlignEnum.RightTop:
					horz = AlignHorzEnum.Far;
					vert = AlignVertEnum.Top;
					return;
				default:
					throw new InvalidOperationException();
			}
		}
#if BARCODE // the bar code field's alignment: the document library keeps BarcodeAlign internal, with other names
		public static void PictureAlignToBarCodeAlign(PictureAlignEnum pa, out BarcodeAlign h, out BarcodeAlign v)
		{
			switch (pa)
			{
				case PictureAlignEnum.CenterBottom:
					h = BarcodeAlign.Center;
					v = BarcodeAlign.Bottom;
					return;
				case PictureAlignEnum.CenterMiddle:
					h = BarcodeAlign.Center;
					v = BarcodeAlign.Middle;
					return;
				case PictureAlignEnum.CenterTop:
					h = BarcodeAlign.Center;
					v = BarcodeAlign.Top;
					return;
				case PictureAlignEnum.LeftBottom:
					h = BarcodeAlign.Left;
					v = BarcodeAlign.Bottom;
					return;
				case PictureAlignEnum.LeftMiddle:
					h = BarcodeAlign.Left;
					v = BarcodeAlign.Middle;
					return;
				case PictureAlignEnum.LeftTop:
					h = BarcodeAlign.Left;
					v = BarcodeAlign.Top;
					return;
				case PictureAlignEnum.RightBottom:
					h = BarcodeAlign.Right;
					v = BarcodeAlign.Bottom;
					return;
				case PictureAlignEnum.RightMiddle:
					h = BarcodeAlign.Right;
					v = BarcodeAlign.Middle;
					return;
				case PictureAlignEnum.RightTop:
					h = BarcodeAlign.Right;
					v = BarcodeAlign.Top;
					return;
				default:
					throw new InvalidOperationException();
			}
		}
#endif

		public static ImageAlign PicturePropsToImageAlign(PictureScaleEnum ps, PictureAlignEnum pa)
		{
			var al = new ImageAlign();
			// A scale mode not listed here keeps the ImageAlign defaults. The alignment below is
			// applied in every case.
			switch (ps)
			{
				case PictureScaleEnum.Clip:
					al.StretchHorz = false;
					al.StretchVert = false;
					al.KeepAspectRatio = true;
					al.TileHorz = false;
					al.TileVert = false;
					break;
				case PictureScaleEnum.Stretch:
				case PictureScaleEnum.Scale:
					al.StretchHorz = true;
					al.StretchVert = true;
					// Scale and Stretch both fill the box, and only Scale keeps the aspect ratio.
					al.KeepAspectRatio = ps == PictureScaleEnum.Scale;
					al.TileHorz = false;
					al.TileVert = false;
					break;
				case PictureScaleEnum.Tile:
					al.StretchHorz = false;
					al.StretchVert = false;
					al.KeepAspectRatio = true;
					al.TileHorz = true;
					al.TileVert = true;
					break;
			}
			ImageAlignHorzEnum h;
			ImageAlignVertEnum v;
			// Throws InvalidOperationException for an unmapped alignment.
			PictureAlignToDocAlign(pa, out h, out v);
			al.AlignHorz = h;
			al.AlignVert = v;
			return al;
		}

		public static bool TryColorFromString(string s, CultureInfo culture, out Color v)
		{
			// empty string means 'no color'
			if (string.IsNullOrEmpty(s))
			{
				// Counts as a successful parse, not a failure.
				v = C1Colors.Transparent;
				return true;
			}

			// predefined colors
			if (C1Colors.TryGetColorByName(s, out v))
				return true;

			// rgb(a): 9;9;9(;9) or (0x)FFFFFF
			var listSeparator = culture.TextInfo.ListSeparator;
			// The separator comes from the culture, so "255;0;0" is read as a list only where the
			// list separator is ";". A separator in first position does not start a list.
			if (s.IndexOf(listSeparator) > 0)
			{
				var ss = s.Split(new string[] { listSeparator }, int.MaxValue, StringSplitOptions.None);
				// Two to four numbers are accepted. One entry that is not an integer fails the
				// whole parse.
				if (ss.Length < 2 || ss.Length > 4)
					return false;
				var vv = new int[ss.Length];
				for (var i = 0; i < vv.Length; i++)
				{
					if (!int.TryParse(ss[i], out vv[i]))
						return false;
				}
				switch (vv.Length)
				{
					case 3:
						// Values are cast to byte without a range check, so 256 becomes 0 and -1
						// becomes 255.
						v = C1Colors.FromRgb((byte)vv[0], (byte)vv[1], (byte)vv[2]);
						return true;
					case 4:
						// With four numbers, the first goes in the alpha position, the same order
						// as the hex form below.
						v = C1Colors.FromArgb((byte)vv[0], (byte)vv[1], (byte)vv[2], (byte)vv[3]);
						return true;
					default:
						v = C1Colors.FromRgb(vv[0]);
						return true;
				}
			}

			// quoted predefined color
			if (s.Length > 2)
			{
				// One character is stripped from each end, so "'Red'" looks up Red.
				if (s[0] == '\'' || s[0] == '"')
				{
					return C1Colors.TryGetColorByName(s.Substring(1, s.Length - 2), out v);
				}
			}

			// parse color:
			// #(0x)FFFFFF: #, 0x, &h + 6 or 8 characters
			int p;
			// "#" needs 7 or 9 characters, and "0x" or "&h" (either case) needs 8 or 10. p is the
			// prefix length.
			if (((s.Length == 7 || s.Length == 9) && s[0] == '#'))
			{
				p = 1;
			}
			else if (((s.Length == 8 || s.Length == 10) && s.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) ||
				((s.Length == 8 || s.Length == 10) && s.StartsWith("&h", StringComparison.OrdinalIgnoreCase)))
			{
				p = 2;
			}
			else
			{
				return false;
			}

			byte a, r, g, b;
			// Six digits give an opaque colour. Eight digits carry alpha first: "#80FF0000" gives
			// alpha 128, red 255, green 0, blue 0.
			if (s.Length - p == 6)
			{
				a = 255;
			}
			else
			{
				if (!byte.TryParse(s.Substring(p, 2), NumberStyles.HexNumber, culture, out a))
					return false;
				p += 2;
			}
			if (!byte.TryParse(s.Substring(p, 2), NumberStyles.HexNumber, culture, out r))
				return false;
			p += 2;
			if (!byte.TryParse(s.Substring(p, 2), NumberStyles.HexNumber, culture, out g))
				return false;
			p += 2;
			if (!byte.TryParse(s.Substring(p, 2), NumberStyles.HexNumber, culture, out b))
				return false;
			v = C1Colors.FromArgb(a, r, g, b);
			return true;
		}
	}
}
