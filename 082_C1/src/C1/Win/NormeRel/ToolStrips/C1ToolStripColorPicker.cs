namespace C1.Win.NormeRel.ToolStrips
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Security.Permissions;
    using System.Drawing;
    using C1.Win.NormeRel.Internal;
    using System.Security;

    /// <summary>
    /// Class ColorPicker.
    /// </summary>
    [ToolboxItem(false)]
    public class C1ToolStripColorPicker : ToolStripSplitButton
    {
        private ToolstripColorPickerForm colorPickerForm;
        private Color color = Color.Transparent;
        /// <summary>
        /// Initializes a new instance of C1ToolStripColorPicker.
        /// </summary>
        public C1ToolStripColorPicker()
        {
        }

        /// <summary>
        /// Gets or sets the button image; the selected color is drawn as a bar at its bottom.
        /// </summary>
        public override Image Image
        {
            get
            {
                // The colour bar is painted into the base image on each read, changing the stored
                // image itself; it covers rows 12 to 15, which fits a 16-pixel-high image.
                Image img = base.Image;
                if (img != null)
                {
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        if (color != Color.Transparent)
                        {
                            Brush b = new SolidBrush(color);
                            g.FillRectangle(b, new Rectangle(0, 12, img.Size.Width, 4));
                            b.Dispose();
                        }
                    }
                }
                return img;
            }
            set
            {
                base.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                // ColorChanged fires only on a real change, while ApplyColor sets the colour with
                // no event.
                if (color != value)
                {
                    color = value;
                    OnColorChanged(new System.EventArgs());
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Occurs when the value of the Color property has changed.
        /// </summary>
        public event EventHandler ColorChanged;

        /// <summary>
        /// Raises the ColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnColorChanged(EventArgs e)
        {
            if (ColorChanged != null)
                ColorChanged(this, e);
        }


        /// <summary>
        /// Raises the System.Windows.Forms.ToolStripDropDownItem.DropDownShow event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnDropDownShow(EventArgs e)
        {
            base.OnDropDownShow(e);

            // Each drop-down show creates a new picker form, placed just below the button and
            // sized to the width from GetDropDownRect.
            colorPickerForm = new ToolstripColorPickerForm();
            colorPickerForm.Color = this.Color;
            Rectangle r = ComHelper.GetDropDownRect(this.Parent.RectangleToScreen(this.Bounds), this.Parent.FindForm(),
                colorPickerForm.Width);
            colorPickerForm.Location = new Point(r.X, r.Y + r.Height);
            colorPickerForm.Width = r.Width;
            colorPickerForm.FormClosed += OnFormClosed;
            colorPickerForm.Show();
        }

        /// <summary>
        /// Raises the System.Windows.Forms.ToolStripItem.DropDownOpened event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
        }

        internal void ApplyColor(Color color)
        {
            this.color = color;
            this.Invalidate();
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // The handler is detached first so this form's close is handled only once.
            colorPickerForm.FormClosed -= OnFormClosed;

            // An unchanged colour acts as a button click, reapplying the current colour; a
            // different colour is stored and raises ColorChanged.
            if (this.Color == colorPickerForm.Color)
            {
                this.OnButtonClick(EventArgs.Empty);
            }
            else
            {
                this.Color = colorPickerForm.Color; 
            }
            OnDropDownHide(EventArgs.Empty);
        }
    }
}
