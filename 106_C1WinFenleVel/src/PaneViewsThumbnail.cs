// Written from its callers: the preview's thumbnail view, which stands in no part. Callers:
// C1PrintPreviewControl.generated.cs (its navigation panel's first tab: Dock, Name, OwnerDraw, PreviewPane, Size,
// TabIndex, ThumbnailNavigation, ThumbnailSize, UseImageAsThumbnail), 378's FenleVelToolsIntegrator.cs (PreviewPane,
// Parent, BorderStyle; SelectedIndices: the pages printed as the selection), 418's ThumbnailViewAppearanceForm and
// ThumbnailViewBehaviorForm (PageNoFmt, ShouldSerializeForeColor/BackColor/PageNoFmt, AutoArrange, HideSelection,
// HotTracking; their resets give the defaults: 96x96 thumbnails, navigation on, selection not hidden) and
// PartDesigners (FenleVelThumbnailViewDesigner). A ListView with one item a page of the pane: a click on a page
// moves the pane to it, the pane's current page is selected in turn.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Shows a thumbnail of each page of the attached <see cref="FenleVelPane"/>; clicking a thumbnail shows its page.
    /// </summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.FenleVel.Design.FenleVelThumbnailViewDesigner, C1.Win.TalleRen.4.Design")]
    public class FenleVelThumbnailView : ListView
    {
        private static readonly Size s_defaultThumbnailSize = new Size(96, 96);

        private FenleVelPane _pane;
        private PreviewPages _pages;
        private Size _thumbnailSize = s_defaultThumbnailSize;
        private bool _useImageAsThumbnail;
        private bool _thumbnailNavigation = true;
        private string _pageNoFmt;
        private bool _foreColorSet;
        private bool _backColorSet;
        private int _syncing;
        private readonly ImageList _images;

        public FenleVelThumbnailView()
        {
            View = View.LargeIcon;
            MultiSelect = true;
            HideSelection = false;
            _images = new ImageList();
            _images.ColorDepth = ColorDepth.Depth24Bit;
            _images.ImageSize = _thumbnailSize;
            LargeImageList = _images;
        }

        /// <summary>The pane whose pages are shown.</summary>
        [DefaultValue(null)]
        public FenleVelPane PreviewPane
        {
            get { return _pane; }
            set
            {
                if (_pane == value)
                    return;
                if (_pane != null)
                    _pane.PropertyChanged -= _pane_PropertyChanged;
                _attachPages(null);
                _pane = value;
                if (_pane != null)
                {
                    _pane.PropertyChanged += _pane_PropertyChanged;
                    _attachPages(_pane.Pages);
                }
                RebuildItems();
            }
        }

        /// <summary>The size of a thumbnail's image (1 to 256 pixels each way, as an image list allows).</summary>
        public Size ThumbnailSize
        {
            get { return _thumbnailSize; }
            set
            {
                if (value.Width < 1 || value.Height < 1 || value.Width > 256 || value.Height > 256)
                    throw new ArgumentOutOfRangeException("value", value, "Each side of a thumbnail is 1 to 256 pixels.");
                if (_thumbnailSize == value)
                    return;
                _thumbnailSize = value;
                RebuildItems();
            }
        }

        private bool ShouldSerializeThumbnailSize()
        {
            return _thumbnailSize != s_defaultThumbnailSize;
        }

        private void ResetThumbnailSize()
        {
            ThumbnailSize = s_defaultThumbnailSize;
        }

        /// <summary>
        /// Whether a page's image is put into the image list as it is (the list stretches it to the thumbnail's
        /// size; quicker), rather than a thumbnail drawn to scale on a white sheet with a border.
        /// </summary>
        [DefaultValue(false)]
        public bool UseImageAsThumbnail
        {
            get { return _useImageAsThumbnail; }
            set
            {
                if (_useImageAsThumbnail == value)
                    return;
                _useImageAsThumbnail = value;
                RebuildItems();
            }
        }

        /// <summary>Whether selecting a thumbnail shows its page in the pane.</summary>
        [DefaultValue(true)]
        public bool ThumbnailNavigation
        {
            get { return _thumbnailNavigation; }
            set { _thumbnailNavigation = value; }
        }

        /// <summary>The caption of a thumbnail; {0} is the page number.</summary>
        public string PageNoFmt
        {
            get { return _pageNoFmt ?? Strings.Thumbnails.PageFmt; }
            set
            {
                _pageNoFmt = string.IsNullOrEmpty(value) || value == Strings.Thumbnails.PageFmt ? null : value;
                foreach (ListViewItem item in Items)
                    item.Text = _caption(item.Index);
            }
        }

        public bool ShouldSerializePageNoFmt()
        {
            return _pageNoFmt != null;
        }

        public void ResetPageNoFmt()
        {
            PageNoFmt = null;
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                _foreColorSet = !value.IsEmpty;
            }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                _backColorSet = !value.IsEmpty;
            }
        }

        /// <summary>Whether a fore color of its own is set (the designer writes it then).</summary>
        public bool ShouldSerializeForeColor()
        {
            return _foreColorSet;
        }

        /// <summary>Whether a back color of its own is set (the designer writes it then).</summary>
        public bool ShouldSerializeBackColor()
        {
            return _backColorSet;
        }

        // Control's resets may clear the colour without its setter (Mono's do)
        public override void ResetForeColor()
        {
            ForeColor = Color.Empty;
        }

        public override void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>Makes the items again, one a page of the pane, with their thumbnails.</summary>
        internal void RebuildItems()
        {
            _syncing++;
            try
            {
                BeginUpdate();
                Items.Clear();
                _images.Images.Clear();
                _images.ImageSize = _thumbnailSize;
                if (_pages != null)
                    for (int i = 0; i < _pages.Count; i++)
                        Items.Add(_makeItem(i));
                _selectPanePage();
            }
            finally
            {
                EndUpdate();
                _syncing--;
            }
        }

        private ListViewItem _makeItem(int pageIdx)
        {
            // not disposed: an image list reads its images only when its handle is made (Mono's)
            _images.Images.Add(_makeThumbnail(_pages[pageIdx].GetImage(false)));
            ListViewItem item = new ListViewItem(_caption(pageIdx));
            item.ImageIndex = _images.Images.Count - 1;
            return item;
        }

        private string _caption(int pageIdx)
        {
            return string.Format(PageNoFmt, pageIdx + 1);
        }

        /// <summary>The thumbnail of a page's image: the image itself, or the page drawn to scale, centred on the
        /// thumbnail with a white sheet and a border.</summary>
        private Image _makeThumbnail(Image pageImage)
        {
            if (_useImageAsThumbnail && pageImage != null)
                return pageImage;
            Bitmap thumb = new Bitmap(_thumbnailSize.Width, _thumbnailSize.Height);
            using (Graphics g = Graphics.FromImage(thumb))
            {
                g.Clear(Color.Transparent);
                SizeF pageSize = pageImage != null ? (SizeF)pageImage.Size : new SizeF(850, 1100);
                float scale = Math.Min((_thumbnailSize.Width - 2) / pageSize.Width, (_thumbnailSize.Height - 2) / pageSize.Height);
                RectangleF sheet = new RectangleF(0, 0, pageSize.Width * scale, pageSize.Height * scale);
                sheet.X = (_thumbnailSize.Width - sheet.Width) / 2;
                sheet.Y = (_thumbnailSize.Height - sheet.Height) / 2;
                g.FillRectangle(Brushes.White, sheet);
                if (pageImage != null)
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(pageImage, sheet);
                }
                g.DrawRectangle(Pens.Gray, sheet.X, sheet.Y, sheet.Width - 1, sheet.Height - 1);
            }
            return thumb;
        }

        private void _attachPages(PreviewPages pages)
        {
            if (_pages != null)
                _pages.PagesChanged -= _pages_PagesChanged;
            _pages = pages;
            if (_pages != null)
                _pages.PagesChanged += _pages_PagesChanged;
        }

        private void _pages_PagesChanged(object sender, PagesChangeEventArgs e)
        {
            // a page added at the end (the document generating) adds its item; any other change makes them again
            if (e.PagesChangeType == PagesChangeTypeEnum.PageAppended && e.NewIndex == Items.Count && e.NewIndex < _pages.Count)
            {
                _syncing++;
                try
                {
                    Items.Add(_makeItem(e.NewIndex));
                }
                finally
                {
                    _syncing--;
                }
            }
            else
                RebuildItems();
        }

        private void _pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StartPageIdx")
                _selectPanePage();
        }

        /// <summary>Selects the pane's current page, unless it is in a selection of several pages already.</summary>
        private void _selectPanePage()
        {
            if (_pane == null)
                return;
            int idx = _pane.StartPageIdx;
            if (idx < 0 || idx >= Items.Count)
                return;
            _syncing++;
            try
            {
                ListViewItem item = Items[idx];
                if (!item.Selected || SelectedIndices.Count > 1)
                {
                    SelectedItems.Clear();
                    item.Selected = true;
                }
                item.Focused = true;
                item.EnsureVisible();
            }
            finally
            {
                _syncing--;
            }
        }

        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            base.OnItemSelectionChanged(e);
            // the page just selected (the last of a range extended by Shift) is shown
            if (_syncing > 0 || !_thumbnailNavigation || _pane == null || !e.IsSelected)
                return;
            _syncing++;
            try
            {
                _pane.StartPageIdx = e.ItemIndex;
            }
            finally
            {
                _syncing--;
            }
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // the thumbnail on its own, framed in the highlight colour when selected, and its caption below it
            Rectangle bounds = e.Bounds;
            Rectangle imageRect = new Rectangle(bounds.X + (bounds.Width - _thumbnailSize.Width) / 2, bounds.Y + 2,
                _thumbnailSize.Width, _thumbnailSize.Height);
            using (SolidBrush back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, bounds);
            if (e.Item.ImageIndex >= 0 && e.Item.ImageIndex < _images.Images.Count)
                _images.Draw(e.Graphics, imageRect.X, imageRect.Y, imageRect.Width, imageRect.Height, e.Item.ImageIndex);
            bool selected = e.Item.Selected && (Focused || !HideSelection);
            if (selected)
            {
                Rectangle frame = Rectangle.Inflate(imageRect, 2, 2);
                using (Pen pen = new Pen(SystemColors.Highlight, 3))
                    e.Graphics.DrawRectangle(pen, frame);
            }
            Rectangle textRect = new Rectangle(bounds.X, imageRect.Bottom + 3, bounds.Width, Math.Max(0, bounds.Bottom - imageRect.Bottom - 3));
            TextRenderer.DrawText(e.Graphics, e.Item.Text, Font, textRect, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
            base.OnDrawItem(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreviewPane = null;
                _images.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
