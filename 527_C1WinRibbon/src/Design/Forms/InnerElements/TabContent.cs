/*
 * Holds one tab's grid of icon buttons and decides which are shown. An icon is visible when its
 * width equals the selected size and, if any names are selected, its key is among them. Each
 * ApplyFilter overload stores one half of the filter and reapplies both halves, after which
 * PresetPanel rebuilds its grid from the visible buttons. Derived tabs fill the panel in
 * InitilizePanels, which the constructor calls after Owner is set; clicking a button passes a
 * clone of its icon to Owner.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    abstract class TabContent : IDisposable
    {
        private int _selectedSize;
        /// <summary>
        /// Starts at the ribbon's small image size; its height serves as the size filter until
        /// ApplyFilter(int) sets a nonzero value.
        /// </summary>
        private Size _defaultSize = RibbonConst.Ribbon_SmallImageSize;
        private IEnumerable<string> _selectedNames = new List<string>();

        public PresetPanel IconsPanel { get; } = new PresetPanel();

        internal TabContent(TabItem owner)
        {
            Owner = owner;
            // Virtual call from the constructor, so an override runs before the derived
            // constructor body and can rely only on Owner and the initialized fields.
            InitilizePanels();
        }

        #region IDisposable Support
        /// <summary>
        /// Disposes each icon button, if any were added, and then the panel's style.
        /// </summary>
        public void Dispose()
        {
            var icons = IconsPanel.Items;
            if(icons!=null)
            {
                foreach(var icon in icons)
                {
                    icon.Dispose();
                }
            }
            IconsPanel.Style?.Dispose();
        }
        #endregion

        protected TabItem Owner { get; }
        protected virtual void InitilizePanels()
        {
        }

        internal IEnumerable<string> GetVisibleItems()
        {
            return IconsPanel.Items.Where(x => x.Visible).Select(x => x.Icon.Key);
        }

        protected void Icon_Click(object sender, EventArgs e)
        {
            var button = sender as IconButtonElement;
            if (button != null)
            {
                Owner.RaiseSelectedIcon(button.Icon.GetClone());
            }
        }

        internal void ApplyFilter(IEnumerable<string> selectedNames)
        {
            _selectedNames = selectedNames;
            ApplyStyle();
        }

        internal void ApplyFilter(int selectedSize)
        {
            _selectedSize = selectedSize;
            ApplyStyle();
        }

        /// <summary>
        /// Example: with size 20 and the names {"Save"}, a 20-wide "Save" is shown, while a 16-wide
        /// "Save" and a 20-wide "Open" are hidden. With no names selected, every 20-wide icon is
        /// shown. Only the width is compared with the size.
        /// </summary>
        private void ApplyStyle()
        {
            if (IconsPanel.Items == null)
                return;
            var uniqueIcons = IconsPanel.Items.Where(x => x.Icon.Size.Width == SelectedSize).ToList();
            if (_selectedNames.Count() > 0)
                uniqueIcons = uniqueIcons.Where(x => _selectedNames.Contains(x.Icon.Key)).ToList();
            foreach (var item in IconsPanel.Items)
            {
                item.Visible = uniqueIcons.Contains(item);
            }
            IconsPanel.UpdateIcons();
        }

        /// <summary>
        /// Zero means no size has been chosen, so DefaultSize.Height is used instead.
        /// </summary>
        private int SelectedSize
        {
            get
            {
                if (_selectedSize == 0)
                    return DefaultSize.Height;
                else
                    return _selectedSize;
            }
        }

        internal Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
            // A changed default size also becomes the selected size through its width, which
            // reapplies the filter; setting an equal size does nothing.
            set
            {
                if(_defaultSize!= value)
                {
                    _defaultSize = value;
                    ApplyFilter(value.Width);
                }
            }
        }
    }

    /// <summary>
    /// Scrollable grid of icon buttons, rebuilt from the visible buttons on each update.
    /// </summary>
    class PresetPanel : BasePanel
    {
        private GridPanel _iconsPanel;
        private IconButtonElement[] _items;

        public PresetPanel()
        {
            _iconsPanel = new GridPanel();
            _iconsPanel.Style = new Style() { BackColor = Color.WhiteSmoke };
            ScrollBarPanel scroll = new ScrollBarPanel();
            scroll.ContentElement = _iconsPanel;
            Children.Add(scroll);
        }

        public void AddIcons(IconButtonElement[] icons)
        {
            _items = icons;
            UpdateIcons();
        }

        /// <summary>
        /// Clears cell contents, rows and columns, then places the visible buttons row by row in 20
        /// columns of 38-pixel cells. The row count is Count / 20 + 1: 45 visible buttons give 3
        /// rows (20, 20 and 5), exactly 40 give 3 rows with an empty last row, and 0 give one empty
        /// row.
        /// </summary>
        public void UpdateIcons()
        {
            foreach (Element item in _iconsPanel.Rows)
            {
                item.Children.Clear();
            }
            _iconsPanel.Rows.Clear();
            _iconsPanel.Columns.Clear();
            var visibleItems = Items.Where(x => x.Visible).ToList();
            int col = 20;
            int row = visibleItems.Count / col + 1;
            for (int i = 0; i < col; i++)
                _iconsPanel.Columns.Add(new GridColumn() { Width = 38 });
            for (int i = 0; i < row; i++)
                _iconsPanel.Rows.Add(new GridRow() { Height = 38 });
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < col; j++)
                {
                    if (j + i * col < visibleItems.Count)
                        _iconsPanel[i, j].Element = visibleItems[j + i * col];
                }
            }
        }

        public IEnumerable<IconButtonElement> Items => _items;

        /// <summary>
        /// Runs only when dirty: sizes to the parent, lays out the scroll area, then clears the
        /// flag.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                SizeToParent();
                LayoutChildren(g);
                SetDirty(false);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            // The scroll area's width is the grandparent's width minus the widths of the parent's
            // first two children, so this depends on that arrangement of siblings; its height is
            // the panel's own height, set by SizeToParent.
            var scrollWidth = Parent.Parent.Width - Parent.Children[0].Width - Parent.Children[1].Width;
            Element element = Children[0];
            element.Size = new Size(scrollWidth, Height);
            element.Layout(g);
        }
    }
}
