/*
 * Provides a modal dialog for editing the icons of an icon set held by a design-time proxy.
 * Setting EditValue to an ObjectProxy pulls its IconSetAspect and fills an owner-drawn tile list
 * with one item per icon. UpdateIconSet then sorts the list and appends placeholder tiles for
 * missing sizes. Clicking any tile opens an IconPickerForm, and the chosen aspect is added as a
 * new tile. The remove button on a tile deletes it, and both paths run UpdateIconSet again so the
 * placeholders stay current. Callers read the final icons through GetIcons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Win.Design.Client.Proxies.Ribbon;
using C1.Win.Design.Protocol.Endpoints.Ribbon;

using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    public class IconSetForm : Form
    {
        /// <summary>
        /// The object being edited; only an ObjectProxy value loads icons into the list.
        /// </summary>
        Object _editValue;
        /// <summary>
        /// Aspect taken from the edited proxy. The click handler reads its Client, so EditValue
        /// must be set before any tile is clicked.
        /// </summary>
        IconSetAspect _iconSetAspect;
        /// <summary>
        /// A single picker dialog, created once per form, reused for every click, and disposed in
        /// Dispose.
        /// </summary>
        private readonly IconPickerForm _pickerForm;
        private readonly IconSetEditorFormViewModel _viewModel;
        private readonly IDesignerHost _designerHost;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Button btnOk;
        private Button btnCancel;
        private IconsListView lvIconSet;

        public IconSetForm()
        {
            InitializeComponent();
            MaximizeBox = false;
            MinimizeBox = false;
            BackColor = SystemColors.Window;
            Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent has created the buttons
        /// and list before their texts and handlers are set here.
        /// </summary>
        public IconSetForm(IconSetEditorFormViewModel viewModel, IDesignerHost designerHost, IServiceProvider provider): this()
        {
            _viewModel= viewModel;
            _designerHost= designerHost;
            Text = viewModel.ChangeImage;
            btnOk.Text = viewModel.OK;
            btnCancel.Text = viewModel.Cancel;

            // The sorter puts real icons before placeholders and larger sizes first. It is used by
            // the Sort call in UpdateIconSet.
            lvIconSet.ListViewItemSorter = new IconListViewItemsComparer();
            lvIconSet.ItemRemoved += LvIconSet_ItemRemoved;
            lvIconSet.ItemClick += LvIconSet_ItemClick;
            btnOk.Click += BtnOk_Click;
            _pickerForm = new IconPickerForm(provider);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            DialogResult= DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A real IconListViewItem passes its aspect to the picker, while a placeholder tile passes
        /// null. Either way the tile's height goes along as the size hint. The form passes itself,
        /// so the picker can reach this list through the public query methods below. A picked
        /// aspect is appended as a new tile and is never swapped in place.
        /// </summary>
        private void LvIconSet_ItemClick(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.Item != null)
            {
                C1IconAspect iconAspect = null;
                if (e.Item is IconListViewItem item)
                {
                    iconAspect = item.Aspect;
                }

                if (e.Item is IconListViewItemBase iconItem)
                {

                    _pickerForm.Initialize(_viewModel, this, iconAspect, iconItem.Size.Height, _iconSetAspect.Client, _designerHost);
                    if (_pickerForm.ShowDialog() == DialogResult.OK)
                    {
                        var asp = _pickerForm.SelectedAspect;
                        if (asp != null)
                        {
                            lvIconSet.Items.Add(new IconListViewItem(asp));
                        }
                    }
                }
            }

            // Runs even when the picker was cancelled, so the order and placeholders are
            // recomputed after each click.
            UpdateIconSet();
        }

        /// <summary>
        /// Raised by the list after a tile's remove button deleted it, so a size that is now
        /// missing gets its placeholder back.
        /// </summary>
        private void LvIconSet_ItemRemoved(object sender, EventArgs e)
        {
            UpdateIconSet();
        }

        public Object EditValue
        {
            get
            {
                return _editValue;
            }

            set
            {
                // Reassigning the same reference does nothing, which avoids loading the icons
                // twice.
                if (_editValue != value)
                {
                    _editValue = value;

                    if (_editValue is ObjectProxy proxy)
                    {
                        _iconSetAspect = proxy.GetAspect<IconSetAspect>();
                        InitIconSet();
                    }
                }
            }
        }

        /// <summary>
        /// Placeholder tiles are filtered out by OfType, so only real aspects are returned, in the
        /// current sorted order.
        /// </summary>
        public List<C1IconAspect> GetIcons()
        {
            return lvIconSet.Items.OfType<IconListViewItem>().Select(x => x.Aspect).ToList();
        }

        public void RemoveAspect(C1IconAspect aspect)
        {
            var item = lvIconSet.Items.OfType<IconListViewItem>().FirstOrDefault(x => x.Aspect == aspect);
            if (item != null)
            {
                lvIconSet.Items.Remove(item);
            }
        }

        /// <summary>
        /// Reports whether another real icon already has this size. The excluded aspect lets an
        /// icon being replaced skip matching against itself.
        /// </summary>
        public bool HasAspectSize(Size size, C1IconAspect excludedAspect)
        {
            var asps = lvIconSet.Items.OfType<IconListViewItem>();
            return asps.Any(x => x.Size == size && x.Aspect != excludedAspect);
        }

        /// <summary>
        /// Collects the keys of all real icons of exactly this size. The result is an empty array
        /// when none match.
        /// </summary>
        public string[] GetKeys(Size size)
        {
            var asps = lvIconSet.Items.OfType<IconListViewItem>();
            return asps.Where(x => x.Size == size).Select(x => x.Aspect.GetKey()).ToArray();
        }

        private void InitIconSet()
        {
            // Adds one tile per icon returned by the aspect, then normalises the list through
            // UpdateIconSet.
            var icons = _iconSetAspect.GetIcons(true);
            foreach (var icon in icons)
            {
                lvIconSet.Items.Add(new IconListViewItem(icon));
            }

            UpdateIconSet();
        }

        /// <summary>
        /// The list is sorted first. Then every old placeholder is removed. Then a "Recomended"
        /// placeholder is added for each of 16x16, 20x20 and 32x32 that no real icon has, and one
        /// "Optional" placeholder is always appended last. The items query is lazy, so each Any
        /// check runs after the old placeholders are gone and sees only real icons. For example, a
        /// set holding 16x16 and 32x32 gets a 20x20 placeholder plus the Optional one. The
        /// placeholders are added after the sort, so they stay at the end.
        /// </summary>
        void UpdateIconSet()
        {
            lvIconSet.Sort();
            var items = lvIconSet.Items.Cast<IconListViewItemBase>();
            var nones = lvIconSet.Items.OfType<NoneIconListViewItem>().ToList();
            nones.ForEach(item => lvIconSet.Items.Remove(item));

            var smallSize = new Size(16, 16);
            if (!items.Any(x => x.Size == smallSize))
            {
                lvIconSet.Items.Add(new NoneIconListViewItem(smallSize, "Recomended"));
            }

            var mediumSize = new Size(20, 20);
            if (!items.Any(x => x.Size == mediumSize))
            {
                lvIconSet.Items.Add(new NoneIconListViewItem(mediumSize, "Recomended"));
            }

            var largeSize = new Size(32, 32);
            if (!items.Any(x => x.Size == largeSize))
            {
                lvIconSet.Items.Add(new NoneIconListViewItem(largeSize, "Recomended"));
            }

            // Size.Empty makes this tile's header read "Custom".
            lvIconSet.Items.Add(new NoneIconListViewItem(Size.Empty, "Optional"));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                // The picker form is not in components, so it is disposed here explicitly.
                _pickerForm?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.lvIconSet = new IconsListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lvIconSet, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(425, 201);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 169);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(419, 29);
            this.panel1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(339, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "button1";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(258, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "button2";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // lvIconSet
            // 
            this.lvIconSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvIconSet.HideSelection = false;
            this.lvIconSet.Location = new System.Drawing.Point(3, 3);
            this.lvIconSet.Name = "lvIconSet";
            this.lvIconSet.Size = new System.Drawing.Size(419, 160);
            this.lvIconSet.TabIndex = 1;
            this.lvIconSet.UseCompatibleStateImageBehavior = false;
            // 
            // IconSetForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(425, 201);
            this.MinimumSize = new System.Drawing.Size(425, 201);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "IconSetForm";
            this.Text = "IconSetForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Real IconListViewItems sort before placeholders. Among tiles of the same kind, greater
        /// height comes first, then greater width, and tiles equal in both give 0. For example,
        /// 32x32 against 16x16 returns -1, so 32x32 is listed first. Two placeholders are also
        /// compared by size.
        /// </summary>
        private class IconListViewItemsComparer: Comparer<IconListViewItemBase>
        {
            public override int Compare(IconListViewItemBase x, IconListViewItemBase y)
            {
                var itemX = x as IconListViewItem;
                var itemY = y as IconListViewItem;
                if (itemX == null && itemY != null)
                {
                    return 1;
                }

                if (itemX != null && itemY == null)
                {
                    return -1;
                }

                if (x.Size.Height > y.Size.Height)
                {
                    return -1;
                }
                else if (x.Size.Width > y.Size.Width)
                {
                    return -1;
                }
                else if (x.Size.Width == y.Size.Width)
                {
                    if (x.Size.Height == y.Size.Height)
                    {
                        return 0;
                    }
                }
                    return 1;
            }
        }

        /// <summary>
        /// Tile view that draws each item itself and detects clicks on a tile's remove button.
        /// </summary>
        private class IconsListView : IconsListViewBase
        {
            private readonly int _itemWidth = 100;
            private readonly int _itemHeight = 94;
            
            /// <summary>
            /// Glyph font for the remove button. It is rebuilt whenever the DPI changes.
            /// </summary>
            private Font _iconFont = new Font("Segoe MDL2 Assets", 9.0f, FontStyle.Regular, GraphicsUnit.Point);

            public IconsListView()
            {
                // Tile size is converted from the base 100x94 to the control's current DPI.
                TileSize = new Size(Scale(_itemWidth), Scale(_itemHeight));
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && !IsDisposed)
                {
                    _iconFont?.Dispose();
                }

                base.Dispose(disposing);
            }

            protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
            {
                base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);

                // Tiles and font are rebuilt for the new DPI. The old font is disposed only after
                // the field points to its replacement, so drawing never uses a disposed font.
                TileSize = new Size(Scale(_itemWidth), Scale(_itemHeight));
                var oldFont = _iconFont;
                _iconFont = new Font("Segoe MDL2 Assets", ScaleFont(9.0f), FontStyle.Regular, GraphicsUnit.Point);
                oldFont?.Dispose();
            }

            public event EventHandler<EventArgs> ItemRemoved;

            protected void OnItemRemoved(EventArgs e)
            {
                ItemRemoved?.Invoke(this, e);
            }

            /// <summary>
            /// Clears the hot flag on the previously hot tile and sets it on the tile under the
            /// cursor. The remove-button highlight is on only while the pointer lies inside that
            /// button's bounds. Only the affected tile bounds are invalidated.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                var itemBefore = Items.Cast<IconListViewItemBase>().FirstOrDefault(item => item.Hot);
                if (itemBefore != null)
                {
                    itemBefore.Hot = false;
                    Invalidate(itemBefore.Bounds);
                }

                if (GetItemAt(e.Location.X, e.Location.Y) is IconListViewItemBase item)
                {
                    item.Hot = true;
                    item.RemoveButtonHot = false;
                    if (item.RemoveButtonVisible)
                    {
                        if (item.GetRemoveButtonBounds().Contains(e.Location))
                        {
                            item.RemoveButtonHot = true;
                        }
                    }

                    Invalidate(item.Bounds);
                }

                base.OnMouseMove(e);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                // A press inside a visible remove button deletes the tile and raises ItemRemoved,
                // and the method returns without raising ItemClick. A press anywhere else on a
                // tile raises ItemClick.
                if (GetItemAt(e.Location.X, e.Location.Y) is IconListViewItemBase item)
                {
                    if (item.RemoveButtonVisible)
                    {
                        if (item.GetRemoveButtonBounds().Contains(e.Location))
                        {
                            Items.Remove(item);
                            OnItemRemoved(EventArgs.Empty);
                            return;
                        }
                    }

                    OnItemClick(new ListViewItemSelectionChangedEventArgs(item, 0, true));
                }
            }

            protected override void OnDrawItem(DrawListViewItemEventArgs e)
            {
                // The drawing is delegated to the item, with the DPI-scaled glyph font passed in.
                base.OnDrawItem(e);

                (e.Item as IconListViewItemBase).DrawItem(e.Graphics, _iconFont);
            }
        }

        /// <summary>
        /// Placeholder tile with no image and no remove button. It shows a fixed size and a
        /// caption.
        /// </summary>
        internal class NoneIconListViewItem: IconListViewItemBase
        {
            private Size _size;
            private readonly string _titleText;

            public NoneIconListViewItem(Size size, string titleText)
            {
                _size = size;
                _titleText = titleText;
            }

            public override Size Size => _size;

            public override string FooterText => _titleText;

            public override Image Image => null;
        }

        /// <summary>
        /// Tile backed by a real icon aspect. Its size, image and footer text all come from that
        /// aspect.
        /// </summary>
        internal class IconListViewItem: IconListViewItemBase
        {
            public IconListViewItem(C1IconAspect aspect)
            {
                Aspect = aspect;
            }

            public C1IconAspect Aspect { get ; }

            public override string FooterText => Aspect.GetIconTypeName();

            public override Size Size => Aspect.GetSize();

            public override Image Image => Aspect.GetImage();

            public override bool RemoveButtonVisible => true;
        }

        internal abstract class IconListViewItemBase : ListViewItem
        {
            public int Margin { get; } = 2;
            public int Border { get; } = 1;

            public Color ItemBorderColorHot { get; } = Color.FromArgb(0, 150, 204);
            public Color ItemBorderColor { get; } = Color.FromArgb(45, 45, 48);


            public Color RemoveButtonBackColorHot { get; } = Color.LightGray;

            public abstract Size Size { get; }

            public abstract string FooterText { get; }

            /// <summary>
            /// An empty size gives "Custom"; any other size gives, for example, "20 x 20".
            /// </summary>
            public string HeaderText => Size.IsEmpty ? "Custom" : string.Format("{0} x {1}", Size.Width, Size.Height);

            private readonly int _buttonSize = 20;
            

            public abstract Image Image { get; }

            private bool _hot = false;

            public bool Hot
            {
                get { return _hot; }
                // Clearing the hot flag also clears the remove-button highlight, so a tile the
                // mouse has left never keeps a highlighted button.
                set
                {
                    _hot = value;
                    if (!_hot)
                    {
                        RemoveButtonHot = false;
                    }
                }
            }

            public virtual bool RemoveButtonVisible { get; }

            public bool RemoveButtonHot { get; set; }

            /// <summary>
            /// Returns a square of the scaled button size in the tile's top-right corner, inset by
            /// the border. With unscaled values and a tile at (0,0) that is 100 wide, the square is
            /// at (79,1) and measures 20x20. Callers must use this only while the item belongs to
            /// an IconsListView.
            /// </summary>
            public Rectangle GetRemoveButtonBounds()
            {
                var lv = ListView as IconsListView;
                int brd = lv.Scale(Border);
                int size = lv.Scale(_buttonSize);
                return new Rectangle(Bounds.Right - size - brd, Bounds.Y + brd, size, size);


            }

            public void DrawItem( Graphics g, Font iconFont)
            {
                var lv = ListView as IconsListView;

                int brd = lv.Scale(Border);
                int mrg = lv.Scale(Margin);

                g.FillRectangle(Brushes.White, Bounds);

                // The rectangle is inset by half the border width because the pen is centered on
                // the outline, so the full stroke stays inside Bounds.
                var borderRect = new Rectangle(Bounds.X + brd / 2, Bounds.Y + brd / 2, Bounds.Width - brd, Bounds.Height - brd);

                var brushInactiveColor = ItemBorderColor;
                if (Hot)
                {
                    brushInactiveColor = ItemBorderColorHot;
                }

                using (var pen = new Pen(brushInactiveColor, brd)) 
                    g.DrawRectangle(pen, borderRect);


                if (RemoveButtonVisible)
                {
                    var removeRect = GetRemoveButtonBounds();

                    if (RemoveButtonHot)
                    {
                        using (var removeBrush = new SolidBrush(RemoveButtonBackColorHot)) 
                            g.FillRectangle(removeBrush, removeRect);
                    }

                    TextRenderer.DrawText(g, "\uF78A", iconFont, removeRect, ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }


                var headerSize = TextRenderer.MeasureText(g, HeaderText, Font);
                var footerSize = TextRenderer.MeasureText(g, FooterText, Font);

                // The footer is placed at the bottom, above two margins and the border.
                int foooterTop = Bounds.Bottom - footerSize.Height - mrg * 2 - brd;

                var headerBounds = new Rectangle(Bounds.X + mrg, Bounds.Y + mrg, Math.Min(headerSize.Width, borderRect.Width), headerSize.Height);
                var footerBounds = new Rectangle(Bounds.X + mrg, foooterTop, Math.Min(footerSize.Width, borderRect.Width), footerSize.Height);

                TextRenderer.DrawText(g, HeaderText, Font, headerBounds, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
                TextRenderer.DrawText(g, FooterText, Font, footerBounds, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

                // The image area is the height left after the taller of the header and the button,
                // the footer, and four margins.
                var imageHeight = Bounds.Height - Math.Max(headerSize.Height, _buttonSize) - footerSize.Height - mrg * 4;

                if (Image == null)
                {
                    // Tiles without an image draw the same glyph at a larger scaled size, centered
                    // in the image area.
                    var dyy = headerBounds.Bottom + brd + mrg;
                    var imageNoneRect = new Rectangle(Bounds.X, dyy, Bounds.Width, imageHeight);
                    using (var font = new Font(iconFont.FontFamily, lv.ScaleFont(20.0f)))
                        TextRenderer.DrawText(g, "\uF78A", font, imageNoneRect, ForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    // The image is centered horizontally, with border and margin allowed for, and
                    // centered vertically within the image area below the header.
                    int dx = Bounds.X + (Bounds.Width - brd - mrg - Image.Width) / 2;
                    g.DrawImage(Image, dx, headerBounds.Bottom + brd + (imageHeight - Image.Height) / 2);
                }
            }
        }
    }

    /// <summary>
    /// Base for the icon list: an owner-drawn, double-buffered, single-select tile view with DPI
    /// helpers.
    /// </summary>
    internal abstract class IconsListViewBase : ListView
    {
        public IconsListViewBase()
        {
            DoubleBuffered = true;
            View = System.Windows.Forms.View.Tile;
            Scrollable = true;
            FullRowSelect = true;
            MultiSelect = false;
            OwnerDraw = true;
            BorderStyle = BorderStyle.None;
            Margin = new Padding(0);
        }


        public event EventHandler<ListViewItemSelectionChangedEventArgs> ItemClick;
        protected void OnItemClick(ListViewItemSelectionChangedEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }

        public int Scale(int value)
        {
            return C1.Win.Util.DpiHelper.ScaleToDPI(value, DeviceDpi);
        }

        public float ScaleFont(float value )
        {
            // Font sizes are scaled by DeviceDpi over SystemDpi. For example, 9 points at a device
            // DPI of 144 against a system DPI of 96 gives 13.5.
            return value * DeviceDpi / C1.Win.Util.DpiHelper.SystemDpi;
        }
    }
}
