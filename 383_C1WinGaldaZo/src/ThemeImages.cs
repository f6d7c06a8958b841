/*
 * Lazily loads and caches theme images, with one instance per VisualStyle kept in a static array
 * indexed by the style's value. Each instance loads a panel image the first time it is requested,
 * naming it from the style name, the PanelItem name and ".png", and then caches it by key. Strip
 * images holding several states are cut into per-state images on demand and cached per strip. A
 * state index at or above the state count yields a horizontally mirrored copy. The public getters
 * pass the right PanelItem and enum member count into this path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using SmartAssembly.Attributes;

namespace C1.Win.GaldaZo
{
    internal class ThemeImages
    {
        #region Fields

        private static ThemeImages[] _cache;
        
        private static string[] _panelItemNames;
        private static int _dropDownArrowStateCount;
        private static int _imageSellaRexCount;
        private static int _subMenuArrowStateCount;
        private static int _toggleButtonStateCount;

        private Dictionary<string, Image> _images;
        private Dictionary<Image, Image[]> _stateImages;
        private VisualStyle _style;
        private string _themePrefix;

        #endregion

        #region Constructors

        /// <summary>
        /// Every count comes from Enum.GetNames. Indexing _cache by (int)visualStyle therefore
        /// assumes VisualStyle values run from 0 to count-1.
        /// </summary>
        static ThemeImages()
        {
            _cache = new ThemeImages[Enum.GetNames(typeof(VisualStyle)).Length];

            _panelItemNames = Enum.GetNames(typeof(PanelItem));
            _dropDownArrowStateCount = Enum.GetNames(typeof(DropDownArrowState)).Length;
            _imageSellaRexCount = Enum.GetNames(typeof(ImageSellaRex)).Length;
            _subMenuArrowStateCount = Enum.GetNames(typeof(SubMenuArrowState)).Length;
            _toggleButtonStateCount = Enum.GetNames(typeof(ToggleButtonState)).Length;
        }

        /// <summary>
        /// The first call for a style builds the instance and stores it; later calls return that
        /// same object and its caches.
        /// </summary>
        internal static ThemeImages GetInstance(VisualStyle visualStyle)
        {
            ThemeImages instance = _cache[(int)visualStyle];
            if (instance == null)
            {
                instance = new ThemeImages(visualStyle);
                _cache[(int)visualStyle] = instance;
            }

            return instance;
        }

        private ThemeImages(VisualStyle style)
        {
            _style = style;
            // A style named S gives prefix "S.", so the drop-down arrow is loaded as
            // "S.DropDownArrow.png".
            _themePrefix = style.ToString() + ".";

            _images = new Dictionary<string, Image>();
            _stateImages = new Dictionary<Image, Image[]>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Whatever the loader returns is stored, so each key is loaded at most once per instance.
        /// </summary>
        private Image GetImageByKey(string imageKey)
        {
            Image image = null;
            if (!_images.TryGetValue(imageKey, out image))
            {
                image = InputUtil.GetImageFromResource(_themePrefix + imageKey + ".png");
                _images.Add(imageKey, image);
            }
            return image;
        }

        private Image GetPanelItem(PanelItem item)
        {
            // Enum.GetNames orders names by value, and PanelItem values 0 to 5 match their array
            // positions, so the index yields the member's own name.
            return GetImageByKey(_panelItemNames[(int)item]);
        }

        /// <summary>
        /// The cache array has count*2 slots: the first half holds plain states and the second half
        /// mirrored ones. It is keyed by the strip image reference. With count 4 and state 6, pos
        /// becomes 2, slice 2 is cut from the strip, flipped along X and stored in slot 6.
        /// </summary>
        private Image GetStateImage(Image batchImage, bool isVerticalBatch, int state, int count)
        {
            if (batchImage == null)
            {
                return null;
            }
            if (!_stateImages.ContainsKey(batchImage))
            {
                _stateImages.Add(batchImage, new Image[count * 2]);
            }
            Image[] images = _stateImages[batchImage];
            Image image = images[state];
            if (image == null)
            {
                int pos = (state < count) ? state : state - count;
                // isVerticalBatch chooses whether the strip is cut with the vertical or the
                // horizontal extractor.
                image = isVerticalBatch ? InputUtil.ExtractImageV(batchImage, pos, count) : InputUtil.ExtractImageH(batchImage, pos, count);
                if (state >= count)
                {
                    image.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                images[state] = image;
            }

            return image;
        }

        internal Image GetDropDownArrow(DropDownArrowState state)
        {
            return GetStateImage(GetPanelItem(PanelItem.DropDownArrow), true, (int)state, _dropDownArrowStateCount);
        }

        /// <summary>
        /// isFlipY shifts the index into the mirrored half. With 3 styles, style 1 flipped becomes
        /// state 4.
        /// </summary>
        internal Image GetImageCell(ImageSellaRex style, bool isFlipY = false)
        {
            int state = (int)style;
            if (isFlipY)
            {
                state += _imageSellaRexCount;
            }
            return GetStateImage(GetPanelItem(PanelItem.ImageCell), false, state, _imageSellaRexCount);
        }

        internal Image GetMenuPopupBackground()
        {
            return GetPanelItem(PanelItem.MenuPopupBackground);
        }

        internal Image GetMenuSeparator()
        {
            return GetPanelItem(PanelItem.MenuSeparator);
        }

        internal Image GetSubMenuArrow(SubMenuArrowState state)
        {
            return GetStateImage(GetPanelItem(PanelItem.SubMenuArrow), false, (int)state, _subMenuArrowStateCount);
        }

        internal Image GetToggleButton(ToggleButtonState state)
        {
            return GetStateImage(GetPanelItem(PanelItem.ToggleButton), false, (int)state, _toggleButtonStateCount);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Member names double as resource keys through _panelItemNames, so renaming a member
        /// changes the file it loads.
        /// </summary>
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        [DoNotObfuscateType]
        private enum PanelItem
        {
            DropDownArrow = 0,
            ImageCell = 1,
            MenuPopupBackground = 2,
            MenuSeparator = 3,
            SubMenuArrow = 4,
            ToggleButton = 5,
        }

        #endregion
    }
}
