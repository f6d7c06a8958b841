/*
 * Loads skin images for each visual style from embedded resources, caches them, and cuts strip
 * images into per-state parts. GetInstance lazily creates one object per VisualStyle value and
 * keeps it for the life of the process. Each object caches whole images by name and their cut
 * parts by source image. The getters turn a state enum into an index into a strip whose part count
 * equals that enum's member count, and image cells can also supply mirrored parts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.GaldaZo;

internal class VisualStyleImages
{
  private static VisualStyleImages[] instances;
  private static string[] panelItemNames;
  private static int dropDownArrowStateCount;
  private static int imageSellaRexCount;
  private static int subMenuArrowStateCount;
  private static int toggleButtonStateCount;
  private Dictionary<string, Image> images;
  private Dictionary<Image, Image[]> imageParts;
  private VisualStyle visualStyle;
  private string resourcePrefix;

  /// <summary>
  /// Counts come from Enum.GetNames, so each state enum must be numbered 0 to n-1 without gaps, or
  /// the (int) casts used as indexes will not line up with the parts.
  /// </summary>
  static VisualStyleImages()
  {
    // Sized by the name count and indexed by (int)style, so VisualStyle values must also be
    // contiguous from 0.
    instances = new VisualStyleImages[Enum.GetNames(typeof (VisualStyle)).Length];
    panelItemNames = Enum.GetNames(typeof (VisualStyleImages.PanelItem));
    dropDownArrowStateCount = Enum.GetNames(typeof (DropDownArrowState)).Length;
    imageSellaRexCount = Enum.GetNames(typeof (ImageSellaRex)).Length;
    subMenuArrowStateCount = Enum.GetNames(typeof (SubMenuArrowState)).Length;
    toggleButtonStateCount = Enum.GetNames(typeof (ToggleButtonState)).Length;
  }

  internal static VisualStyleImages GetInstance(VisualStyle style)
  {
    VisualStyleImages instance = VisualStyleImages.instances[(int) style];
    if (instance == null)
    {
      instance = new VisualStyleImages(style);
      VisualStyleImages.instances[(int) style] = instance;
    }
    return instance;
  }

  private VisualStyleImages(VisualStyle style)
  {
    this.visualStyle = style;
    // Resource names are built as style name, dot, item name and ".png", for example
    // "Office.ToggleButton.png" for a style named Office.
    this.resourcePrefix = style.ToString() + ".";
    this.images = new Dictionary<string, Image>();
    this.imageParts = new Dictionary<Image, Image[]>();
  }

  private Image GetImage(string name)
  {
    Image image;
    bool flag = this.images.TryGetValue(name, out image);
    if (!flag)
    {
      image = InputUtil.GetImageFromResource(this.resourcePrefix + name + ".png");
      // Whatever the loader returns, including null, is stored, so each name is loaded at most
      // once.
      this.images.Add(name, image);
    }
    return image;
  }

  private Image GetPanelImage(PanelItem item)
  {
    return this.GetImage(VisualStyleImages.panelItemNames[(int) item]);
  }

  private Image GetImagePart(Image source, bool vertical, int index, int count)
  {
    if (source == null)
    {
      return null;
    }
    if (!this.imageParts.ContainsKey(source))
    {
      // The array holds count plain parts followed by count mirrored parts. It is sized by the
      // first caller for this source, so later callers must pass the same count.
      this.imageParts.Add(source, new Image[count*2]);
    }
    Image[] parts = this.imageParts[source];
    Image part = parts[index];
    if (part == null)
    {
      // Example: count 3 and index 4 cut part 1 of 3 and then mirror it.
      int lo = index < count ? index : index - count;
      part = vertical ? InputUtil.ExtractImageV(source, lo, count) : InputUtil.ExtractImageH(source, lo, count);
      if (index >= count)
      {
        part.RotateFlip(RotateFlipType.RotateNoneFlipX);
      }
      parts[index] = part;
    }
    return part;
  }

  internal Image GetDropDownArrow(DropDownArrowState state)
  {
    // The drop-down arrow strip is cut vertically; the other strips are cut horizontally.
    return this.GetImagePart(this.GetPanelImage(PanelItem.DropDownArrow), true, (int) state, VisualStyleImages.dropDownArrowStateCount);
  }

  internal Image GetImageCell(ImageSellaRex style, bool flipped = default(bool))
  {
    int index = (int) style;
    if (flipped)
    {
    // Flipped selects the mirrored half; for example, if ImageSellaRex had 4 members, style 2
    // flipped would give index 6.
    index += VisualStyleImages.imageSellaRexCount;
    }
    return this.GetImagePart(this.GetPanelImage(PanelItem.ImageCell), false, index, VisualStyleImages.imageSellaRexCount);
  }

  internal Image GetMenuPopupBackground()
  {
    // Returned whole, without slicing.
    return this.GetPanelImage(PanelItem.MenuPopupBackground);
  }

  internal Image GetMenuSeparator()
  {
    return this.GetPanelImage(PanelItem.MenuSeparator);
  }

  internal Image GetSubMenuArrow(SubMenuArrowState state)
  {
    return this.GetImagePart(this.GetPanelImage(PanelItem.SubMenuArrow), false, (int) state, VisualStyleImages.subMenuArrowStateCount);
  }

  internal Image GetToggleButton(ToggleButtonState state)
  {
    return this.GetImagePart(this.GetPanelImage(PanelItem.ToggleButton), false, (int) state, VisualStyleImages.toggleButtonStateCount);
  }

  private enum PanelItem
  {
    DropDownArrow,
    ImageCell,
    MenuPopupBackground,
    MenuSeparator,
    SubMenuArrow,
    ToggleButton,
  }
}
