/*
 * Keeps dropdown items built in an earlier population, keyed by index, along with the pane and
 * combo settings they were built under. The factory first calls IsCacheActual and clears the cache
 * on a mismatch. It then tries GetItem for each index and stores rebuilt items with AddItem.
 * SaveProperties must run after the pane is measured, so the next check compares against that
 * pass's settings and size.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;
namespace C1.Win.GaldaZo
{
    internal class CacheService
    {
        /// <summary>
        /// Maps a bound-list index to the item built for it and the HTML it came from. AddItem
        /// replaces any entry already stored at that index.
        /// </summary>
        private readonly Dictionary<int, CachedItem> _caсhe = new Dictionary<int, CachedItem>();

        private bool _rtl;
        private int _minItemHeight;
        private int _itemWidth;
        private Thickness _paneThickness;
        private ComboItemMode _itemMode;
        /// <summary>
        /// Pane size from the last population. GetPaneSize returns it when no item had to be
        /// rebuilt.
        /// </summary>
        private Size _panelSize = Size.Empty;
        private ComboBoxItemStyle _itemStyle;

        private string _actualHtmlPattern;
        private string _itemsDisplayMember;
        private bool _isDefaulItemRtlMode;
        public void SaveProperties(ComboBoxPanelBase comboPane, IComboItemsFactoryData comboBox, ComboBoxItemStyle itemStyle)
        {
            _rtl = comboPane.RightToLeft;
            _minItemHeight = comboPane.MinItemHeight;
            _itemWidth = comboPane.ItemWidth;
            _paneThickness = comboPane.Style.Padding;
            _itemMode = comboPane.ItemMode;
            _panelSize = comboPane.Size;
            _itemStyle = itemStyle;
            
            _actualHtmlPattern = comboBox.ActualHtmlPattern;
            _itemsDisplayMember = comboBox.ItemsDisplayMember;
            _isDefaulItemRtlMode = comboBox.IsRightToLeftItems 
                                                              && !_rtl 
                                                              && _itemMode == ComboItemMode.Default;
        }

        public void AddItem(ComboHtmlItem htmlItem, string html, bool isDefaulItemRtlMode)
        {
            if (_caсhe.ContainsKey(htmlItem.Index)) _caсhe.Remove(htmlItem.Index);
            _caсhe.Add(htmlItem.Index, new CachedItem{Item = htmlItem, IsDefaulItemRtlMode = isDefaulItemRtlMode, Html = html});
        }

        public ComboHtmlItem GetItem(int i, string value)
        {
            // A hit needs both the index and the exact HTML text. A changed value at the same
            // index returns null, so the caller rebuilds that item.
            if (_caсhe.ContainsKey(i) && _caсhe[i].Html == value)
            {
                return _caсhe[i].Item;
            }
            return null;
        }

        public Size GetPaneSize()
        {
            return _panelSize;
        }

        public bool IsCacheActual(ComboBoxPanelBase comboPane, IComboItemsFactoryData comboBox, int count, Dictionary<string, Image> images, ComboBoxItemStyle itemStyle)
        {
            // Auto-suggest mode and any item images both force a full rebuild.
            if (comboBox.InAutoSuggestMode) return false;

            if (images != null && images.Count > 0) return false;
            var isDefaulItemRtlMode = comboBox.IsRightToLeftItems 
                && !comboPane.RightToLeft 
                && comboBox.ItemMode == ComboItemMode.Default;
            // The item count must equal the number of cached entries, so growing a list from 5 to
            // 6 items invalidates the whole cache.
            return count == _caсhe.Count
                   && _actualHtmlPattern == comboBox.ActualHtmlPattern
                   && _itemsDisplayMember == comboBox.ItemsDisplayMember
                   && _rtl == comboPane.RightToLeft
                   && _minItemHeight == comboPane.MinItemHeight 
                   && _itemWidth == comboPane.ItemWidth 
                   && _paneThickness == comboPane.Style.Padding 
                   && _itemMode == comboPane.ItemMode
                   && !HasStylesChanged(itemStyle, _itemStyle)
                   && _isDefaulItemRtlMode == isDefaulItemRtlMode;
        }

        public void ClearCache()
        {
            _caсhe.Clear();
        }

        /// <summary>
        /// Treats a null saved font as a change, just like a differing border, padding, word wrap
        /// or font.
        /// </summary>
        private bool HasStylesChanged(ComboBoxItemStyle firstStyle, ComboBoxItemStyle secondStyle)
        {
            return
                firstStyle.Border != secondStyle.Border 
                || firstStyle.Padding != secondStyle.Padding 
                || firstStyle.WordWrap != secondStyle.WordWrap
                || (secondStyle.Font == null || !secondStyle.Font.Equals(firstStyle.Font));
        }
    }
}
