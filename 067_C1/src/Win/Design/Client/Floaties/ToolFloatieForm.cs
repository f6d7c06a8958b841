/*
 * Shows a borderless, top-most popup that never takes activation and holds a tool strip whose
 * first item is always a close button. SetData moves the form to the glyph location, rebuilds the
 * items from the notification data (menus fill their own drop-downs recursively) and relays out.
 * LayoutForm sizes the panel and the form from the tool strip, then clips the form's region to the
 * panel. Clicks at every nesting level reach ToolStripItemClick with the clicked item as sender.
 * On each paint a visible form asks Shadow to draw its shadow, and the form hides itself when the
 * application is deactivated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Notifications.Common;
using C1.Win.Design.Util;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Floaties
{
    public class ToolFloatieForm : Form, IShadowOwner
    {
        /// <summary>
        /// Answers mouse activation with MA_NOACTIVATE, so clicking a button does not take focus
        /// from the window that is currently active.
        /// </summary>
        private class FloatieToolStrip : ToolStrip
        {
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x0021/*WM_MOUSEACTIVATE*/)
                {
                    m.Result = (IntPtr)3/*(MA_NOACTIVATE)*/;
                    return;
                }
                base.WndProc(ref m);
            }
        }

        public virtual ToolStrip ToolStrip { get; } = new FloatieToolStrip();
        private readonly Panel _toolStripPanel = new Panel();
        /// <summary>
        /// Extra pixels added to the close image width; with the 2-pixel border, a 16-pixel image
        /// gives a button 20 logical pixels wide.
        /// </summary>
        private const int CloseButtonDX = 2;
        private readonly ToolStripButton _closeButton = new ToolStripButton();
        /// <summary>
        /// Unscaled source image, kept for width calculations in logical units; the button shows a
        /// scaled clone, and Dispose releases both.
        /// </summary>
        private Image _toolCloseImage;

        public ToolFloatieForm()
        {
            InitilizeComponents();
            LayoutForm(true);
        }

        private void InitilizeComponents()
        {
            ToolStrip.SuspendLayout();
            _toolStripPanel.SuspendLayout();
            SuspendLayout();


            // Chooses the icon by the button's back color; IsDarkColor needs all three RGB
            // channels below 64.
            if (IsDarkColor(_closeButton.BackColor))
            {
                _toolCloseImage = ResourcesService.GetImageFromResource("close_dark.png");
            }
            else
            {
                _toolCloseImage = ResourcesService.GetImageFromResource("close_light.png");
            }
            // Scaling a clone by ref leaves _toolCloseImage in logical size, which LayoutForm
            // still reads.
            Bitmap image = _toolCloseImage.Clone() as Bitmap;
            ScaleBitmapLogicalToDevice(ref image);
            _closeButton.Image = image; ;
            _closeButton.AutoSize = false;
            _closeButton.ImageScaling = ToolStripItemImageScaling.None;

            // Provisional logical width; LayoutForm replaces it with the device-unit value on
            // every layout.
            _closeButton.Width = _toolCloseImage.Width + CloseButtonDX + 2; // +2 - border size
            _closeButton.Padding = Padding.Empty;
            
            // The close button only hides the form, so the same instance can be shown again after
            // a later SetData.
            _closeButton.Click += (s, e) => Hide();
            ToolStrip.Items.Add(_closeButton);
            ToolStrip.Dock = DockStyle.None;
            ToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            ToolStrip.Location = new Point(14, 0);
            ToolStrip.Name = nameof(ToolStrip);
            ToolStrip.Padding = new Padding(2, 2, 2, 2);
            ToolStrip.RenderMode = ToolStripRenderMode.System;
            ToolStrip.TabIndex = 0;
            ToolStrip.Text = nameof(ToolStrip);
            
            _toolStripPanel.BackColor = SystemColors.Control;
            _toolStripPanel.BorderStyle = BorderStyle.FixedSingle;
            _toolStripPanel.Controls.Add(ToolStrip);
            _toolStripPanel.Location = new Point(0, 0);
            _toolStripPanel.Margin = new Padding(5, 5, 5, 5);
            _toolStripPanel.Name = "m_toolStripPanel";
            _toolStripPanel.Size = new Size(64, 61);
            _toolStripPanel.TabIndex = 2;

            Padding = Padding.Empty;
            MinimumSize = new Size(1, 1);
            AutoScaleMode = AutoScaleMode.None;
            // Magenta paired with TransparencyKey makes any part of the form the panel does not
            // cover transparent.
            BackColor = Color.Magenta;
            CausesValidation = false;
            // Placeholder size; LayoutForm derives the real size from the tool strip.
            ClientSize = new Size(1, 1);
            ControlBox = false;
            Controls.Add(_toolStripPanel);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PopupFloatie";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            TransparencyKey = Color.Magenta;
            TopMost = true;

            ToolStrip.ResumeLayout();
            _toolStripPanel.ResumeLayout();
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _toolStripPanel?.Dispose();
                ToolStrip?.Dispose();
                _toolCloseImage?.Dispose();
                _closeButton?.Image?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handlers are unhooked before Items.Clear because InitilizeToolStrip subscribes
        /// ItemClicked again; without this, each SetData would add another handler to the strip and
        /// one click would raise ToolStripItemClick several times.
        /// </summary>
        public void SetData(UpdateFloatieFormNotification.Data data)
        {
            Location = data.FormData.GlyphBounds.Location;
            UnhookEvents(ToolStrip);
            ToolStrip.Items.Clear();
            ToolStrip.Items.Add(_closeButton);
            InitilizeToolStrip(ToolStrip, data.FormData.Items);
            LayoutForm();
        }

        /// <summary>
        /// Recurses only into ToolStripDropDownButton items, the same kind InitilizeToolStrip fills
        /// with nested items.
        /// </summary>
        private void UnhookEvents(ToolStrip toolStrip)
        {
            toolStrip.ItemClicked -= ToolStrip_ItemClicked;
            foreach (var item in toolStrip.Items)
            {
                if (item is ToolStripDropDownButton button)
                {
                    UnhookEvents(button.DropDown);
                }
            }
        }

        /// <summary>
        /// Subscribes before the null check, so a strip with no items still reports clicks such as
        /// the close button. Only Menu descriptors recurse; the Items of any other descriptor are
        /// ignored, and unknown types add nothing.
        /// </summary>
        private void InitilizeToolStrip(ToolStrip toolStrip, FloatieToolStripItem[] items)
        {
            toolStrip.ItemClicked += ToolStrip_ItemClicked;
            if (items == null)
            {
                return;
            }

            foreach (var desc in items)
            {
                switch (desc.Type)
                {
                    case FloatieToolStripItemType.Button:
                        var button = new ToolStripButton
                        {
                            Text = desc.Text,
                            Name = desc.Name,
                            ToolTipText = desc.ToolTipText,
                            Image = desc.Image.ToObjectProxy().GetAspect<Microsoft.DotNet.DesignTools.Client.Proxies.Aspects.ImageAspect>().AsImage(),
                            Enabled = desc.Enabled,
                            Visible = desc.Visible
                        };
                        toolStrip.Items.Add(button);
                        break;
                    case FloatieToolStripItemType.Menu:
                        var dropDown = new ToolStripDropDownButton
                        {
                            Text = desc.Text,
                            Name = desc.Name,
                            ToolTipText = desc.ToolTipText,
                            Image = desc.Image.ToObjectProxy().GetAspect<Microsoft.DotNet.DesignTools.Client.Proxies.Aspects.ImageAspect>().AsImage(),
                            Enabled = desc.Enabled,
                            Visible = desc.Visible
                        };
                        toolStrip.Items.Add(dropDown);
                        InitilizeToolStrip(dropDown.DropDown, desc.Items);
                        break;
                    case FloatieToolStripItemType.MenuItem:
                        var menuItem = new ToolStripMenuItem
                        {
                            Text = desc.Text,
                            Name = desc.Name,
                            ToolTipText = desc.ToolTipText,
                            Image = desc.Image.ToObjectProxy()
                                        .GetAspect<Microsoft.DotNet.DesignTools.Client.Proxies.Aspects.ImageAspect>().AsImage(),
                            ShortcutKeys = desc.ShortcutKeys,
                            Enabled = desc.Enabled,
                            Visible = desc.Visible
                        };
                        toolStrip.Items.Add(menuItem);
                        break;
                    case FloatieToolStripItemType.Separator:
                        toolStrip.Items.Add(new ToolStripSeparator());
                        break;
                }
            }
        }

        /// <summary>
        /// Relays out afterwards because a change in visibility changes the strip's width and
        /// therefore the form's size.
        /// </summary>
        public void SetButtonState(string buttonName, bool isVisible, bool isEnabled)
        {
            SetButtonVisibleState(ToolStrip, buttonName, isVisible, isEnabled);
            LayoutForm();
        }

        /// <summary>
        /// The return leaves only the current level, so after a match inside a drop-down the outer
        /// loop keeps searching and a same-named item elsewhere can also be changed.
        /// </summary>
        private void SetButtonVisibleState(ToolStrip toolStrip, string buttonName, bool isVisible, bool isEnabled)
        {
            foreach (var item in toolStrip.Items)
            {
                if (item is ToolStripItem toolItem)
                {
                    if (toolItem.Name == buttonName)
                    {
                        toolItem.Visible = isVisible;
                        toolItem.Enabled = isEnabled;
                        return;
                    }

                    if (item is ToolStripDropDownButton dropDown)
                    {
                        SetButtonVisibleState(dropDown.DropDown, buttonName, isVisible, isEnabled);
                    }
                }
            }
        }

        public event EventHandler ToolStripItemClick;

        /// <summary>
        /// The clicked item, not the strip, is passed as sender, so subscribers can read its Name
        /// directly.
        /// </summary>
        private void ToolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItemClick?.Invoke(e.ClickedItem, e);;
        }

        /// <summary>
        /// Derived forms can override this to suppress the shadow.
        /// </summary>
        protected virtual bool HasShadow => true;

        /// <summary>
        /// Shadow.DrawShadow first detaches any existing shadow for this form, so repeated calls
        /// replace it and never stack.
        /// </summary>
        protected void DrawShadow()
        {
            if (Visible && HasShadow)
            {
                Shadow.DrawShadow(this);
            }
        }

        /// <summary>
        /// Sizing chain: the strip's auto size, less 1 in each direction, becomes the panel's
        /// client size, and the panel's outer size becomes the form size. For example, a 100x25
        /// strip gives a 99x24 client area, and with the 1-pixel FixedSingle border the panel and
        /// form are 101x26.
        /// </summary>
        private void LayoutForm(bool isInitilizing = false)
        {
            SuspendLayout();

            //update close button size which maybe affected by logical to device changes in bounds event
            _closeButton.Width = LogicalToDeviceUnits(_toolCloseImage.Width + CloseButtonDX + 2); // +2 - border size
            // Only the first call snaps the panel and strip to the origin, replacing the (14,0)
            // strip location set during initialization.
            if (isInitilizing)
            {
                _toolStripPanel.Location = Point.Empty;
                ToolStrip.Location = Point.Empty;
            }
            // Forces the strip to compute its auto size before its Width and Height are read.
            ToolStrip.PerformLayout();
            var size = new Size(ToolStrip.Width - 1, ToolStrip.Height - 1);
            // Sizes are assigned only when they differ, because each assignment raises layout and
            // OnLayout calls LayoutForm again.
            if (_toolStripPanel.ClientSize != size)
            {
                _toolStripPanel.ClientSize = size;
            }

            size = new Size(_toolStripPanel.Width, _toolStripPanel.Height);
            if (Size != size)
            {
                Size = size;
            }
            // Passing false skips the pending layout pass, which would re-enter LayoutForm through
            // OnLayout.
            ResumeLayout(false);
            UpdateFormRegion();
        }

        /// <summary>
        /// A fresh region equal to the panel rectangle is built on every layout, so the form always
        /// matches the current panel size.
        /// </summary>
        private void UpdateFormRegion()
        {
            Region region = new Region();
            region.MakeEmpty();
            region.Union(new Rectangle(_toolStripPanel.Location, _toolStripPanel.Size));
            Region = region;
        }

        /// <summary>
        /// Runs the full sizing chain on every layout pass, including those raised by item changes.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutForm();
        }

        /// <summary>
        /// Adds WS_POPUP and WS_EX_TOOLWINDOW to the base styles; the tool-window style keeps the
        /// form out of the taskbar and Alt+Tab.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;

                // WS_POPUP
                cp.Style |= unchecked((int)0x80000000);

                // WS_EX_TOOLWINDOW
                cp.ExStyle |= 0x00000080;
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            const int 
                WM_MOUSEACTIVATE = 0x0021,
                WM_ACTIVATEAPP = 0x001C,
                WM_PAINT = 0x000F;
            switch (m.Msg)
            {
                // Shadow detaches whenever this form's size or visibility changes, so each paint
                // draws it again in the current shape.
                case WM_PAINT:
                    DrawShadow();
                    base.WndProc(ref m);
                    return;

                // A zero WParam means the application is losing activation, so the floatie hides
                // after default processing.
                case WM_ACTIVATEAPP:
                    base.WndProc(ref m);
                    if (m.WParam == IntPtr.Zero)
                    {
                        Hide();
                    }
                    return;

                // Returns MA_NOACTIVATE (3) without calling base, so clicks never activate the
                // form.
                case WM_MOUSEACTIVATE:
                    m.Result = new IntPtr(3/*(MA_NOACTIVATE)*/);
                    return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// On hide, closes any open drop-down of the top-level drop-down buttons; drop-downs nested
        /// deeper are not visited here.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
            {
                foreach (var item in ToolStrip.Items)
                {
                    if (item is ToolStripDropDownButton dropDown)
                    {
                        if (dropDown.DropDown.Visible)
                        {
                            dropDown.HideDropDown();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returning null makes Shadow build its region from GetRectangles instead.
        /// </summary>
        public Region GetDisposableRegion()
        {
            return null;
        }

        /// <summary>
        /// A single rectangle, the tool strip's bounds in its parent panel's coordinates, outlines
        /// the shadow.
        /// </summary>
        public Rectangle[] GetRectangles()
        {
            return new[] {ToolStrip.Bounds};
        }

        /// <summary>
        /// For example, (50, 50, 50) counts as dark, but (50, 50, 100) does not because blue
        /// reaches the threshold.
        /// </summary>
        private static bool IsDarkColor(Color color)
        {
            const int threshold = 64;
            return color.R < threshold && color.G < threshold && color.B < threshold;
        }
    }
}
