/*
 * Fills the dropdown pane with one HTML item per bound item and returns the pane's size. Populate
 * copies layout settings from the combo onto the pane and asks CacheService whether its saved
 * items still fit. It reuses matching items, builds the rest, then either measures the pane or
 * takes the cached size. Measuring uses the combo window's device context, which is released
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
    internal class ComboBoxItemFactory
    {
        internal const string OneCharStringSubstitute = "A";
        private readonly ComboBoxPanelBase _pane;
        internal CacheService CacheService { get; } = new CacheService();

        public ComboBoxItemFactory(IComboItemsFactoryData comboBox, ComboBoxPanelBase pane)
        {
            _pane = pane;
            ComboBox = comboBox;
        }

        internal IComboItemsFactoryData ComboBox { get; }

        public Size Populate(int width)
        {
            _pane.Clear();

            Dictionary<string, Image> images = GetImages();
            // Cloned so that setting the hot style below leaves the combo's own default item style
            // unchanged.
            ComboBoxItemStyle itemStyle = ComboBox.Style.DefaultItem.Clone();
            UpdateItemStyle(itemStyle);
            IList boundItems = ComboBox.BoundItems;
            int count = boundItems.Count;

            string itemPattern = ComboBox.ActualHtmlPattern;
            string displayMember = ComboBox.ItemsDisplayMember;
            bool rightToLeft = ComboBox.IsRightToLeft;
            ComboItemMode itemMode = ComboBox.ItemMode;
            // Example: width 200 with padding 4 gives 192. A width of 0 or less gives -1, which
            // makes Measure size each item to its content.
            int itemWidth = width > 0 ? width - ComboBox.Style.Padding * 2 : -1;

            bool isDefaulItemRtlMode = ComboBox.IsRightToLeftItems 
                             && !rightToLeft 
                             && itemMode == ComboItemMode.Default;

            _pane.RightToLeft = rightToLeft;
            _pane.ItemWidth = itemWidth;
            _pane.Style.Padding = new Thickness(ComboBox.Style.Padding);
            _pane.ItemMode = itemMode;

            IntPtr comboHdc = Win32.GetWindowDC(ComboBox.Handle);

            try
            {
                // (off Win32 there is no window DC: the items are measured on the combo's graphics)
                using (Graphics graphics = comboHdc != IntPtr.Zero ? Graphics.FromHdc(comboHdc) : Graphics.FromHwnd(ComboBox.Handle))
                {
                    // Set before the cache check because IsCacheActual compares this value with
                    // the saved one.
                    _pane.MinItemHeight = CalcMinItemHeight(itemStyle, graphics);

                    if (!CacheService.IsCacheActual(_pane, ComboBox, count, images, itemStyle))
                    {
                        CacheService.ClearCache();
                    }
                    // With no items the loop never runs. Starting true makes Measure return the
                    // padded minimum item size instead of a size cached from an earlier list.
                    bool isRenderingRequired = count == 0;
                    for (int i = 0; i < count; i++)
                    {
                        string itemHtml = C1ComboBox.GetHtmlItem(boundItems[i], itemPattern, itemMode, displayMember);
                        ComboHtmlItem genItem = CacheService.GetItem(i, itemHtml);
                        if (genItem == null)
                        {
                            genItem = new ComboHtmlItem(itemStyle, ComboBox, i, images, rightToLeft);

                            // The item gets the raw pattern, and UpdateRtlText then fills it from
                            // the bound item. The cache stores whatever HTML the item holds
                            // afterwards.
                            if (isDefaulItemRtlMode)
                            {
                                genItem.Html = itemPattern;
                                genItem.UpdateRtlText(boundItems[i], null);
                            }
                            else
                            {
                                genItem.Html = itemHtml;
                            }
                            isRenderingRequired = true;
                            _pane.Children.Add(genItem);

                            CacheService.AddItem(genItem, genItem.Html, isDefaulItemRtlMode);
                        }
                        else
                        {
                            // A reused item gets the new style, drops its hot state and is marked
                            // clean, so it keeps its earlier layout.
                            genItem.Style = itemStyle;
                            int index = _pane.Children.Add(genItem);
                            _pane.Children[index].IsHot = false;
                            _pane.Children[index].SetDirty(false);
                        }
                    }

                    // Items are laid out again only when at least one is new.
                    if (isRenderingRequired)
                    {
                        _pane.Size = _pane.Measure(graphics);
                    }
                    else
                    {
                        _pane.Size = CacheService.GetPaneSize();
                        _pane.SetDirty(false);
                    }
                }
            }
            finally
            {
                Win32.ReleaseDC(ComboBox.Handle, comboHdc);
            }

            CacheService.SaveProperties(_pane, ComboBox, itemStyle);

            return _pane.Size;
        }

        /// <summary>
        /// Returns null when there is no image list or it is empty. Otherwise it returns a
        /// key-to-image copy.
        /// </summary>
        private Dictionary<string, Image> GetImages()
        {
            Dictionary<string, Image> images = null;

            if (ComboBox.ItemsImageList != null && ComboBox.ItemsImageList.Images.Count > 0)
            {
                images = new Dictionary<string, Image>();
                foreach (string key in ComboBox.ItemsImageList.Images.Keys)
                {
                    images[key] = ComboBox.ItemsImageList.Images[key];
                }
            }
            return images;
        }

        /// <summary>
        /// ComboBoxPanelBase.CheckMinHeight raises shorter items to this one-line height, unless
        /// the mode is Html or the item has an image.
        /// </summary>
        private int CalcMinItemHeight(Style itemStyle, Graphics g)
        {
            string pattern = "<div>{0}</div>";
            Element e = new HtmlElement(itemStyle, string.Format(pattern, OneCharStringSubstitute), false);
            e.Layout(g);
            return e.Height;
        }

        private void UpdateItemStyle(Style s)
        {
            s.Hot = ComboBox.Style.HotItem.Clone();
            // Keeps padding plus border equal in both states so content does not shift when an
            // item turns hot. For example, padding 3 and border 1 with a hot border of 2 give a
            // hot padding of 2.
            s.Hot.Padding = new Thickness(s.Padding.Left + s.Border.Left - s.Hot.Border.Left,
        s.Padding.Top + s.Border.Top - s.Hot.Border.Top,
        s.Padding.Right + s.Border.Right - s.Hot.Border.Right,
        s.Padding.Bottom + s.Border.Bottom - s.Hot.Border.Bottom);
        }
    }
}
