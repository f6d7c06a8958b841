/*
 * Builds the drop-down pane's item elements from the owner combo box's bound items and returns the
 * size the pane needs. Populate clears the pane, prepares one default item style with its hot
 * style and padding margins, then lays out a ComboHtmlItem per bound item on a Graphics made from
 * the owner's window DC. It gives plain text items at least the height of one character, tracks
 * the widest item and sums the heights. Afterwards the first and last items get the drop-down
 * padding as outer margins.
 */
using System.Collections;
using System.Collections.Generic;
using C1.Framework;
using C1.Framework.Html;
using C1.Win.GaldaZo.Design;
using Point=System.Drawing.Point;
using Rectangle=System.Drawing.Rectangle;
using Size=System.Drawing.Size;
using Graphics=System.Drawing.Graphics;
using Image=System.Drawing.Image;

namespace C1.Win.GaldaZo
{
    internal class ComboBoxItemFactory
    {
        private readonly C1ComboBox _owner;
        private readonly Element _pane;
        /// <summary>
        /// Height of one laid-out character in the item style; zero means not yet measured, and
        /// Populate resets it so each call measures again.
        /// </summary>
        private int _measureCharHeight;
        internal const string OneCharStringSubstitute = "A";

        public ComboBoxItemFactory(C1ComboBox comboBox, Element pane)
        {
            _pane = pane;
            _owner = comboBox;
        }

        public Size Populate()
        {
            _measureCharHeight = 0;
            _pane.RightToLeft = _owner.IsRightToLeft;
            IDictionary imageTable = null;
            // The image table is built only when the image list holds images; otherwise items
            // receive null.
            if (_owner.ItemsImageList != null && _owner.ItemsImageList.Images.Count > 0)
            {
                imageTable = new Dictionary<string, Image>();
                foreach (string key in _owner.ItemsImageList.Images.Keys)
                {
                    imageTable[key] = _owner.ItemsImageList.Images[key];
                }
            }

            int finalHeight = 0;
            // Starting at 1 keeps the width positive for an empty list: with TextSpacing 8 the
            // result is 1 + 16 + 8 = 25 wide and Padding*2 high.
            int finalWidth = 1;
            _pane.Children.Clear();
            const int imageWidth = 16;

            var defaultStyle = _owner.Style.DefaultItem.Clone();
            SetMargins(defaultStyle);

            // The DC is released in the finally block even if layout throws.
            var dc = Win32.GetWindowDC(_owner.Handle);
            int width;
            try
            {
                int i = 0;
                bool electedRightToLeft = _owner.IsRightToLeftItems;
                var boundItems = _owner.BoundItems;
                string itemHtmlPattern = _owner.ActualHtmlPattern;
                string itemDisplayMember = _owner.ItemsDisplayMember;
                bool isRightToLeft = _owner.IsRightToLeft;
                ComboItemMode itemMode = _owner.ItemMode;

                int textSpacing = _owner.Style.TextSpacing;
                // Reserves a 16-pixel image column plus text spacing, added to the widest item at
                // the end; a widest item of 100 with spacing 8 gives 124.
                width = imageWidth + textSpacing;

                int count = boundItems.Count;
                using (var g = Graphics.FromHdc(dc))
                {
                    for (int k = 0; k < count; k++)
                    {
                        string item = C1ComboBox.GetHtmlItem(boundItems[k], itemHtmlPattern, itemMode, itemDisplayMember);
                        var el = new ComboHtmlItem(defaultStyle, _owner, i++, imageTable, isRightToLeft);
                        // With right-to-left items on a left-to-right control in text mode, the
                        // element gets the raw pattern and UpdateRtlText fills it from the bound
                        // item.
                        if (electedRightToLeft && !isRightToLeft && itemMode == ComboItemMode.Text)
                        {
                            el.Html = itemHtmlPattern;
                            el.UpdateRtlText(boundItems[k], null);
                        }
                        else
                        {
                            el.Html = item;
                        }
                        el.Layout(g);
                        SetAutoHeight(el, defaultStyle, g);
                        el.HitTestable = true;
                        if (el.Bounds.Width > finalWidth)
                        {
                            finalWidth = el.Bounds.Width;
                        }
                        finalHeight += el.Bounds.Height;
                        _pane.Children.Add(el);
                    }
                    FixLastItemsSize();
                }
            }
            finally
            {
                Win32.ReleaseDC(_owner.Handle, dc);
            }
            // Padding is counted once above and once below the item stack.
            finalHeight += _owner.Style.Padding*2;
            return new Size(finalWidth + width, finalHeight);
        }

        private int GetHeightOfOneChar(Style style, Graphics g)
        {
            if (_measureCharHeight == 0)
            {
                var oneCharElement = new HtmlElement(style, string.Format("<div>{0}</div>", OneCharStringSubstitute), false);
                oneCharElement.Layout(g);
                _measureCharHeight = oneCharElement.Height;
            }
            return _measureCharHeight;
        }

        private void SetAutoHeight(ComboHtmlItem el, Style itemStyle, Graphics g)
        {
            int minHeight = GetHeightOfOneChar(itemStyle, g);
            // Only text-mode items without an image are raised to the one-character height;
            // turning AutoHeight off keeps later layout from recomputing it.
            if (el.Height < _measureCharHeight && el.Image == null && _owner.ItemMode != ComboItemMode.Html)
            {
                el.AutoHeight = false;
                el.Height = minHeight;
            }
        }

        /// <summary>
        /// Skips empty panes and zero padding; a single item gets padding on all sides, otherwise
        /// the first gets the top edge and the last the bottom edge.
        /// </summary>
        private void FixLastItemsSize()
        {
            if (_pane.Children == null 
                || _pane.Children.Count == 0
                || _owner.Style.Padding == 0)
            {
                return;
            }

            int padding = _owner.Style.Padding;

            if (_pane.Children.Count==1)
            {
                _pane.Children[0].Style.Margins = new Thickness(padding);
                _pane.Children[0].Style.Hot.Margins = _pane.Children[0].Style.Margins;
                return;
            }

            int lastIndex = _pane.Children.Count - 1;
            // Styles are cloned before margins change, so the edit stays on these two items rather
            // than on a style object they may share.
            _pane.Children[0].Style = _pane.Children[0].Style.Clone();
            _pane.Children[0].Style.Hot = _pane.Children[0].Style.Hot.Clone();
            _pane.Children[lastIndex].Style = _pane.Children[lastIndex].Style.Clone();
            _pane.Children[lastIndex].Style.Hot = _pane.Children[lastIndex].Style.Hot.Clone();

            _pane.Children[0].Style.Margins = new Thickness(padding, padding, padding, 0);
            _pane.Children[lastIndex].Style.Margins = new Thickness(padding, 0, padding, padding);

            // Hot margins copy the normal ones so a hovered item keeps the same bounds.
            _pane.Children[0].Style.Hot.Margins = _pane.Children[0].Style.Margins;
            _pane.Children[lastIndex].Style.Hot.Margins = _pane.Children[lastIndex].Style.Margins;
        }

        private void SetMargins(Style style)
        {
            // The hot style is cloned from the owner so padding margins set here do not alter the
            // owner's HotItem style.
            style.Hot = _owner.Style.HotItem.Clone();
            if (_owner.Style.Padding > 0)
            {
                style.Margins = new Thickness(_owner.Style.Padding, 0);
                style.Hot.Margins = style.Margins;
            }
        }
    }
}
