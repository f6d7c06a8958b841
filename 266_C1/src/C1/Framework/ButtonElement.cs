using System;
using Drawing = System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using C1.Win.Accessibility.Items;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Framework
{
    /// <summary>
    /// Provides an element which is a button.
    /// </summary>
    public class ButtonElement : StackPanel, IToolTipElement, IUiaButton, IUiaInvokeProvider
    {
        #region Fields
        /// <summary>The tooltip text of the button.</summary>
        // ReSharper disable once InconsistentNaming
        [CLSCompliant(false)]
        protected string _toolTipText;
        #endregion

        #region Events
        /// <summary>Occures on button clicked.</summary>
        public event EventHandler Click;
        #endregion

        #region Private/Protected
        /// <summary>Gets a value indicating whether the current action is UIA call.</summary>
        protected bool UiaCall { get; private set; }

        /// <summary>Raises the <see cref="Click"/> event.</summary>
        protected virtual void OnClick()
        {
            // Raised only by OnClick; keyboard, mouse, PerformClick and UI Automation all arrive
            // here.
            Click?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a default instance of the <see cref="ButtonElement"/>.
        /// </summary>
        /// <param name="style">The <see cref="FlexContainer.Style"/> object is a container for borders
        /// and background that will be added to the <see cref="Style"/> property. Can be null.
        /// <para>
        /// You should set the <see cref="StyleCollection.ContainerWidth"/> and
        /// <see cref="StyleCollection.ContainerHeight"/> properties of the request
        /// <see cref="FlexContainer.Style"/> object to control the presentation of this header.
        /// </para>
        /// </param>
        /// <param name="content"> Content of the element. The image or text will be added
        /// to the Children collection. Can be null or empty collection. </param>
        public ButtonElement(Style style, params object[] content)
        {
            this.HitTestable = true;
            this.Style = style;
            Orientation = Orientation.Horizontal;
            // Element items are added as they are, images are wrapped in an ImageElement, other
            // objects become text through ToString, and null items are skipped.
            if (content != null)
                foreach (object c in content)
                {
                    Element e = c as Element;
                    if (e == null && c is Drawing.Image)
                        e = new ImageElement((Drawing.Image)c);
                    if (e == null && c != null)
                        e = new TextElement(c.ToString());
                    if (e != null)
                        Children.Add(e);
                }
        }

        /// <summary>
        /// Creates a default instance of the <see cref="ButtonElement"/>.
        /// </summary>
        ///<param name="style">The <see cref="FlexContainer.Style"/> object is a container for borders
        /// and background that will be added to the <see cref="FlexContainer.Element.Style"/> property. Can be null.
        /// <para>
        /// You should set the <see cref="StyleCollection.ContainerWidth" />
        /// and <see cref="StyleCollection.ContainerHeight"/>
        /// properties
        /// of the request <see cref="FlexContainer.Style"/> object to control the presentation
        /// of this header.
        /// </para>
        /// </param>
        public ButtonElement(Style style)
            : this(style, null)
        { }

        /// <summary>
        /// Creates a default instance of the <see cref="ButtonElement"/>.
        /// </summary>
        /// <param name="content">Content of the element. The image or text will be added
        /// to the Children collection. Can be null.</param>
        public ButtonElement(params object[] content)
            : this(null, content)
        { }

        /// <summary>
        /// Creates a default instance of the <see cref="ButtonElement"/>.
        /// </summary>
        public ButtonElement()
            : this(null, null)
        { }
        #endregion

        #region Public

        /// <summary>
        /// Gets or sets the <see cref="FlexContainer.TextElement"/> of the element.
        /// </summary>
        public string Text
        {
            get { TextElement te = GetTextElement(false); return te == null ? null : te.Text; }
            // Setting Text creates a TextElement at the end of Children when none exists.
            set { GetTextElement(true).Text = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Image"/> of
        /// the <see cref="FlexContainer.ImageElement"/> of the element.
        /// </summary>
        public Drawing.Image Image
        {
            get { ImageElement ie = GetImageElement(false); return ie == null ? null : ie.Image; }
            // Setting Image creates an ImageElement at the front of Children when none exists, so
            // the image comes before the text.
            set { GetImageElement(true).Image = value; }
        }

        /// <summary>
        /// Gets the <see cref="TextElement"/> of the element.
        /// </summary>
        /// <returns>The instance's <see cref="FlexContainer.TextElement"/>, or
        /// null if an <see cref="TextElement"/> of this type does not exist.</returns>
        public TextElement GetTextElement()
        {
            return GetTextElement(false);
        }

        /// <summary>
        /// Gets or adds the <see cref="FlexContainer.TextElement"/> of element.
        /// </summary>
        /// <param name="force">
        ///  True to force creation of the element if one does not otherwise exist; otherwise, false.
        /// </param>
        /// <returns>The instance's <see cref="TextElement"/>, or null if the
        /// element does not exist and <paramref name="force"/> is false.</returns>
        public virtual TextElement GetTextElement(bool force)
        {
            // Returns the first TextElement only; any later ones are ignored.
            foreach (Element e in Children)
            {
                TextElement te = e as TextElement;
                if (te != null)
                    return te;
            }
            if (force)
            {
                TextElement te = new TextElement();
                Children.Add(te);
                return te;
            }
            return null;
        }

        /// <summary>
        /// Gets the <see cref="ImageElement"/> of the element.
        /// </summary>
        /// <returns>The instance's <see cref="FlexContainer.ImageElement"/>, or
        /// null if an <see cref="ImageElement"/> of this type does not exist.</returns>
        public ImageElement GetImageElement()
        {
            return GetImageElement(false);
        }

        /// <summary>
        /// Gets or adds the <see cref="FlexContainer.ImageElement"/> of element.
        /// </summary>
        /// <param name="force">
        ///  True to force creation of the element if one does not otherwise exist; otherwise, false.
        /// </param>
        /// <returns>The instance's <see cref="ImageElement"/>, or null if the
        /// element does not exist and <paramref name="force"/> is false.</returns>
        public ImageElement GetImageElement(bool force)
        {
            foreach (Element e in Children)
            {
                ImageElement ie = e as ImageElement;
                if (ie != null)
                    return ie;
            }
            if (force)
            {
                ImageElement ie = new ImageElement();
                Children.Insert(0, ie);
                return ie;
            }
            return null;
        }

        /// <summary>
        /// Gets or sets the tooltp text for the element.
        /// </summary>
        /// <value>
        /// The default setting is null. If this property is set to null,
        /// or an empty string (""), the <see cref="ToolTipText"/> of the
        /// <see cref="FlexContainer.HostControl"/> is displayed.
        /// </value>
        /// <seealso cref="FlexContainer.IToolTipElement.ToolTipText"/>
        public virtual string ToolTipText
        {
            get
            {
                return this._toolTipText;
            }
            set
            {
                this._toolTipText = value;
            }
        }

        /// <summary>
        /// Initiates a button clicking.
        /// </summary>
        public void PerformClick()
        {
            OnClick();
        }

        #endregion

        #region static methods
        /// <summary>
        /// Gets the image that contains color renderdered content for push button.
        /// </summary>
        /// <param name="sz">The size of the result image.</param>
        /// <param name="text">The text that will be drawn.</param>
        /// <param name="font">The text font.</param>
        /// <param name="focused">True to indicate that the button has input focus, otherwise, false.</param>
        /// <param name="state">The current state of the push button.</param>
        /// <returns>The <see cref="Drawing.Image"/> instance.</returns>
        public static Drawing.Image GetPushImage(Drawing.Size sz, string text, Drawing.Font font,
            bool focused = false, PushButtonState state = PushButtonState.Default)
        {
            using (Drawing.Graphics gr = Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // The caller owns the returned bitmap. The screen Graphics is not used for
                // drawing.
                var res = new Drawing.Bitmap(sz.Width, sz.Height);
                var rc = new Drawing.Rectangle(0, 0, sz.Width, sz.Height);
                using (var grr = Drawing.Graphics.FromImage(res))
                    ButtonRenderer.DrawButton(grr, rc, text, font, focused, state);
                return res;
            }
        }

        /// <summary>
        /// Gets the image that contains color renderdered content for push button.
        /// </summary>
        /// <param name="img">The background picture.</param>
        /// <param name="focused">True to indicate that the button has input focus, otherwise, false.</param>
        /// <param name="state">The current state of the push button.</param>
        /// <returns>The <see cref="Drawing.Image"/> instance.</returns>
        public static Drawing.Image GetPushImage(Drawing.Image img, bool focused = false, PushButtonState state = PushButtonState.Default)
        {
            using (Drawing.Graphics gr = Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // img must not be null, because its size is read directly.
                var res = new Drawing.Bitmap(img.Width, img.Height);
                var rc = new Drawing.Rectangle(0, 0, img.Width, img.Height);
                using (var grr = Drawing.Graphics.FromImage(res))
                    ButtonRenderer.DrawButton(grr, rc, img, rc, focused, state);
                return res;
            }
        }

        /// <summary>
        /// Gets the image of the drop down button.
        /// </summary>
        /// <param name="sz">The size of the button.</param>
        /// <param name="state">The state of the drop down button.</param>
        /// <returns>The <see cref="Drawing.Image"/> instance.</returns>
        public static Drawing.Image GetDropDownButton(Drawing.Size sz, ComboBoxState state = ComboBoxState.Normal)
        {
            using (Drawing.Graphics gr = Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                var res = new Drawing.Bitmap(sz.Width, sz.Height);
                var rc = new Drawing.Rectangle(0, 0, sz.Width, sz.Height);
                using (var grr = Drawing.Graphics.FromImage(res))
                    ComboBoxRenderer.DrawDropDownButton(grr, rc, state);
                return res;
            }
        }
        #endregion

        #region Base Members
        /// <summary>
        /// Overrides the <see cref="Element.OnKeyDown"/> method
        /// which occures while a key is pressed and element has focus.
        /// <param name="e">Provides data for the <see cref="KeyEventArgs"/> event.</param>
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            // Enter clicks at once on key down. Space only shows the pressed state here, and the
            // click follows on key up.
            if (e.KeyCode == Keys.Return && !e.Handled)
            {
                OnClick();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Space && !e.Handled)
            {
                IsPressed = true;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnKeyUp"/> method which
        /// occures while a key is pressed and element has focus.
        /// <param name="e">Provides data for the <see cref="KeyEventArgs"/> event.</param>
        /// </summary>
        public override void OnKeyUp(KeyEventArgs e)
        {
            // A click happens only when the same element saw the Space key go down; Escape cancels
            // it without clicking.
            if (e.KeyCode == Keys.Space && !e.Handled && IsPressed)
            {
                OnClick();
                IsPressed = false;
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Escape && !e.Handled)
            {
                IsPressed = false;
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Overrides the <see cref="Element.OnMouseUp"/> method which is called whenever the
        /// mouse pointer is moved over the element and a mouse button is released.
        /// <param name="e">Data for an <see cref="MouseEventArgs"/> event.</param>
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // A click needs the press to still be active; a press cancelled in the meantime gives
            // no click.
            if (IsPressed && e.Button == MouseButtons.Left)
            {
                OnClick();
                IsPressed = false;
            }
        }
        #endregion

        #region FlexGrid Members
        /// <summary>
        /// This is a virtual method for IUiaButton interface member AcceleratorKey
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string AcceleratorKey => string.Empty;

        /// <summary>
        /// "Invoke" IUiaInvoke interface.
        /// </summary>
        void IUiaInvokeProvider.Invoke()
        {
            // The flag lets OnClick overrides tell a UI Automation call apart; it is cleared
            // afterwards only if PerformClick does not throw.
            UiaCall = true;
            PerformClick();
            UiaCall = false;
        }
        #endregion
    }
}
