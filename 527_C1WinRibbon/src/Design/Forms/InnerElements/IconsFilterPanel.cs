/*
 * Shows a search box above a vertically scrolling list of toggle items, one for each name passed
 * to SetItems. Typing hides the items whose text does not contain the search string, ignoring
 * case. Checking an item unchecks the others unless Ctrl alone is held, and each change raises
 * FilterChanged so listeners can read SelectedNames. The clear button empties the search text and
 * calls ResetFilter on the enclosing panel. The _updating flag keeps the unchecking done inside
 * these handlers from re-entering them and raising extra events.
 */
using C1.Framework;
using C1.Win.Ribbon.Design.Forms.InnerControls;
using C1.Win.Ribbon.Localization.DesignStrings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class IconsFilterPanel : DockPanel
    {
        private readonly ColumnPanel _listPanel;
        private readonly SearchElement _searchElement;
        /// <summary>
        /// Re-entrancy guard shared by ResetFilter and NameItem_CheckedChanged; while it is true,
        /// CheckedChanged raised by items being set in code is ignored.
        /// </summary>
        private bool _updating;

        internal IconsFilterPanel()
        {
            _searchElement = new SearchElement();
            _searchElement.SearchChanged += (s, e) => { UpdateVisibleItems(); };
            AddChild(_searchElement, DockStyle.Top);

            _listPanel = new ColumnPanel()
            {
                Style = new Style() { HorizontalAlignment = Alignment.Center, Padding = new Thickness(3) }
            };

            var scrollListPanel = new ScrollBarPanel()
            {
                ContentElement = _listPanel,
                ScrollBars = ScrollBars.Vertical,
                Height = ScaleToDeviceDPI(5),
                Width = ScaleToDeviceDPI(5),
                HitTestable = true
            };

            AddChild(scrollListPanel, DockStyle.Fill);
        }

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            // Children are removed only after the base class has finalized them.
            Children.Clear();
        }

        public event EventHandler FilterChanged;
        private void OnFilterChanged()
        {
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Items are only hidden, never removed, so checked state survives filtering; for example,
        /// the search "ar" shows "Arrow" and "Star" and hides "Home". Matching runs against the
        /// padded Text, so a search made only of spaces matches every item.
        /// </summary>
        private void UpdateVisibleItems()
        {
            foreach (FilterItemElement item in _listPanel.Children)
            {
                if (_searchElement.SearchString.Length > 0)
                    item.Visible = item.Text.ToLower().Contains(_searchElement.SearchString.ToLower());
                else
                    item.Visible = true;
            }
        }

        /// <summary>
        /// An empty sequence leaves the current list as it is instead of clearing it.
        /// </summary>
        internal void SetItems(IEnumerable<string> items)
        {
            if (!items.Any())
                return;

            _listPanel.Children.Clear();
            items.Select(x => new FilterItemElement(x)).ToList().ForEach(x =>
            {
                x.CheckedChanged += NameItem_CheckedChanged;
                _listPanel.Children.Add(x);
            });
            // Applies the current search text to the new items, so a search typed earlier still
            // holds.
            UpdateVisibleItems();
        }

        /// <summary>
        /// Yields IconName, the unpadded name, rather than the displayed Text; it is evaluated
        /// lazily, so it reflects checked state at the moment it is enumerated.
        /// </summary>
        internal IEnumerable<string> SelectedNames => _listPanel.Children.Cast<FilterItemElement>().Where(x => x.Checked).Select(x => x.IconName);

        /// <summary>
        /// Unchecks every checked item and raises FilterChanged once, and only if something was
        /// checked; a call made during another update is ignored.
        /// </summary>
        internal void ResetFilter()
        {
            if (!_updating)
            {
                _updating = true;
                var checkedItems = _listPanel.Children.Cast<FilterItemElement>().Where(x => x.Checked);
                if (checkedItems.Count() > 0)
                {
                    foreach (var item in checkedItems)
                        item.Checked = false;
                    OnFilterChanged();
                }
                _updating = false;
            }
        }

        /// <summary>
        /// Single selection by default: the sender keeps its state and every other checked item is
        /// cleared. FilterChanged is raised for unchecks too, so unchecking the only checked item
        /// leaves SelectedNames empty.
        /// </summary>
        private void NameItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!_updating)
            {
                _updating = true;
                // ModifierKeys must equal Control alone; Ctrl together with Shift takes the
                // single-selection path.
                if (Control.ModifierKeys != Keys.Control)
                {
                    foreach (var item in _listPanel.Children.Cast<FilterItemElement>().Where(x => x.Checked && x != sender))
                        item.Checked = false;
                }
                OnFilterChanged();
                _updating = false;
            }
        }

        /// <summary>
        /// Search row made of a text box and a clear button; SearchChanged is raised on every
        /// change of the text box text.
        /// </summary>
        private class SearchElement : RowPanel
        {
            private TextBoxElement _textEditor;
            private ButtonElement _clearButton;
            private IconElement _icon;

            public SearchElement()
            {
                Style = new Style() { ForeColor = Color.Black, Padding = new Thickness(4), Margins = new Thickness(1), BackColor = Color.White, HorizontalAlignment = Alignment.Center, VerticalAlignment = Alignment.Near };

                _textEditor = new TextBoxElement();
                _textEditor.TextBox.TextChanged += TextBox_TextChanged;
                _textEditor.Width = ScaleToDeviceDPI(130);
                _textEditor.Height = ScaleToDeviceDPI(20);
                Children.Add(_textEditor);

                _icon = IconElement.CreateElement(IconSetViewer.ResetIcon);
                _icon.Size = ScaleToDeviceDPI(new Size(18, 18));
                _icon.Style = new Style() { ForeColor = Color.FromArgb(133, 145, 162) };
                _clearButton = new ButtonElement();
                _clearButton.Children.Add(_icon);
                _clearButton.Click += ClearButton_Click;
                Children.Add(_clearButton);
            }

            protected override void FinalizeUI()
            {
                base.FinalizeUI();
                _clearButton.Children.Clear();
            }

            public string SearchString => _textEditor.Text;

            public event EventHandler SearchChanged;
            private void OnSearchChanged()
            {
                SearchChanged?.Invoke(this, EventArgs.Empty);
            }

            private void TextBox_TextChanged(object sender, EventArgs e)
            {
                OnSearchChanged();
            }

            private void ClearButton_Click(object sender, EventArgs e)
            {
                _textEditor.Text = string.Empty;
                // The checked items are then reset through the IconsFilterPanel found by walking
                // up the parent chain; nothing is reset if there is none.
                var listPanel = GetParentOfType(typeof(IconsFilterPanel)) as IconsFilterPanel;
                if (listPanel != null)
                    listPanel.ResetFilter();
            }
        }

        private class FilterItemElement : CheckButtonElement
        {
            private string _iconName;

            public FilterItemElement(string iconName)
            {
                _iconName = string.Empty;
                _iconName = iconName;
                // The displayed text is right-padded with spaces to at least 50 characters;
                // _iconName keeps the unpadded name for SelectedNames.
                Text = iconName.PadRight(50);
                Style = new Style()
                {
                    Padding = new Thickness(5, 4),
                    Hot = new Style()
                    {
                        Padding = new Thickness(5, 4),
                        BackColor = Color.FromArgb(133, 145, 162),
                        ForeColor = Color.White
                    },
                    Pressed = new Style()
                    {
                        Padding = new Thickness(5, 4),
                        BackColor = Color.FromArgb(133, 145, 162),
                        ForeColor = Color.White
                    },
                    HorizontalAlignment = Alignment.Center
                };
            }

            public event EventHandler CheckedChanged;

            /// <summary>
            /// Re-raises the base checked notification as an event the panel subscribes to for each
            /// item.
            /// </summary>
            protected override void OnCheckedChanged()
            {
                base.OnCheckedChanged();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }

            public string IconName => _iconName;
        }
    }
}
