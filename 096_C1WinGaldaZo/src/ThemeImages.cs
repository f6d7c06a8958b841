/*
 * Builds one image loader per visual style, caches each embedded PNG it loads by name and cuts
 * single-state images out of strip images. GetInstance keeps one object per style in a static
 * array indexed by the style's integer value. Each image name is the name of a PanelItem member,
 * prefixed by the style name and followed by ".png". The state getters pass the strip, the
 * requested state's index and the count of that state enum's names to the InputUtil extract
 * helpers.
 */
namespace C1.Win.GaldaZo
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    internal class ThemeImages
    {
        private static ThemeImages[] sm_instances;

        private Dictionary<string, Image> m_cacheData;
        private static string[] s_images;
        private VisualStyle VisualStyle;
        private string m_resourceNamePrefix;
        private static int s_dropDownArrowStyleCount;
        private static int s_imageSellaRexCount;
        private static int s_subMenuArrowStyleCount;
        private static int s_toggleButtonStyleCount;

        static ThemeImages()
        {
            // Sized by the number of VisualStyle names, so GetInstance works only for styles whose
            // integer value is below that count.
            ThemeImages.sm_instances = new ThemeImages[Enum.GetNames(typeof(VisualStyle)).Length];

            // Maps each PanelItem value to its own name, e.g. PanelItem.ImageCell gives
            // "ImageCell", which serves as both cache key and resource name.
            ThemeImages.s_images = Enum.GetNames(typeof(PanelItem));
            ThemeImages.s_dropDownArrowStyleCount = Enum.GetNames(typeof(DropDownArrowState)).Length;
            ThemeImages.s_imageSellaRexCount = Enum.GetNames(typeof(ImageSellaRex)).Length;
            ThemeImages.s_subMenuArrowStyleCount = Enum.GetNames(typeof(SubMenuArrowState)).Length;
            ThemeImages.s_toggleButtonStyleCount = Enum.GetNames(typeof(ToggleButtonState)).Length;
        }

        /// <exclude />
        internal static ThemeImages GetInstance(VisualStyle visualStyle)
        {
            // The first request for a style creates and stores the instance; later requests get
            // the same object and its cache.
            ThemeImages result = ThemeImages.sm_instances[(int)visualStyle];
            if (result == null)
            {
                result = new ThemeImages(visualStyle);
                ThemeImages.sm_instances[(int)visualStyle] = result;
            }

            return result;
        }

        private ThemeImages(VisualStyle visualStyle)
        {
            this.VisualStyle = visualStyle;
            this.m_resourceNamePrefix = visualStyle.ToString() + ".";
            this.m_cacheData = new Dictionary<string, Image>();
        }

        private Image InternalGetImage(string imageName)
        {
            Image result = null;
            if (this.m_cacheData.TryGetValue(imageName, out result) == false)
            {
                // E.g. VisualStyle.Custom with DropDownArrow loads "Custom.DropDownArrow.png".
                // Whatever the lookup returns is cached under the name, so each name is looked up
                // at most once per instance.
                result = InputUtil.GetImageFromResource(this.m_resourceNamePrefix + imageName + ".png");
                this.m_cacheData.Add(imageName, result);
            }

            return result;
        }

        private Image GetImageByPanelItem(PanelItem panelItem)
        {
            return this.InternalGetImage(ThemeImages.s_images[(int)panelItem]);
        }

        /// <exclude />
        internal Image GetDropDownArrow(DropDownArrowState state)
        {
            Image dropDownArrowImage = this.GetImageByPanelItem(PanelItem.DropDownArrow);
            return InputUtil.ExtractImageV(
                dropDownArrowImage,
                (int)state,
                ThemeImages.s_dropDownArrowStyleCount);
        }

        /// <exclude />
        internal Image GetImageCell(ImageSellaRex style)
        {
            Image imageCellImage = this.GetImageByPanelItem(PanelItem.ImageCell);
            return InputUtil.ExtractImageH(
                imageCellImage,
                (int)style,
                ThemeImages.s_imageSellaRexCount);
        }

        /// <exclude />
        internal Image GetMenuPopupBackground()
        {
            return this.GetImageByPanelItem(PanelItem.MenuPopupBackground);
        }

        /// <exclude />
        internal Image GetMenuSeparator()
        {
            return this.GetImageByPanelItem(PanelItem.MenuSeparator);
        }

        /// <exclude />
        internal Image GetSubMenuArrow(SubMenuArrowState state)
        {
            Image subMenuArrow = this.GetImageByPanelItem(PanelItem.SubMenuArrow);
            return InputUtil.ExtractImageH(
                subMenuArrow,
                (int)state,
                ThemeImages.s_subMenuArrowStyleCount);
        }

        /// <exclude />
        internal Image GetToggleButton(ToggleButtonState state)
        {
            Image toggleButtonImage = this.GetImageByPanelItem(PanelItem.ToggleButton);
            return InputUtil.ExtractImageH(
                toggleButtonImage,
                (int)state,
                ThemeImages.s_toggleButtonStyleCount);
        }

        #region enum

        /// <exclude />
        private enum PanelItem
        {
            /// <exclude />
            DropDownArrow,

            /// <exclude />
            ImageCell,

            /// <exclude />
            MenuPopupBackground,

            /// <exclude />
            MenuSeparator,

            /// <exclude />
            SubMenuArrow,

            /// <exclude />
            ToggleButton,
        }

        #endregion enum
    }
}
