/*
 * Implements a WinForms page for choosing a preset icon. The left column lists preset names
 * filtered by a text box, and the right column shows a tile grid of rendered icons at 16, 20 or 32
 * pixels. A derived page supplies IconTypeName and assigns IconPreset. A size radio button caches
 * tiles for that size, refreshes both lists and records the size on the owning form. Initialize
 * must run before any size button changes, because the handlers dereference the form. Clicking a
 * tile requests that icon from the design client and hands the returned aspect to the form, while
 * tiles fetch their own images lazily when first drawn.
 */
using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Client.Util;
using C1.Win.Design.Protocol.Endpoints.Ribbon;
using Microsoft.DotNet.DesignTools.Client;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal abstract class IconPickerPage : UserControl
    {
        private IconPickerForm _form;
        /// <summary>
        /// Starts as an empty array so UpdateFilterList can run before a derived page assigns a
        /// preset.
        /// </summary>
        private string[] _iconPreset = new string[0];
        /// <summary>
        /// Remembers the last clicked tile so that clicking it again does not send another request.
        /// </summary>
        private IconListViewItem _currentItem;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private ListBox lbIcons;
        private Button btnReset;
        private Label lblFilter;
        private TextBox tbFilter;
        private Panel panel3;
        private IconsListView lvIcons;
        private RadioButton rbSize32;
        private RadioButton rbSize20;
        private RadioButton rbSize16;
        private Label lblSizes;

        public IconPickerPage()
        {
            this.InitializeComponent();

            this.btnReset.Click += this.BtnReset_Click;
            this.tbFilter.TextChanged += this.TbFilter_TextChanged;
            this.rbSize16.CheckedChanged += this.RbSize16_CheckedChanged;
            this.rbSize20.CheckedChanged += this.RbSize20_CheckedChanged;
            this.rbSize32.CheckedChanged += this.RbSize32_CheckedChanged;
            this.lvIcons.ItemClick += this.LvIcons_ItemClick;
            this.lbIcons.SelectedIndexChanged += this.LbIcons_SelectedIndexChanged;
        }

        /// <summary>
        /// Copying the chosen name into the filter box raises TextChanged, which narrows both lists
        /// to names containing it; choosing "Arrow" keeps "Arrow" and "ArrowDown".
        /// </summary>
        private void LbIcons_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for instance after UpdateFilterList
            // clears the list, and that case is ignored.
            if (this.lbIcons.SelectedIndex >= 0)
            {
                this.tbFilter.Text = this.lbIcons.SelectedItem?.ToString();
            }
        }

        /// <summary>
        /// Both the font symbol and the path for the key are looked up and sent whatever the icon
        /// type is. The aspect in the response becomes the form's selection.
        /// </summary>
        private void LvIcons_ItemClick(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.Item is IconListViewItem ci && this._currentItem != ci)
            {
                this._currentItem = ci;
                var response = this._form.Client.SendRequest<GetC1IconResponse>(
                    new GetC1IconRequest(
                        ci.Size,
                        ci.Key,
                        this.IconTypeName,
                        C1FontIconPreset.GetSymbol(ci.Key),
                        C1PathIconPreset.GetPath(ci.Key),
                        false));
                this._form.SelectedAspect = response.Icon.GetAspect<C1IconAspect>();
            }
        }

        private void TbFilter_TextChanged(object sender, EventArgs e)
        {
            this.UpdateFilterList();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            this.tbFilter.Text = string.Empty;
        }

        /// <summary>
        /// CheckedChanged fires on the button that loses the check as well as on the one that gains
        /// it. Only the newly checked button reloads.
        /// </summary>
        private void RbSize32_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSize32.Checked)
            {
                this.LoadIcons(32);
                this._form.SelectedSize = 32;
            }
        }

        private void RbSize20_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSize20.Checked)
            {
                this.LoadIcons(20);
                this._form.SelectedSize = 20;
            }
        }

        private void RbSize16_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSize16.Checked)
            {
                this.LoadIcons(16);
                this._form.SelectedSize = 16;
            }
        }

        public abstract string IconTypeName { get; }

        public virtual void Initialize(IconPickerForm form)
        {
            this._form = form;
            this.lvIcons.Client = this._form.Client;

            this.lblFilter.Text = this._form.ViewModel.IconsPreset;
            this.lblSizes.Text = this._form.ViewModel.PresetSize;
            this.rbSize16.Text = this._form.ViewModel.Size16;
            this.rbSize20.Text = this._form.ViewModel.Size20;
            this.rbSize32.Text = this._form.ViewModel.Size32;
            this.SelectSize(this._form.SelectedSize);
        }

        /// <summary>
        /// Rounds any size up to the next supported bucket: 16 or less selects 16, 17 to 20 selects
        /// 20, and anything larger selects 32, so 24 selects 32. Setting a button that is already
        /// checked raises no event and does not reload.
        /// </summary>
        public void SelectSize(int size)
        {
            if (size <= 16)
            {
                this.rbSize16.Checked = true;
            }
            else if (size <= 20)
            {
                this.rbSize20.Checked = true;
            }
            else
            {
                this.rbSize32.Checked = true;
            }
        }

        /// <summary>
        /// Falls back to 32 whenever neither the 16 nor the 20 button is checked, including when no
        /// button is checked.
        /// </summary>
        public int GetSelectedSize()
        {
            if (this.rbSize16.Checked)
            {
                return 16;
            }
            if (this.rbSize20.Checked)
            {
                return 20;
            }
            return 32;
        }

        /// <summary>
        /// Fetches names in pages of 600 until TotalCount is reached. With a TotalCount of 1300,
        /// requests go out at indexes 0, 600 and 1200, and the loop stops because 1800 is not below
        /// 1300. Names are appended in the order returned.
        /// </summary>
        protected List<string> LoadItems(IDesignToolsClient client, int size)
        {
            int count = 600;
            List<string> result = new List<string>();
            var index = 0;
            var response = client.SendRequest<GetPresetImageNamesResponse>(
                          new GetPresetImageNamesRequest(IconTypeName, index, count, size));
            result.AddRange(response.ImageNames);

            while (index + count < response.TotalCount)
            {
                index += count;
                response = client.SendRequest<GetPresetImageNamesResponse>(
                          new GetPresetImageNamesRequest(IconTypeName, index, count, size));
                result.AddRange(response.ImageNames);
            }
            return result;
        }

        protected IconPickerForm OwnerForm { get => _form; }

        /// <summary>
        /// The setter ignores null and the same array reference. A new array only refreshes the
        /// filtered views, and tiles appear only for keys that LoadIcons has already cached for the
        /// current size.
        /// </summary>
        protected string[] IconPreset
        {
            get => _iconPreset;
            set
            {
                if (_iconPreset != value && value != null)
                {
                    this._iconPreset = value;
                    this.UpdateFilterList();
                }
            }
        }

        /// <summary>
        /// Fills the cache first so that the following filter pass can find the new tiles.
        /// </summary>
        protected virtual void LoadIcons(int size)
        {
            this.lvIcons.LoadIcons(this.IconPreset, size, this.IconTypeName);
            this.UpdateFilterList();
        }

        /// <summary>
        /// string.Contains is case-sensitive here, and an empty filter matches every name. The tile
        /// grid is rebuilt from exactly the names now shown in the list box, at the currently
        /// checked size.
        /// </summary>
        private void UpdateFilterList()
        {
            this.lbIcons.Items.Clear();
            this.lbIcons.Items.AddRange(this.IconPreset.Where(item => item.Contains(this.tbFilter.Text)).ToArray());
            this.lvIcons.SetFilter(this.lbIcons.Items.Cast<string>().ToList(), this.GetSelectedSize());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the name list, filter box and reset button in the left 40% column, and the size
        /// buttons and tile grid in the right 60% column.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel2 = new Panel();
            this.lbIcons = new ListBox();
            this.btnReset = new Button();
            this.lblFilter = new Label();
            this.tbFilter = new TextBox();
            this.panel3 = new Panel();
            this.lvIcons = new IconsListView();
            this.rbSize32 = new RadioButton();
            this.rbSize20 = new RadioButton();
            this.rbSize16 = new RadioButton();
            this.lblSizes = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(717, 412);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbIcons);
            this.panel2.Controls.Add(this.btnReset);
            this.panel2.Controls.Add(this.lblFilter);
            this.panel2.Controls.Add(this.tbFilter);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(162, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(153, 406);
            this.panel2.TabIndex = 2;
            // 
            // lbIcons
            // 
            this.lbIcons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbIcons.FormattingEnabled = true;
            this.lbIcons.IntegralHeight = false;
            this.lbIcons.ItemHeight = 15;
            this.lbIcons.Location = new Point(4, 52);
            this.lbIcons.Name = "lbIcons";
            this.lbIcons.Size = new Size(146, 354);
            this.lbIcons.TabIndex = 3;
            // 
            // btnReset
            // 
            this.btnReset.BackColor = SystemColors.ControlLightLight;
            this.btnReset.FlatStyle = FlatStyle.Flat;
            this.btnReset.Font = new Font("Segoe MDL2 Assets", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.btnReset.Location = new Point(121, 22);
            this.btnReset.Margin = new Padding(0);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(28, 23);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "\uE895";
            this.btnReset.AutoSize = false;
            this.btnReset.UseVisualStyleBackColor = false;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new Point(4, 4);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new Size(38, 15);
            this.lblFilter.TabIndex = 1;
            this.lblFilter.Text = "label1";
            // 
            // tbFilter
            // 
            this.tbFilter.BorderStyle = BorderStyle.FixedSingle;
            this.tbFilter.Location = new Point(4, 22);
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Size = new Size(116, 23);
            this.tbFilter.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lvIcons);
            this.panel3.Controls.Add(this.rbSize32);
            this.panel3.Controls.Add(this.rbSize20);
            this.panel3.Controls.Add(this.rbSize16);
            this.panel3.Controls.Add(this.lblSizes);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(321, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(393, 406);
            this.panel3.TabIndex = 3;
            // 
            // lvIcons
            // 
            this.lvIcons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvIcons.HideSelection = false;
            this.lvIcons.Location = new Point(4, 29);
            this.lvIcons.Name = "lvIcons";
            this.lvIcons.Size = new Size(386, 377);
            this.lvIcons.TabIndex = 4;
            this.lvIcons.UseCompatibleStateImageBehavior = false;
            // 
            // rbSize32
            // 
            this.rbSize32.AutoSize = true;
            this.rbSize32.Location = new Point(235, 5);
            this.rbSize32.Name = "rbSize32";
            this.rbSize32.Size = new Size(94, 19);
            this.rbSize32.TabIndex = 3;
            this.rbSize32.TabStop = true;
            this.rbSize32.Text = "radioButton3";
            this.rbSize32.UseVisualStyleBackColor = true;
            // 
            // rbSize20
            // 
            this.rbSize20.AutoSize = true;
            this.rbSize20.Location = new Point(155, 5);
            this.rbSize20.Name = "rbSize20";
            this.rbSize20.Size = new Size(94, 19);
            this.rbSize20.TabIndex = 2;
            this.rbSize20.TabStop = true;
            this.rbSize20.Text = "radioButton2";
            this.rbSize20.UseVisualStyleBackColor = true;
            // 
            // rbSize16
            // 
            this.rbSize16.AutoSize = true;
            this.rbSize16.Location = new Point(80, 5);
            this.rbSize16.Name = "rbSize16";
            this.rbSize16.Size = new Size(94, 19);
            this.rbSize16.TabIndex = 1;
            this.rbSize16.TabStop = true;
            this.rbSize16.Text = "radioButton1";
            this.rbSize16.UseVisualStyleBackColor = true;
            // 
            // lblSizes
            // 
            this.lblSizes.AutoSize = true;
            this.lblSizes.Location = new Point(4, 6);
            this.lblSizes.Name = "lbSizes";
            this.lblSizes.Size = new Size(38, 15);
            this.lblSizes.TabIndex = 0;
            this.lblSizes.Text = "label2";
            // 
            // IconPickerPage
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IconPickerPage";
            this.Size = new Size(717, 412);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps one cached tile per key and size. Each tile keeps its fetched image, so switching
        /// sizes back reuses earlier work instead of sending requests again.
        /// </summary>
        private class IconsListView : IconsListViewBase
        {
            /// <summary>
            /// Entries are only added, never removed, until the control is disposed.
            /// </summary>
            private readonly List<IconListViewItem> _cache = new List<IconListViewItem>();
            public IconsListView()
            {
                this.ShowItemToolTips = true;
                this.BorderStyle = BorderStyle.FixedSingle;
            }
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                if (disposing)
                {
                    this._cache?.Clear();
                }
            }

            public IDesignToolsClient Client { get; set; }

            /// <summary>
            /// list is a deferred query that is re-evaluated on every FirstOrDefault, so a key
            /// added earlier in the loop is seen later. A key repeated in keys therefore yields
            /// only one tile. The cache matches on key and size only, not on iconTypeName.
            /// </summary>
            public void LoadIcons(string[] keys, int size, string iconTypeName)
            {
                var list = _cache.Where(x => x.Size == size);
                foreach (string key in keys)
                {
                    if (list.FirstOrDefault(x => x.Key == key) == null)
                    {
                        _cache.Add(new IconListViewItem(key, size, iconTypeName));
                    }
                }
            }

            /// <summary>
            /// Tiles are the icon size plus 10 before DPI scaling, so a 32-pixel icon gets a
            /// 42-unit tile. Only cached tiles whose key is in keys and whose size matches are
            /// shown.
            /// </summary>
            public void SetFilter(List<string> keys, int size)
            {
                TileSize = new Size(this.Scale(size + 10), this.Scale(size + 10));
                Items.Clear();
                Items.AddRange(_cache.Where(x => x.Size == size && keys.Contains(x.Key)).ToArray());
            }

            /// <summary>
            /// Every item is cast to IconListViewItem for custom painting after the base drawing.
            /// </summary>
            protected override void OnDrawItem(DrawListViewItemEventArgs e)
            {
                base.OnDrawItem(e);
                (e.Item as IconListViewItem).DrawItem(e.Graphics);
            }

            /// <summary>
            /// Clears the previous hot tile and marks the one under the cursor. Only those two
            /// rectangles are invalidated, which avoids repainting the whole grid.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                var last = Items.Cast<IconListViewItem>().FirstOrDefault(item => item.Hot);
                if (last != null)
                {
                    last.Hot = false;
                    this.Invalidate(last.Bounds);
                }
                var item = this.GetItemAt(e.Location.X, e.Location.Y) as IconListViewItem;
                if (item != null)
                {
                    item.Hot = true;
                    this.Invalidate(item.Bounds);
                }
                base.OnMouseMove(e);
            }

            /// <summary>
            /// Any mouse button pressed over a tile raises ItemClick. The index argument is 0
            /// because the page's handler reads only Item.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                var item = this.GetItemAt(e.Location.X, e.Location.Y);
                if (item != null)
                {
                    this.OnItemClick(new ListViewItemSelectionChangedEventArgs(item, 0, true));
                }
            }
        }

        /// <summary>
        /// Represents one preset icon at a fixed size. Its image is requested from the design
        /// client the first time it is painted.
        /// </summary>
        private class IconListViewItem : ListViewItem
        {
            private Image _image;
            private readonly string _iconTypeName;
            public Color ItemBorderColorHot { get; } = Color.FromArgb(0, 150, 204);

            public Color ItemBorderColor { get; } = Color.FromArgb(45, 45, 48);

            public IconListViewItem(string key, int size, string iconTypeName)
            {
                Size = size;
                this.Text = Key = key;
                _iconTypeName = iconTypeName;
            }
            public C1IconAspect Aspect { get; private set; }
            /// <summary>
            /// The first access needs the item to belong to an IconsListView whose Client is set.
            /// Only the symbol or the path matching the type name is filled in, and the other stays
            /// empty. Aspect is set as a side effect of this fetch.
            /// </summary>
            public Image Image
            {
                get
                {
                    if (_image == null)
                    {
                        var lv = ListView as IconsListView;
                        string symbol = string.Empty;
                        string path = string.Empty;
                        switch (_iconTypeName)
                        {
                        case "C1FontIcon":
                            symbol = C1FontIconPreset.GetSymbol(Key);
                            break;
                        case "C1PathIcon":
                            path = C1PathIconPreset.GetPath(Key);
                            break;
                        }

                        var response = lv.Client.SendRequest<GetC1IconResponse>(
                          new GetC1IconRequest(Size, Key, _iconTypeName, symbol, path, false));
                        this.Aspect = response.Icon.GetAspect<C1IconAspect>();
                        _image = this.Aspect.GetImage();
                    }
                    return _image;
                }
            }

            public int Size { get; }
            public string Key { get; }
            public bool Hot { get; set; }

            /// <summary>
            /// Fills the tile white and draws a border shrunk by one scaled pixel so the right and
            /// bottom edges stay inside Bounds. The border is blue while hot. The image is centred,
            /// so a 32-pixel image in a 42-pixel tile is offset by 5 on each axis.
            /// </summary>
            public void DrawItem(Graphics g)
            {
                var lv = ListView as IconsListView;
                int thin = lv.Scale(1);
                g.FillRectangle(Brushes.White, this.Bounds);
                Rectangle border = new Rectangle(Bounds.X, Bounds.Y, this.Bounds.Width - thin, this.Bounds.Height - thin);
                Color borderColor = ItemBorderColor;
                if (this.Hot)
                {
                    borderColor = ItemBorderColorHot;
                }
                using (Pen p = new Pen(borderColor, thin))
                {
                    g.DrawRectangle(p, border);
                }

                var x = Bounds.X + (Bounds.Width - this.Image.Width) / 2;
                var y = Bounds.Y + (Bounds.Height - this.Image.Height) / 2;
                g.DrawImage(this.Image, x, y);
            }
        }
    }
}
