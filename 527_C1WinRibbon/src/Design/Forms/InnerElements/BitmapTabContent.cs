/*
 * Fills the bitmap tab's icon panel with the preset images PresetImageManager returns when asked
 * for items at 16, 20 and 32. Each item becomes a C1BitmapIcon carrying the preset image, its
 * index, the ribbon's matching small, medium or large size, a key from the item's string form and
 * a preset image-list name; each icon is then wrapped in an IconButtonElement whose Click goes to
 * the base class's Icon_Click. The image-list names written here are the strings
 * IconSetViewer.InitBitmapIcon recognises when it restores a missing Source from
 * PresetImageManager.
 */
using C1.Framework;
using System.Drawing;
using System.Linq;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class BitmapTabContent : TabContent
    {
        internal BitmapTabContent(TabItem owner) : base(owner) { }

        protected override void InitilizePanels()
        {
            // The three blocks differ only in the requested size, the ribbon size constant and the
            // image-list name; changing a name here breaks the lookup IconSetViewer performs by
            // that name.
            var smallImageItems = PresetImageManager.GetImageItems(16).ToList()
                                                        .Select(x =>
                                                        {
                                                            var result = new C1BitmapIcon
                                                            {
                                                                ImageIndex = x.ImageIndex,
                                                                Source = x.Image,
                                                                Size = RibbonConst.Ribbon_SmallImageSize,
                                                                ImageKey = x.ToString(),
                                                                ImageList = "Preset_SmallImages"
                                                            };
                                                            return result;
                                                        })
                                                        .Select(x => new IconButtonElement(x))
                                                        .ToList();
            // Handlers are attached per button, since each element raises its own Click.
            smallImageItems.ForEach(x => x.Click += Icon_Click);

            var mediumImageItems = PresetImageManager.GetImageItems(20).ToList()
                                                        .Select(x =>
                                                        {
                                                            var result = new C1BitmapIcon
                                                            {
                                                                ImageIndex = x.ImageIndex,
                                                                Source = x.Image,
                                                                Size = RibbonConst.Ribbon_MediumImageSize,
                                                                ImageKey = x.ToString(),
                                                                ImageList = "Preset_MediumImages"
                                                            };
                                                            return result;
                                                        })
                                                        .Select(x => new IconButtonElement(x))
                                                        .ToList();
            mediumImageItems.ForEach(x => x.Click += Icon_Click);

            var largeImageItems = PresetImageManager.GetImageItems(32).ToList()
                                                        .Select(x =>
                                                        {
                                                            var result = new C1BitmapIcon
                                                            {
                                                                ImageIndex = x.ImageIndex,
                                                                Source = x.Image,
                                                                Size = RibbonConst.Ribbon_LargeImageSize,
                                                                ImageKey = x.ToString(),
                                                                ImageList = "Preset_LargeImages"
                                                            };
                                                            return result;
                                                        })
                                                        .Select(x => new IconButtonElement(x))
                                                        .ToList();
            largeImageItems.ForEach(x => x.Click += Icon_Click);

            // Union keeps the order small, medium, large and drops any element that compares equal
            // to an earlier one under its Equals.
            var presetPack = smallImageItems.Union(mediumImageItems).Union(largeImageItems);

            // All three sizes go to the panel in one call; narrowing them by size is left to the
            // content's ApplyFilter.
            IconsPanel.AddIcons(presetPack.ToArray());
        }
    }
}
