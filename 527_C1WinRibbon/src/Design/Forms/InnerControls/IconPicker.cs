/*
 * Builds a designer view for choosing an icon: a tab header row across the top, a size filter
 * above the right column, and below them a details panel, a name filter and the current tab's icon
 * panel side by side. Three tabs (bitmap, path, font) are made once and wired so that choosing a
 * tab calls SelectTab and choosing an icon refreshes the details panel. Both filter handlers act
 * on _selectedTab, so the constructor selects the first tab before anything else can use them. The
 * picked icon is read back through SelectedC1Icon, which asks the details panel.
 */
using C1.Framework;
using C1.Win.Ribbon.Design.Forms.InnerElements;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.Ribbon.Design.Forms.InnerControls
{
    internal class IconPicker : XView
    {
        #region Elements
        private readonly GridPanel _mainPanel;
        private readonly RowPanel _tabsPanel;
        private readonly DetailsPanel _detailsPanel;
        private readonly FilterPanel _filterPanel;
        private readonly SizeFilterPanel _sizeFilterPanel;
        #endregion

        #region Fields
        private TabItem _selectedTab;
        private List<TabItem> _tabs;
        private readonly C1Icon _defaultIcon;
        #endregion

        #region Constructor
        internal IconPicker(Size defaultSize, C1Icon defaultIcon, IServiceProvider provider)
        {
            // initialization all visual elements of the IconPicker
            ShowToolTips = true;
            AutoSizeElement = AutoSizeElement.Both;
            BorderStyle = BorderStyle.FixedSingle;
            ScrollBars = ScrollBars.None;

            _defaultIcon = defaultIcon;

            // Must be set before InitilizeTabs, which copies it into each tab's content size.
            DefaultIconSize = defaultSize;

            _mainPanel = new GridPanel();
            _mainPanel.Columns.Add();
            _mainPanel.Columns.Add();
            _mainPanel.Columns.Add();

            _mainPanel.Rows.Add();
            // Heights and widths are given in logical units and scaled to device pixels.
            _mainPanel.Rows[0].Height = LogicalToDeviceUnits(31);

            // The header row spans all three columns.
            _mainPanel[0, 0].ColSpan = 3;

            _tabsPanel = new RowPanel();
            _mainPanel[0, 0].Element = _tabsPanel;

            _mainPanel.Rows.Add();
            _sizeFilterPanel = new SizeFilterPanel();
            _mainPanel.Rows[1].Height = LogicalToDeviceUnits(28);
            // The size filter sits only above column 2, where the selected tab's icon panel is
            // placed.
            _mainPanel[1, 2].Element = _sizeFilterPanel;
            _sizeFilterPanel.FilterChanged += SizeFilterPanel_FilterChanged;

            _detailsPanel = new DetailsPanel(provider);
            if (_defaultIcon != null)
            {
                _detailsPanel.UpdateIconElement(_defaultIcon);
            }

            _mainPanel.Columns[0].Width = LogicalToDeviceUnits(230);
            _mainPanel[2, 0].RowSpan = 1;
            _mainPanel[2, 0].Element = _detailsPanel;

            _filterPanel = new FilterPanel();
            _filterPanel.FilterChanged += FilterPanel_FilterChanged;

            _mainPanel.Columns[1].Width = LogicalToDeviceUnits(160);
            _mainPanel[2, 1].RowSpan = 1;
            _mainPanel[2, 1].Element = _filterPanel;

            Element = _mainPanel;

            // Tabs must exist before SelectTab, and _selectedTab must be set before either filter
            // panel raises FilterChanged, since both handlers dereference it.
            InitilizeTabs();

            SelectTab(_tabs[0]);

            InitializeTooltip();

            // Size.Empty means no default size, and the size filter then keeps its own initial
            // selection. This runs after SelectTab, so if assigning SelectedSize raises
            // FilterChanged, a tab is already selected.
            if (defaultSize != Size.Empty)
            {
                _sizeFilterPanel.SelectedSize = defaultSize.Width;
            }
        }

        private void InitializeTooltip()
        {
            var tooltip = new C1.Win.SuperTooltip.C1SuperTooltipBase
            {
                RoundedCorners = false,
                BackgroundGradient = C1.Win.SuperTooltip.BackgroundGradient.None,
            };

            SuperTooltip = tooltip;
        }

        private void InitilizeTabs()
        {
            _tabs = new List<TabItem>
                    {
                        new BitmapTabItem(),
                        new PathMenuItem(),
                        new FontMenuItem()
                    }.ToList();

            _tabs.ForEach(x =>
            {
                x.Selected += Tab_Selected;
                x.SelectedIcon += Tab_SelectedIcon;
                // default(Size) equals Size.Empty. Reading x.Content here creates each tab's
                // content right away instead of on first selection.
                if (DefaultIconSize != default(Size))
                {
                    x.Content.DefaultSize = DefaultIconSize;
                }
            });

            foreach (var tab in _tabs.ToArray())
            {
                _tabsPanel.Children.Add(tab.TabElement);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Each tab disposes its own content; the panels and the grid style are released here.
            if (disposing)
            {
                _mainPanel?.Style?.Dispose();
                _tabs.ForEach(x => x.Dispose());
                _detailsPanel.Dispose();
                _filterPanel.Dispose();
                _sizeFilterPanel.Dispose();
            }
        }
        #endregion

        internal Size DefaultIconSize { get; }

        internal C1Icon SelectedC1Icon
        {
            get { return _detailsPanel.SelectedIcon; }
        }

        #region Event Handlers
        /// <summary>
        /// The size is applied first and the name list is then refilled from the names still
        /// visible, so names hidden by the size drop out of the name filter.
        /// </summary>
        private void SizeFilterPanel_FilterChanged(object sender, EventArgs e)
        {
            _selectedTab.ApplyFilter(_sizeFilterPanel.SelectedSize);
            _filterPanel.SetItems(_selectedTab.GetVisibleItems());
        }
        private void FilterPanel_FilterChanged(object sender, EventArgs e)
        {
            _selectedTab.ApplyFilter(_filterPanel.SelectedNames);
        }

        private void Tab_SelectedIcon(object sender, IconEventArgs e)
        {
            _detailsPanel.UpdateIconElement(e.C1Icon);
        }
        /// <summary>
        /// The sender is the TabItem that raised Selected.
        /// </summary>
        private void Tab_Selected(object sender, EventArgs e)
        {
            SelectTab(sender as TabItem);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Puts the new tab's icon panel into cell [2,2] in place of the previous one and refills
        /// the name filter from that tab's visible items.
        /// </summary>
        private void SelectTab(TabItem selectedTab)
        {
            _selectedTab = selectedTab;
            _selectedTab.TabElement.Checked = true;
            _filterPanel.SetItems(_selectedTab.GetVisibleItems());
            _mainPanel[2, 2].Element = _selectedTab.Content.IconsPanel;
            _detailsPanel.SetSelectedType(selectedTab.Name, selectedTab.TypeName);
        }
        #endregion
    }
}
