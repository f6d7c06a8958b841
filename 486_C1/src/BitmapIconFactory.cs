/*
 * Builds the bitmap icon gallery from preset images at three sizes. For each size requested from
 * PresetImageManager (16, 20 and 32), every preset image becomes a C1BitmapIcon with the matching
 * ribbon image size and a preset image-list name. Each icon is wrapped in a RadioIconElement wired
 * to OnItemClick. The three lists are then combined and added to the gallery panel in small,
 * medium, large order.
 */
using C1.Framework;
using C1.Win.Ribbon;
using System.Collections.Generic;
using System.Linq;

internal class BitmapIconFactory : GalleryBase
{
    internal BitmapIconFactory(IconKindPage page) : base(page)
    {
    }

    protected override void InitializeItems()
    {
        List<PresetImageInfo> smallPresetImages = PresetImageManager.GetPresetImages(16).ToList();

        var listSmall = smallPresetImages.Select(x =>
        {
            var bitmapIcon = new C1BitmapIcon { ImageIndex = x.ImageIndex, Source = x.Image };
            var size = RibbonConst.Ribbon_SmallImageSize;
            bitmapIcon.Size = size;
            bitmapIcon.ImageKey = x.ToString();
            // IconSetView.ResolveBitmapSource matches this image-list name to reload Source from
            // PresetImageManager by the icon's width, so the name must stay in step with the size
            // set just above.
            bitmapIcon.ImageList = "Preset_SmallImages";
            return bitmapIcon;
        }).Select(x => new RadioIconElement(x)).ToList();
        listSmall.ForEach(x => x.Click += this.OnItemClick);

        var mediumPresetImages = PresetImageManager.GetPresetImages(20).ToList();

        var listMedium = mediumPresetImages.Select(x =>
        {
            var bitmapIcon = new C1BitmapIcon { ImageIndex = x.ImageIndex, Source = x.Image };
            var size = RibbonConst.Ribbon_MediumImageSize;
            bitmapIcon.Size = size;

            bitmapIcon.ImageKey = x.ToString();
            bitmapIcon.ImageList = "Preset_MediumImages";
            return bitmapIcon;
        }).Select(x => new RadioIconElement(x)).ToList();

        listMedium.ForEach(x => x.Click += this.OnItemClick);

        var largePresetImages = PresetImageManager.GetPresetImages(32).ToList();

        var listLarge = largePresetImages.Select(x =>
        {
            var bitmapIcon = new C1BitmapIcon { ImageIndex = x.ImageIndex, Source = x.Image };
            var size = RibbonConst.Ribbon_LargeImageSize;
            bitmapIcon.Size = size;

            bitmapIcon.ImageKey = x.ToString();
            bitmapIcon.ImageList = "Preset_LargeImages";
            return bitmapIcon;
        }).Select(x => new RadioIconElement(x)).ToList();

        listLarge.ForEach(x => x.Click += this.OnItemClick);

        List<RadioIconElement> all = listSmall.Union(listMedium).Union(listLarge).ToList();

        Panel.AddRange(all.ToArray());
    }
}
