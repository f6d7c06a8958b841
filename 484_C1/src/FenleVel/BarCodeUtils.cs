/*
 * Turns barcode type values into renderers, measures them for auto-sizing and draws them into a
 * target rectangle. A static map, built once, links each public barcode type to the renderer's
 * code type, and both renderer creation and the support check read it. Measuring and drawing from
 * a fragment both go through the fragment's BuildBarCode. Draw treats measured sizes as 1/300-inch
 * units and scales them to device pixels. It then either paints the barcode as a stretched or
 * tiled image, or draws it natively at an aligned offset, narrowing the clip only when the barcode
 * would spill past it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using C1.FenleVel;
using C1.FenleVel.BarCode;
using C1.TalleRen;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace C1.FenleVel
{
	internal static partial class BarCodeUtils
	{
		/// <summary>
		/// Several public types share one code type; for example Ansi39, Ansi39x, Code39 and
		/// Code39x all map to Code39. BarCodeEnum.None has no entry.
		/// </summary>
		private static Dictionary<BarCodeEnum, CodeTypeEnum> s_InternalCodeTypeMap;

		static BarCodeUtils()
		{
			s_InternalCodeTypeMap = new Dictionary<BarCodeEnum, CodeTypeEnum>();

			s_InternalCodeTypeMap.Add(BarCodeEnum.Ansi39, CodeTypeEnum.Code39);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Ansi39x, CodeTypeEnum.Code39);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code39, CodeTypeEnum.Code39);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code39x, CodeTypeEnum.Code39);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code93, CodeTypeEnum.Code93);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code93x, CodeTypeEnum.Code93);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code_128_A, CodeTypeEnum.Brisaren28);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code_128_B, CodeTypeEnum.Brisaren28);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code_128_C, CodeTypeEnum.Brisaren28);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code_128auto, CodeTypeEnum.Brisaren28);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code_2_of_5, CodeTypeEnum.CodeI2of5);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Code25intlv, CodeTypeEnum.CodeI2of5);
			s_InternalCodeTypeMap.Add(BarCodeEnum.Codabar, CodeTypeEnum.Codabar);
			s_InternalCodeTypeMap.Add(BarCodeEnum.PostNet, CodeTypeEnum.PostNet);
			s_InternalCodeTypeMap.Add(BarCodeEnum.EAN_13, CodeTypeEnum.Ean13);
			s_InternalCodeTypeMap.Add(BarCodeEnum.EAN_8, CodeTypeEnum.Ean8);
			s_InternalCodeTypeMap.Add(BarCodeEnum.UPC_A, CodeTypeEnum.UpcA);
			s_InternalCodeTypeMap.Add(BarCodeEnum.UPC_E0, CodeTypeEnum.UpcE);
			s_InternalCodeTypeMap.Add(BarCodeEnum.UCCEAN128, CodeTypeEnum.Ean128);
			s_InternalCodeTypeMap.Add(BarCodeEnum.EAN128FNC1, CodeTypeEnum.Ean128);
		}

		/// <summary>
		/// A type with no entry in the map, None included, makes the conversion throw
		/// InvalidOperationException before any renderer is returned.
		/// </summary>
		public static BarCode.BarCodeRenderer CreateBarCodeRenderer(string text, BarCodeEnum codeType, bool showText, float angle)
		{
			return new BarCode.BarCodeRenderer()
			{
				ShowText = showText,
				Text = text,
				CodeType = BarCodeEnumToCodeTypeEnum(codeType),
				Angle = angle
			};
		}

		public static double GetContentAutoWidth(RenderFragment rf, double height)
		{
			SizeF size;
			// If Measure fails, the method returns 0 instead of a size; a measured width is
			// converted from Document units through ToRU.
			if (((IBarCodeFragment)rf).BuildBarCode().Measure(out size))
				return rf.Document.ToRU(size.Width, UnitTypeEnum.Document);

			return 0.0;
		}

		public static double GetContentAutoHeight(RenderFragment rf, double width)
		{
			SizeF size;
			if (((IBarCodeFragment)rf).BuildBarCode().Measure(out size))
				return rf.Document.ToRU(size.Height, UnitTypeEnum.Document);

			return 0.0;
		}

		public static void GetContentAutoSize(RenderFragment rf, ref double width, ref double height)
		{
			SizeF size;
			// If measuring fails, both ref values are reset to zero rather than left as passed in.
			if (((IBarCodeFragment)rf).BuildBarCode().Measure(out size))
			{
				width = rf.Document.ToRU(size.Width, UnitTypeEnum.Document);
				height = rf.Document.ToRU(size.Height, UnitTypeEnum.Document);
			}
			else
			{
				width = 0.0;
				height = 0.0;
			}
		}

		public static void Draw(Graphics graphics, BarCode.BarCodeRenderer bcr, ImageAlign ia, Rectangle drawRect, Rectangle clipRect, EmfType emfType, bool stretchBarCodesAsImages)
		{
			SizeF barcodeSize;
			if (!bcr.Measure(out barcodeSize))
				return;

			// Scales from 300-per-inch units to device pixels; for example, a width of 600 at 96
			// dpi gives 600 / 300 * 96 = 192 px.
			barcodeSize.Width = barcodeSize.Width / 300.0f * graphics.DpiX;
			barcodeSize.Height = barcodeSize.Height / 300.0f * graphics.DpiY;

			// The image path runs only with the compatibility option on, and then only for tiling
			// or for stretching in a direction the renderer can't size itself, when the natural
			// size differs from the target by more than 1 px.
			if (stretchBarCodesAsImages &&
			(ia.TileHorz || ia.TileVert ||
			ia.StretchHorz && !bcr.SupportsWidth && Math.Abs(barcodeSize.Width - drawRect.Width) > 1 ||
			ia.StretchVert && !bcr.SupportsHeight && Math.Abs(barcodeSize.Height - drawRect.Height) > 1))
			{
				Image img = bcr.CreateImage(graphics, emfType);
				if (img != null)
				{
					try
					{
						GraphicsUtils.DrawImage(graphics, img, drawRect, clipRect, ia, null, false);
					}
					finally
					{
						img.Dispose();
					}
				}
			}
			else
			{
				// Rotated renderers keep their natural size. Otherwise the renderer height is set
				// back in 300-per-inch units; for example, 150 px at 96 dpi gives 468.75.
				if (ia.StretchVert && bcr.SupportsHeight && !bcr.Rotated)
				{
					barcodeSize.Height = drawRect.Height;
					bcr.Height = drawRect.Height / graphics.DpiY * 300.0f;
				}
				else
				{
					// Clearing the flag makes AlignImage place the barcode at its natural height
					// instead of a stretched one.
					ia.StretchVert = false;
				}

				if (ia.StretchHorz && bcr.SupportsWidth && !bcr.Rotated)
				{
					barcodeSize.Width = drawRect.Width;
					bcr.Width = drawRect.Width / graphics.DpiX * 300.0f;
				}
				else
				{
					ia.StretchHorz = false;
				}

				GraphicsUtils.ImageAlignInfo ai = GraphicsUtils.AlignImage(barcodeSize, ia, drawRect);

				Rectangle drawInner = drawRect;
				// Rounds the aligned bounds to whole pixels, only to test them against the clip
				// rectangle.
				drawInner.Offset(Utils.Round(ai.OffsetX), Utils.Round(ai.OffsetY));
				drawInner.Width = Utils.Round(barcodeSize.Width);
				drawInner.Height = Utils.Round(barcodeSize.Height);

				// The clip is intersected only when the barcode leaves clipRect; the finally block
				// restores the saved region and disposes it even if drawing throws.
				bool unclip = !clipRect.Contains(drawInner);
				Region oldClip = null;
				if (unclip)
				{
					oldClip = graphics.Clip;
					graphics.IntersectClip(clipRect);
				}

				try
				{
					bcr.Draw(graphics, drawRect.X + ai.OffsetX, drawRect.Y + ai.OffsetY);
				}
				finally
				{
					if (unclip)
					{
						graphics.Clip = oldClip;
						if (oldClip != null)
							oldClip.Dispose();
					}
				}
			}
		}

		public static void Draw(RenderFragment rf, Graphics graphics, DrawParams drawParams)
		{
			BarCode.BarCodeRenderer bcr = ((IBarCodeFragment)rf).BuildBarCode();
			ImageAlign ia = rf.RenderObject.Style.GetImageAlign(rf);

			Draw(graphics, bcr, ia, drawParams.DrawInnerPx, drawParams.ContentClip, rf.Document.EmfType, rf.Document.CompatibilityOptions.StretchBarCodesAsImages);
		}

		public static CodeTypeEnum BarCodeEnumToCodeTypeEnum(BarCodeEnum barcodeType)
		{
			CodeTypeEnum codeType;
			// Values missing from the map throw instead of falling back to a default.
			if (!s_InternalCodeTypeMap.TryGetValue(barcodeType, out codeType))
				throw new InvalidOperationException();

			return codeType;
		}

		public static bool IsBarcodeSupportedByOldEngine(BarCodeEnum barcodeType)
		{
			// None counts as supported even though the map holds no entry for it.
			return barcodeType == BarCodeEnum.None || s_InternalCodeTypeMap.ContainsKey(barcodeType);
		}

		public static BarcodeAlign ImageAlignVertToBarcodeAlign(ImageAlignVertEnum ia)
		{
			switch (ia)
			{
				case ImageAlignVertEnum.Top:
					return BarcodeAlign.Near;
				case ImageAlignVertEnum.Center:
					return BarcodeAlign.Center;
				case ImageAlignVertEnum.Bottom:
					return BarcodeAlign.Far;
				default:
					// Values outside the three known cases fall back to Near, the same as Top.
					return BarcodeAlign.Near;
			}
		}

		public static BarcodeAlign ImageAlignHorzToBarcodeAlign(ImageAlignHorzEnum ia)
		{
			switch (ia)
			{
				case ImageAlignHorzEnum.Left:
					return BarcodeAlign.Near;
				case ImageAlignHorzEnum.Center:
					return BarcodeAlign.Center;
				case ImageAlignHorzEnum.Right:
					return BarcodeAlign.Far;
				default:
					return BarcodeAlign.Near;
			}
		}
	}
}
