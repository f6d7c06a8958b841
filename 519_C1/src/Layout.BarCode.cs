/*
 * Connects render fragments to the barcode engine. A static table maps each supported BarCodeEnum
 * to the BarCodeKind used to build a BarCodeImage. The size and draw helpers cast the fragment to
 * BarCodeFragment, read its image size in 300-dpi units, and then either convert that size with
 * Document.ToRU or rescale it to the target Graphics resolution. The barcode is then drawn as
 * vector output, or as a rendered image when tiling or stretching requires it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using C1.FenleVel;
using C1.FenleVel.BarCode;

internal static class BarCodeHelper {
  /// <summary>
  /// Several enum values share one kind, e.g. all four Code 128 variants map to Brisaren28; any
  /// value missing here, None included, has no kind.
  /// </summary>
  private static readonly Dictionary<BarCodeEnum, BarCodeKind> _barCodeKinds;

  static BarCodeHelper() {
    _barCodeKinds = new Dictionary<BarCodeEnum, BarCodeKind>();

    _barCodeKinds.Add(BarCodeEnum.Ansi39, BarCodeKind.Code39);
    _barCodeKinds.Add(BarCodeEnum.Ansi39x, BarCodeKind.Code39);
    _barCodeKinds.Add(BarCodeEnum.Code39, BarCodeKind.Code39);
    _barCodeKinds.Add(BarCodeEnum.Code39x, BarCodeKind.Code39);
    _barCodeKinds.Add(BarCodeEnum.Code93, BarCodeKind.Code93);
    _barCodeKinds.Add(BarCodeEnum.Code93x, BarCodeKind.Code93);

    _barCodeKinds.Add(BarCodeEnum.Code_128_A, BarCodeKind.Brisaren28);
    _barCodeKinds.Add(BarCodeEnum.Code_128_B, BarCodeKind.Brisaren28);
    _barCodeKinds.Add(BarCodeEnum.Code_128_C, BarCodeKind.Brisaren28);
    _barCodeKinds.Add(BarCodeEnum.Code_128auto, BarCodeKind.Brisaren28);

    _barCodeKinds.Add(BarCodeEnum.Code_2_of_5, BarCodeKind.Code25);
    _barCodeKinds.Add(BarCodeEnum.Code25intlv, BarCodeKind.Code25);

    _barCodeKinds.Add(BarCodeEnum.Codabar, BarCodeKind.Codabar);

    _barCodeKinds.Add(BarCodeEnum.PostNet, BarCodeKind.Postnet);

    _barCodeKinds.Add(BarCodeEnum.EAN_13, BarCodeKind.Ean13);
    _barCodeKinds.Add(BarCodeEnum.EAN_8, BarCodeKind.Ean8);
    _barCodeKinds.Add(BarCodeEnum.UPC_A, BarCodeKind.UpcA);
    _barCodeKinds.Add(BarCodeEnum.UPC_E0, BarCodeKind.UpcE);
    _barCodeKinds.Add(BarCodeEnum.UCCEAN128, BarCodeKind.Gs1Part);
    _barCodeKinds.Add(BarCodeEnum.EAN128FNC1, BarCodeKind.Gs1Part);
  }

  /// <summary>
  /// Throws InvalidOperationException through GetBarCodeKind when barCodeType has no table entry.
  /// </summary>
  public static BarCodeImage CreateBarCodeInfo(string caption, C1.FenleVel.BarCode.BarCodeEnum barCodeType, bool showText, float textPosition) {
    return new BarCodeImage {ShowText = showText, Text = caption, Kind = GetBarCodeKind(barCodeType), TextPosition = textPosition};
  }

  /// <summary>
  /// rf must be a BarCodeFragment or the cast throws; when the image reports no size the result is
  /// 0 rather than an error.
  /// </summary>
  public static double GetBarCodeWidth(RenderFragment rf, double maxWidth) {
    SizeF imgSize;
    var brCache = (BarCodeFragment) rf;
    return brCache.GetBarCodeImage().GetImageSize(out imgSize) ? rf.Document.ToRU(imgSize.Width, UnitTypeEnum.Document) : 0;
  }

  public static double GetBarCodeHeight(RenderFragment rf, double maxHeight) {
    SizeF imgSize;
    var brCache = (BarCodeFragment) rf;
    return brCache.GetBarCodeImage().GetImageSize(out imgSize) ? rf.Document.ToRU(imgSize.Height, UnitTypeEnum.Document) : 0;
  }

  /// <summary>
  /// Same measurement as the two methods above in one call; both outputs become 0 when no size is
  /// available.
  /// </summary>
  public static void GetBarCodeSize(RenderFragment rf, ref double width, ref double height) {
    SizeF imgSize;
    var brCache = (BarCodeFragment)rf;
    if(brCache.GetBarCodeImage().GetImageSize(out imgSize)) {
      width = rf.Document.ToRU(imgSize.Width, UnitTypeEnum.Document);
      height = rf.Document.ToRU(imgSize.Height, UnitTypeEnum.Document);
    }else {
      width = 0;
      height = 0;
    }
  }

  /// <summary>
  /// Draws into the fragment's inner pixel rectangle, limited to its content clip, with the style's
  /// image alignment and the document's EMF type and stretch option.
  /// </summary>
  public static void DrawBarCodeFragment(RenderFragment rf, Graphics gr, DrawParams p) {
    var brCache = (BarCodeFragment) rf;
    ImageAlign imgAlign = rf.RenderObject.Style.GetImageAlign(rf);
    DrawBarCodeImage(gr, brCache.GetBarCodeImage(), imgAlign, p.DrawInnerPx, p.ContentClip, rf.Document.EmfType, rf.Document.CompatibilityOptions.StretchBarCodesAsImages);
  }

  public static void DrawBarCodeImage(Graphics gr, BarCodeImage bcp, ImageAlign imgAlign, Rectangle destRect, Rectangle clipRect, EmfType emfType, bool stretchAsImage) {
    SizeF imgSize;
    if(!bcp.GetImageSize(out imgSize)) return;
    // Rescales from 300 dpi to the device: a width of 600 at DpiX 96 becomes 600/300*96 = 192
    // pixels.
    imgSize.Width = imgSize.Width/300*gr.DpiX;
    imgSize.Height = imgSize.Height/300*gr.DpiY;

    //stretch as image makes sense when the image is stretched and width or height isn't proportional or the image is tiled
    //because stretching by GDI+ DrawImage is better than stretched as vector
    if(stretchAsImage && (imgAlign.TileHorz || imgAlign.TileVert || imgAlign.StretchHorz && !bcp.StretchedByWidth && Math.Abs(imgSize.Width - destRect.Width) > 1 || 
      imgAlign.StretchVert && !bcp.StretchedByHeight && Math.Abs(imgSize.Height - destRect.Height) > 1)) {
      // Rendered-image path, e.g. StretchHorz on a barcode that cannot stretch by width, 192 px
      // wide in a 300 px rectangle; GraphicsUtils.DrawImage applies the tiling or stretching, and
      // nothing is drawn if GetImage returns null.
      using (Image img = bcp.GetImage(gr, emfType)) {
        if(img != null) {
          try {
            GraphicsUtils.DrawImage(gr, img, destRect, clipRect, imgAlign, null, false);
          }
          finally {
            img.Dispose();
          }
        }          
      }
      return;
    }
    // Vertical stretch is honoured only when the barcode stretches by height itself and is not
    // Is2DAutoChecksum; ResolvedHeight goes back in 300-dpi units, e.g. 192 px at DpiY 96 gives
    // 600. Otherwise StretchVert is cleared so GetImagePos places the natural height by alignment.
    if(imgAlign.StretchVert && bcp.StretchedByHeight && !bcp.Is2DAutoChecksum) {
      imgSize.Height = destRect.Height; //stretch when barcode has been already stretched, visible width can't be stretched
      bcp.ResolvedHeight = destRect.Height/gr.DpiY*300;
    }
    else {
      imgAlign.StretchVert = false;
    }
    // Same rule horizontally, using StretchedByWidth and ResolvedWidth.
    if(imgAlign.StretchHorz && bcp.StretchedByWidth && !bcp.Is2DAutoChecksum) {
      imgSize.Width = destRect.Width; //vice versa
      bcp.ResolvedWidth = destRect.Width/gr.DpiX*300; 
    }
    else {
      imgAlign.StretchHorz = false;
    }

    // Offset of the barcode inside destRect for this alignment; clip is the rounded area the
    // barcode will cover.
    GraphicsUtils.XY ofs = GraphicsUtils.GetImagePos(imgSize, imgAlign, destRect);
    Rectangle clip = destRect;
    clip.Offset(Utils.Round(ofs.X), Utils.Round(ofs.Y));
    clip.Width = Utils.Round(imgSize.Width);
    clip.Height = Utils.Round(imgSize.Height);

    //clipping image by render fragment clip region
    bool changeGfxClip = !clipRect.Contains(clip);
    Region gfxClip = null;
    if(changeGfxClip) {
      gfxClip = gr.Clip;
      gr.IntersectClip(clipRect);
    }
    try {
      bcp.DrawBarCodeImage(gr, destRect.X + ofs.X, destRect.Y + ofs.Y);
    }
    finally {
      if(changeGfxClip) {          
        gr.Clip = gfxClip;
        if(gfxClip != null) gfxClip.Dispose();
      }
    }
  }

  public static BarCodeKind GetBarCodeKind(BarCodeEnum barCodeType) {
    BarCodeKind kind;
    if(!_barCodeKinds.TryGetValue(barCodeType, out kind))
      throw new InvalidOperationException();
    return kind;
  }

  /// <summary>
  /// None counts as supported here although GetBarCodeKind throws for it, so None needs handling
  /// before a kind is requested.
  /// </summary>
  public static bool IsBarCodeSupported(BarCodeEnum barCodeType) {
    return barCodeType == BarCodeEnum.None || _barCodeKinds.ContainsKey(barCodeType);
  }

  /// <summary>
  /// Top and any other value map to Near.
  /// </summary>
  public static AlignmentPosition ToVertAlignment(ImageAlignVertEnum align) {
    switch(align) {
      case ImageAlignVertEnum.Center:
        return AlignmentPosition.Center;
      case ImageAlignVertEnum.Bottom:
        return AlignmentPosition.Far;
      default:
        return AlignmentPosition.Near;
    }
  }

  /// <summary>
  /// Left and any other value map to Near.
  /// </summary>
  public static AlignmentPosition ToHorzAlignment(ImageAlignHorzEnum align) {
    switch(align) {
      case ImageAlignHorzEnum.Center:
        return AlignmentPosition.Center;
      case ImageAlignHorzEnum.Right:
        return AlignmentPosition.Far;
      default:
        return AlignmentPosition.Near;
    }
  }
}
