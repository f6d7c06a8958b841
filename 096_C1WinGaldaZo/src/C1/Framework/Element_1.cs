using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Framework;

namespace C1.Framework
{
  #region [Classes]

  /// <summary>
  /// Determines how alignment is performed on each element.
  /// </summary>
  [SmartAssembly.Attributes.DoNotObfuscateType()]
  enum Alignment : byte
  {
    /// <summary>
    /// Not set.
    /// </summary>
    NotSet,
    /// <summary>
    /// Content is placed on the near edge of the element. 
    /// In case of left to right flow direction it is left edge, otherwise it is right edge.
    /// </summary>
    Near,
    /// <summary>
    /// Content is placed on the far edge of the element. 
    /// In case of left to right flow direction it is right edge, otherwise it is left edge.
    /// </summary>
    Far,
    /// <summary>
    /// Content is placed on the center edge of the element. 
    /// </summary>
    Center,
    /// <summary>
    /// Alignment automatically provided by container if supported.
    /// </summary>
    Spread,
  }

  /// <summary>
  /// Gradient directions available to element styles.
  /// </summary>
  [SmartAssembly.Attributes.DoNotObfuscateType()]
  enum GradientMode : byte
  {
    /// <summary>
    /// No gradient is drawn.
    /// </summary>
    None,
    Horizontal,
    Vertical,
    DiagonalDown,
    DiagonalUp,
    /// <summary>
    /// The gradient spreads out from the center.
    /// </summary>
    Radial,
  }

  /// <summary>
  /// Determines how images are scaled in the case that the display area does not match the image size.
  /// </summary>
  [SmartAssembly.Attributes.DoNotObfuscateType()]
  enum ImageScaling : byte
  {
    /// <summary>
    /// Scale the background image such that it fills the form and does not clip.
    /// </summary>
    Clip,
    /// <summary>
    /// Scale the background image such that it fills the form. Clipping will result if the aspect ratio of the background image does not match the aspect ratio of the form.
    /// </summary>
    Stretch,
    /// <summary>
    /// Scale the background image such that the the entire image fits horizontally and vertically without losing any image, because if the original image is the same size as the display area, nothing occurs. But if the image is larger than the display area, the image is scaled so that the smallest size specified in the display area is matched to the element bounds (e.g. for an image 100x100 displayed in a display area 200x250, the image is scaled so that it is 200x200). When the image is scaled, the  aspect ratio of the image is preserved. If the aspect ratio of the image is different from the display area, the space around the image is not filled.
    /// </summary>
    Scale,
    /// <summary>
    /// Tile the background image. The pieces that are clipped are the same size as those seen if BackgroundImageScaling were set to None.
    /// </summary>
    Tile,
    /// <summary>
    /// Expand (or contract) and tile the background image so the output more closely approximates its display area and to maximize the tiled regions. The tiling factor determines the image size before it is tiled.
    /// </summary>
    TileStretch,
    /// <summary>
    /// Expand (or contract) and tile the background image so it fits horizontally (i.e., the top edge will consist of a single piece extended to the size of the background). The tiling factor determines the image size before it is tiled.
    /// </summary>
    TileStretchHorizontal,
    /// <summary>
    /// Expand (or contract) and tile the background image so it fits vertically (i.e., if the background image style is TileStretchVertically, the left edge will consist of a single piece extended to the size of the background). The tiling factor determines the image size before it is tiled.
    /// </summary>
    TileStretchVertical,
    /// <summary>
    /// Hide background image.
    /// </summary>
    Hide,
  }

  /// <summary>
  /// Bit flags, so several values can be combined; None means none are set.
  /// </summary>
  [Flags]
  [SmartAssembly.Attributes.DoNotObfuscateType()]
  enum StyleFlags : byte
  {
    None = 0,
    /// <summary>
    /// Enable page break before this element.
    /// </summary>
    PageBreakBefore = 0x0001,
    /// <summary>
    /// Enable page break after this element.
    /// </summary>
    PageBreakAfter = 0x0002
  }
  /// <summary>
  /// Describes allowed text orientation.
  /// </summary>
  [SmartAssembly.Attributes.DoNotObfuscateType()]
  enum TextDirection : byte
  {
    /// <summary>
    /// Text runs in the usual horizontal reading direction.
    /// </summary>
    Normal,
    /// <summary>
    /// Text is rotated to read upward.
    /// </summary>
    Up,
    /// <summary>
    /// Text is rotated to read downward.
    /// </summary>
    Down,
  }
  #endregion
}
