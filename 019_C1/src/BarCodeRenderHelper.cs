/*
 * Maps barcode types to renderer encodings, builds BarcodeRenderer objects and measures and draws
 * them for render fragments. Size queries read the renderer held by the fragment and convert its
 * size with the document's ToRU. Drawing first scales the renderer's size to the target DPI. It
 * then either draws the code as a stretched or tiled image, or draws it directly at a computed
 * origin, narrowing the clip only when the code would spill outside the clip rectangle. The
 * alignment helpers turn image alignment enums into Near, Center or Far.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.TalleRen;
using C1.FenleVel;

internal static class BarCodeRenderHelper
{
	/// <summary>
	/// Several barcode types share one encoding; for example, Ansi39, Ansi39x, Code39 and Code39x
	/// all map to Code39.
	/// </summary>
	private static System.Collections.Generic.Dictionary<BarCodeEnum, BarCodeEncoding> _encodingTypeMap;

	static BarCodeRenderHelper()
	{
		_encodingTypeMap = new System.Collections.Generic.Dictionary<BarCodeEnum, BarCodeEncoding>();

		_encodingTypeMap.Add(BarCodeEnum.Ansi39, BarCodeEncoding.Code39);
		_encodingTypeMap.Add(BarCodeEnum.Ansi39x, BarCodeEncoding.Code39);
		_encodingTypeMap.Add(BarCodeEnum.Code39, BarCodeEncoding.Code39);
		_encodingTypeMap.Add(BarCodeEnum.Code39x, BarCodeEncoding.Code39);
		_encodingTypeMap.Add(BarCodeEnum.Code93, BarCodeEncoding.Code93);
		_encodingTypeMap.Add(BarCodeEnum.Code93x, BarCodeEncoding.Code93);
		_encodingTypeMap.Add(BarCodeEnum.Code_128_A, BarCodeEncoding.Brisaren28);
		_encodingTypeMap.Add(BarCodeEnum.Code_128_B, BarCodeEncoding.Brisaren28);
		_encodingTypeMap.Add(BarCodeEnum.Code_128_C, BarCodeEncoding.Brisaren28);
		_encodingTypeMap.Add(BarCodeEnum.Code_128auto, BarCodeEncoding.Brisaren28);
		_encodingTypeMap.Add(BarCodeEnum.Code_2_of_5, BarCodeEncoding.Code25);
		_encodingTypeMap.Add(BarCodeEnum.Code25intlv, BarCodeEncoding.Code25);
		_encodingTypeMap.Add(BarCodeEnum.Codabar, BarCodeEncoding.Codabar);
		_encodingTypeMap.Add(BarCodeEnum.PostNet, BarCodeEncoding.PostNet);
		_encodingTypeMap.Add(BarCodeEnum.EAN_13, BarCodeEncoding.EAN13);
		_encodingTypeMap.Add(BarCodeEnum.EAN_8, BarCodeEncoding.EAN8);
		_encodingTypeMap.Add(BarCodeEnum.UPC_A, BarCodeEncoding.UPCA);
		_encodingTypeMap.Add(BarCodeEnum.UPC_E0, BarCodeEncoding.UPCE);
		_encodingTypeMap.Add(BarCodeEnum.UCCEAN128, BarCodeEncoding.UCCEAN128);
		_encodingTypeMap.Add(BarCodeEnum.EAN128FNC1, BarCodeEncoding.UCCEAN128);
	}

	/// <summary>
	/// Kind is set through GetEncoding, so an unmapped barcode type throws before any renderer is
	/// returned.
	/// </summary>
	public static BarcodeRenderer CreateBarCode(string text, BarCodeEnum barCodeType, bool group, float widthMM)
	{
		return new BarcodeRenderer()
		{
			AllowOverflow = group,
			Text = text,
			Kind = GetEncoding(barCodeType),
			Rotation = widthMM
		};
	}

	/// <summary>
	/// The renderer's size is converted from Document units with ToRU. The result is 0 when the
	/// renderer cannot report a size.
	/// </summary>
	public static double GetImageWidth(RenderFragment fragment, double refValuePu)
	{
		SizeF sizeDc;
		BarcodeRenderer bcUtil = ((FragmentImageHost)fragment).GetPage();
		if (bcUtil.TryGetSize(out sizeDc))
			return fragment.Document.ToRU(sizeDc.Width, UnitTypeEnum.Document);
		return 0;

	}

	public static double GetImageHeight(RenderFragment fragment, double refValuePu)
	{
		SizeF sizeDc;
		BarcodeRenderer bcUtil = ((FragmentImageHost)fragment).GetPage();
		if (bcUtil.TryGetSize(out sizeDc))
			return fragment.Document.ToRU(sizeDc.Height, UnitTypeEnum.Document);
		return 0;
	}

	/// <summary>
	/// Either both values are set from the renderer's size, or both are set to 0.
	/// </summary>
	public static void GetImageSize(RenderFragment fragment, ref double width, ref double height)
	{
		SizeF sizeDc;
		BarcodeRenderer bcUtil = ((FragmentImageHost)fragment).GetPage();
		if (bcUtil.TryGetSize(out sizeDc))
		{
			width = fragment.Document.ToRU(sizeDc.Width, UnitTypeEnum.Document);
			height = fragment.Document.ToRU(sizeDc.Height, UnitTypeEnum.Document);
			return;
		}
		width = 0;
		height = 0;
	}

	public static void DrawBarCodeImage(Graphics graphics, BarcodeRenderer bcUtil, ImageAlign imageAlign, Rectangle rcAlign, Rectangle rcClip, EmfType emfType, bool stretchBarCodesAsImages)
	{
		SizeF barCodeSizeDx;
		if (!bcUtil.TryGetSize(out barCodeSizeDx))
			return;

		//Scale origins to the graphics dpi
		barCodeSizeDx.Width = barCodeSizeDx.Width / 300 * graphics.DpiX;
		barCodeSizeDx.Height = barCodeSizeDx.Height / 300 * graphics.DpiY;
		
		//If need stretching cannot use metafile
		Image bcImage;
		// The code is drawn as an image when the compatibility option is on and tiling is
		// requested. It is also drawn as an image when a requested stretch would change that side
		// by more than one pixel and the matching HasBorder or HasFill check is false.
		if (stretchBarCodesAsImages
			&& ((imageAlign.TileHorz || imageAlign.TileVert ||
				(imageAlign.StretchHorz && !bcUtil.HasBorder && Math.Abs(barCodeSizeDx.Width - rcAlign.Width) > 1)
				|| (imageAlign.StretchVert && !bcUtil.HasFill && Math.Abs(barCodeSizeDx.Height - rcAlign.Height) > 1))
			))
		{
			using (bcImage = bcUtil.CreateImage(graphics, emfType))
			{
				if (bcImage != null)
				{
					GraphicsUtils.DrawImage(graphics, bcImage, rcAlign, rcClip, imageAlign, null, false);
				}
			}

			return;
		}

		// Vertical stretch is kept only when HasFill is set and the code is not rotated. Trailing
		// then receives the target height scaled back by the same factor; for example, 192 px at
		// DpiY 96 gives 600.
		if (!imageAlign.StretchVert || !bcUtil.HasFill || bcUtil.IsRotated)
		{
			imageAlign.StretchVert = false;
		}
		else
		{
			barCodeSizeDx.Height = rcAlign.Height;
			bcUtil.Trailing = rcAlign.Height / graphics.DpiY * 300;
		}
		// Horizontal stretch is handled the same way, but it depends on HasBorder and sets Leading
		// from the target width.
		if (!imageAlign.StretchHorz || !bcUtil.HasBorder | bcUtil.IsRotated)
		{
			imageAlign.StretchHorz = false;
		}
		else
		{
			barCodeSizeDx.Width = rcAlign.Width;
			bcUtil.Leading = rcAlign.Width / graphics.DpiX * 300;
		}

		// The origin is the offset inside rcAlign where a code of barCodeSizeDx should start under
		// the adjusted alignment.
		GraphicsUtils.ImageLayoutInfo barCodeOrigin = GraphicsUtils.GetImageOrigin(barCodeSizeDx, imageAlign, rcAlign);

		//Define where the image should be drawn at graphics
		Rectangle rcBarCode = rcAlign;
		// rcBarCode is built with rounded values and is only used to test whether the code fits
		// inside rcClip.
		rcBarCode.Offset(Utils.Round(barCodeOrigin.OriginX), Utils.Round(barCodeOrigin.OriginY));
		//Scale shape to the dpi
		rcBarCode.Width = Utils.Round(barCodeSizeDx.Width);
		rcBarCode.Height = Utils.Round(barCodeSizeDx.Height);

		//Check if need to restrict drawing to area
		bool restrictClip = !rcClip.Contains(rcBarCode);

		Region saveDc = null;
		// The caller's clip is saved and intersected only when the code would cross rcClip. The
		// saved region is restored and disposed in finally, even if drawing throws.
		if (restrictClip)
		{
			saveDc = graphics.Clip;
			graphics.IntersectClip(rcClip);
		}
		try
		{
			//Draw code at graphics
			bcUtil.TryDraw(graphics, rcAlign.X + barCodeOrigin.OriginX, rcAlign.Y + barCodeOrigin.OriginY);
		}
		finally
		{
			if (restrictClip)
			{
				graphics.Clip = saveDc;
				if (saveDc != null)
				{
					saveDc.Dispose();
				}
			}
		}
		
	}

	public static void DrawBarCode(RenderFragment f, Graphics graphics, DrawParams dp)
	{
		BarcodeRenderer bcUtil = ((FragmentImageHost)f).GetPage();
		ImageAlign imageAlign = f.RenderObject.Style.GetFullLightWeightImageAlign(f);
		// The code is aligned within the fragment's inner rectangle and clipped to its content
		// clip.
		DrawBarCodeImage(graphics, bcUtil, imageAlign, dp.DrawInnerPx, dp.ContentClip, f.Document.EmfType, f.Document.CompatibilityOptions.StretchBarCodesAsImages);
	}


	/// <summary>
	/// Encoding type from barcode one.
	/// </summary>
	/// <param name="barCodeType">Original encoding type.</param>
	public static BarCodeEncoding GetEncoding(BarCodeEnum barCodeType)
	{
		BarCodeEncoding encodingType;
		// Any barcode type without a map entry throws InvalidOperationException.
		if (!_encodingTypeMap.TryGetValue(barCodeType, out encodingType))
			throw new InvalidOperationException();

		return encodingType;
	}

	public static bool IsSupported(BarCodeEnum type)
	{
		// The default enum value counts as supported whether or not the map has an entry for it.
		return type == default(BarCodeEnum) || _encodingTypeMap.ContainsKey(type);
	}

	public static Alignment ToVerticalAlign(ImageAlignVertEnum self)
	{
		// Center maps to Center and Bottom maps to Far; Top and any other value map to Near.
		switch (self)
		{
			case ImageAlignVertEnum.Center:
				return Alignment.Center;
			case ImageAlignVertEnum.Bottom:
				return Alignment.Far;
			default:
				return Alignment.Near;
		}
	}

	public static Alignment ToHorizontalAlign(ImageAlignHorzEnum self)
	{
		switch (self)
		{
			case ImageAlignHorzEnum.Center:
				return Alignment.Center;
			case ImageAlignHorzEnum.Right:
				return Alignment.Far;
			default:
				return Alignment.Near;
		}
	}
}
