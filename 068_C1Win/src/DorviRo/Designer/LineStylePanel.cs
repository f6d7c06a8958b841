/*
 * Two designer controls. TreeContainer is a left-docked panel with a toggle button. Collapsing it
 * hides every other child, shrinks the panel to the button's width and narrows the parent by the
 * same amount, and expanding reverses this. It remembers the expanded size so that the panel can
 * be restored. ImageListBox is a list box that pairs each item with the ImageList image at the
 * same index, draws the image and the item text when displayText_ is set, and disposes the image
 * list it was given.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.DorviRoBase;
using C1.Util.Localization;
using System.Drawing.Design;


namespace C1.Win.DorviRo.Designer
{
    internal class TreeContainer : Panel
    {
        Button expandButton;

        public bool GetToggleVisible()
        {
            return this.expandButton.Visible;
        }

        public void SetToggleVisible(bool value)
        {
            this.expandButton.Visible = value;
        }

        bool collapsed_ = false;

        public bool GetCollapsed()
        {
            return collapsed_;
        }

        public void SetCollapsed(bool value)
        {
            // Setting the current value again does nothing, so the parent width is never adjusted
            // twice for the same state.
            if (value != collapsed_)
            {
                collapsed_ = value;

                if (collapsed_)
                {
                    // Without toolbar images the button shows ">" or "<" text. With images, index
                    // 0 is the collapsed glyph and index 1 the expanded one.
                    if (this.expandButton.ImageList == null)
                    {
                        this.expandButton.Text = ">";
                    }
                    else
                    {
                        this.expandButton.ImageIndex = 0;
                    }

                    foreach (Control c in Controls)
                    {
                        if (c != this.expandButton)
                        {
                            c.Visible = false;
                        }
                    }

                    // Collapsed width is the button width plus one, so 16 pixels for the 15-pixel
                    // button. collapsed_ is already true here, so OnSizeChanged leaves fullSize_
                    // alone.
                    Size = new Size(this.expandButton.Size.Width + 1, this.Size.Height);
                }
                else
                {
                    if (this.expandButton.ImageList == null)
                    {
                        this.expandButton.Text = "<";
                    }
                    else
                    {
                        this.expandButton.ImageIndex = 1;
                    }

                    foreach (Control c in Controls)
                    {
                        if (c != this.expandButton)
                        {
                            c.Visible = true;
                        }
                    }
                    // Restores the width recorded while the panel was last expanded.
                    Size = fullSize_;
                }

                AdjustParent();
            }
        }

        void AdjustParent()
        {
            Control parent = this.Parent;

            if (parent != null)
            {
                // The parent changes width by the difference between the expanded width and the
                // button. For example, with a 200-pixel panel and a 15-pixel button, the parent
                // shrinks by 185 on collapse and grows by 185 on expand.
                int offset = fullSize_.Width - this.expandButton.Size.Width;
                if (collapsed_) offset = -offset;

                parent.Width = parent.Width + offset;
                parent.ResumeLayout();
            }
        }

        /// <summary>
        /// Expanded size of the panel. It is captured in the constructor and refreshed only while
        /// the panel is expanded.
        /// </summary>
        Size fullSize_ = Size.Empty;
        public TreeContainer()
        {
            expandButton = new Button();
            Controls.Add(expandButton);
            Image[] ics = ChartImageResources.ToolbarButtonImages;
            if (ics != null)
            {
                ImageList il = new ImageList();
                for (int i = 0; i < ics.Length; i++) il.Images.Add(ics[i]);
                // The image size comes from the first image, so a non-null image array must
                // contain at least one image.
                il.ImageSize = ics[0].Size;
                expandButton.ImageList = il;
                expandButton.ImageAlign = ContentAlignment.MiddleCenter;
            }
            if (ics == null) expandButton.FlatStyle = FlatStyle.Flat;
            expandButton.Location = new Point(1, 0);
            expandButton.Size = new Size(15, 24);
            if (expandButton.ImageList == null)
            {
                expandButton.Text = "<";
            }
            else
            {
                expandButton.ImageIndex = 1;
            }
            expandButton.Click += new EventHandler(expandButton_Click);
            // A 4-pixel bottom padding is kept, and the expanded size is recorded once the panel
            // is docked left.
            this.DockPadding.Bottom = 4;
            this.Dock = DockStyle.Left;
            fullSize_ = this.Size;
        }

        void expandButton_Click(object sender, EventArgs e)
        {
            // The button is hidden while the toggle runs and is shown again afterwards, whichever
            // state results.
            expandButton.Visible = false;
            SetCollapsed(!collapsed_);
            expandButton.Visible = true;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Size changes made while collapsed are not recorded, so the expanded size survives a
            // collapse.
            if (this.collapsed_ == false && fullSize_ != this.Size)
            {
                fullSize_ = this.Size;
            }
        }
    }


    internal class ImageListBox : ListBox
    {
        ImageList imageList_;
        Size imageBorder_;

        internal bool GetShowImages()
        {
            // Drawing in DrawListItem happens only when this flag is true.
            return displayText_;
        }

        internal void SetShowImages(bool value)
        {
            displayText_ = value;
        }
        bool displayText_ = false;

        public ImageList GetImageList()
        {
            return imageList_;
        }

        public void SetImageList(ImageList value)
        {
            // Assigning the same list again returns at once. When the image count differs from the
            // item count outside design mode, the items are replaced by the indices 0 to n-1, so
            // each image gets one item.
            if (imageList_ == value) return;
            imageList_ = value;

            // Typically, the caller wants just a list of icons, so give it one!
            if (imageList_ != null && imageList_.Images.Count != Items.Count && !this.DesignMode)
            {
                this.BeginUpdate();
                Items.Clear();
                for (int i = 0; i < imageList_.Images.Count; ++i)
                {
                    Items.Add(i);
                }
                this.EndUpdate();
            }
            this.Invalidate();
        }

        protected virtual void DrawListItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();

            // When displayText_ is false, only the background is drawn.
            if (this.displayText_)
            {
                Rectangle iconRect = Rectangle.Empty;
                Rectangle textRect = e.Bounds;

                // Draw the icon
                if (imageList_ != null && imageList_.Images.Count > 0 && e.Index >= 0 && e.Index < imageList_.Images.Count)
                {
                    // The image is drawn at its own size, offset from the item's corner by
                    // imageBorder_, and only when the item index has a matching image.
                    iconRect = new Rectangle(e.Bounds.X + imageBorder_.Width, e.Bounds.Y + imageBorder_.Height, imageList_.Images[e.Index].Width, imageList_.Images[e.Index].Height);
                    e.Graphics.DrawImage(imageList_.Images[e.Index], iconRect);
                    // Text begins one border to the right of the image and loses the image width
                    // plus two borders. For a 72-pixel item with a 64-pixel image and no border, 8
                    // pixels are left for the text.
                    textRect = new Rectangle(iconRect.Right + imageBorder_.Width, e.Bounds.Y, e.Bounds.Width - iconRect.Width - imageBorder_.Width * 2, e.Bounds.Height);
                }

                // Draw the text 
                if (textRect.Width > 0 && e.Index >= 0 && e.Index < Items.Count)
                {
                    SolidBrush foreColor = new SolidBrush(e.ForeColor);
                    StringFormat sf = new StringFormat();
                    sf.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(Items[e.Index].ToString(), this.Font, foreColor, textRect, sf);
                    foreColor.Dispose();
                }

                // Draw the focus rectangle
                if (e.State == DrawItemState.Selected)
                {
                    // Drawn only when State equals Selected exactly, with no other state flags
                    // set.
                    e.DrawFocusRectangle();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The list box takes ownership of the assigned image list and disposes it along with
            // itself.
            if (disposing && imageList_ != null)
            {
                imageList_.Dispose();
                imageList_ = null;
            }
            base.Dispose(disposing);
        }
    }
}
