using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using System.Threading;

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>
    /// Represents a toolstrip item with a split button with color picker dialog.
    /// </summary>
    [ToolboxItem(false)]
    public class C1ToolStripColorPicker : ToolStripSplitButton
    {
        #region Fields
        private ToolstripColorPickerForm colorPicker;
        private EventHandler colorChanged;
        private Color color = Color.Transparent;

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the C1ToolStripColorPicker class.
        /// </summary>
        public C1ToolStripColorPicker()
        {
        }

        #region Properties
        /// <summary>
        /// Gets or sets the image displayed on a ToolStripItem.
        /// </summary>
        /// <value>
        /// An Image to display on the item. The default is <see langword="null"/> (<see langword="Nothing"/> in Visual Basic).
        /// </value>
        /// <remarks>
        /// ImageAlign used to position the image at run time.
        /// </remarks>
        public override Image Image
        {
            get
            {
                Image img = base.Image;
                if (img != null)
                {
                    // Paints straight onto the image held by the base item, so the stripe persists
                    // in that image after each get.
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        // Transparent is the "no colour" value and draws no stripe; a colour
                        // change paints over the earlier stripe only where the new one is not
                        // transparent.
                        if (color != Color.Transparent)
                        {
                            System.Drawing.Brush b = new SolidBrush(color);
                            // A 4-pixel stripe at y 12 to 15 assumes a 16-pixel-high icon; taller
                            // images get it mid-height.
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
        /// Gets the color of the item.
        /// </summary>
        /// <value>
        /// A Color.
        /// </value>
        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                // Setting the same colour raises nothing and skips the repaint.
                if (color != value)
                {
                    color = value;
                    OnColorChanged(new EventArgs());
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the Color property value changes.
        /// </summary>
        public event EventHandler ColorChanged
        {
            add
            {
                EventHandler handler = colorChanged;
                EventHandler assumed;
                // Lock-free add: retries until no other thread replaced the delegate between the
                // read and the swap.
                do
                {
                    assumed = handler;
                    EventHandler handler2 = (EventHandler)Delegate.Combine(assumed, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref colorChanged, handler2, assumed);
                }
                while (handler != assumed);
            }
            // Same compare-and-swap retry loop as add, with Remove in place of Combine.
            remove
            {
                EventHandler handler = colorChanged;
                EventHandler assumed;
                do
                {
                    assumed = handler;
                    EventHandler handler2 = (EventHandler)Delegate.Remove(assumed, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref colorChanged, handler2, assumed);
                }
                while (handler != assumed);
            }
        }

        /// <summary>
        /// Raises the ColorChanged event.
        /// </summary>
        /// <param name="e">
        /// A EventArgs that contains the event data.
        /// </param>
        protected virtual void OnColorChanged(EventArgs e)
        {
            if (colorChanged != null)
            {
                colorChanged(this, e);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Raises the DropDownShow event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnDropDownShow(EventArgs e)
        {
            base.OnDropDownShow(e);

            // A new picker window is built on every drop-down; the old one is not reused.
            colorPicker = new ToolstripColorPickerForm();
            colorPicker.Color = Color;
            // Gets the screen rectangle for the button, adjusted by the owning form and the picker
            // width; the picker opens flush under it with its width.
            Rectangle loc = ComHelper.a(Parent.RectangleToScreen(Bounds), Parent.FindForm(), colorPicker.Width);
            colorPicker.Location = new Point(loc.X, loc.Y + loc.Height);
            colorPicker.Width = loc.Width;
            colorPicker.FormClosed += new FormClosedEventHandler(colorPicker_FormClosed);
            colorPicker.Show();
        }

        /// <summary>
        /// Raises the DropDownOpened event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
        }
        #endregion

        #region Helper

        /// <summary>
        /// Updates the colour without raising ColorChanged, for setting state from outside without
        /// echoing an event.
        /// </summary>
        internal void SetColor(Color value)
        {
            color = value;
            this.Invalidate();
        }

        #endregion

        #region Helper functions
        /// <summary>
        /// The picker's final colour decides the result: the same colour counts as a button click
        /// to reapply it, and a new one goes through the Color setter and raises ColorChanged.
        /// </summary>
        void colorPicker_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unhooked so the closed window is not kept alive by this item.
            colorPicker.FormClosed -= new FormClosedEventHandler(colorPicker_FormClosed);

            if (Color == colorPicker.Color)
            {
                OnButtonClick(EventArgs.Empty);
            }
            else
            {
                Color = colorPicker.Color;
            }

            // Raises the hide notification here, as the picker is a separate window rather than
            // the item's own drop-down.
            OnDropDownHide(EventArgs.Empty);
        }

        #endregion        
    }
}
