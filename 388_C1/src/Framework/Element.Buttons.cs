using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Executes a command when a user selects it. 
    /// </summary>
    internal class ButtonElement : StackPanel, IToolTipElement
    {
        /// <summary>
        /// Occurs when the Button element is clicked.
        /// </summary>
        public event EventHandler Click;
        /// <summary>
        /// The field is public, so it can be changed directly without going through ToolTipText.
        /// </summary>
        public string _toolTipText;
        /// <summary>
        /// Initializes a new instance of the ButtonElement class using the specified style, content, and position.
        /// </summary>
        public ButtonElement(Style style, params object[] content)
        {
            this.HitTestable = true;
            this.Style = style;
            this.Orientation = Orientation.Horizontal;
            if (content != null)
            {
                foreach (object obj in content)
                {
                    // Elements are added as they are, images are wrapped in ImageElement, and any
                    // other non-null object becomes a TextElement of its ToString; null entries
                    // are skipped.
                    Element child = obj as Element;
                    if (child == null && (obj is Image))
                    {
                        child = new ImageElement((Image)obj);
                    }
                    if (child == null && obj != null)
                    {
                        child = new TextElement(obj.ToString());
                    }
                    if (child != null)
                    {
                        this.Children.Add(child);
                    }
                }
            }
        }
        /// <summary>
        /// Initializes a new instance of the ButtonElement class using the specified style with default position.
        /// </summary>
        public ButtonElement(Style style)
            : this(style, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the ButtonElement class containing the specified content.
        /// </summary>
        public ButtonElement(params object[] content)
            : this(null, content)
        {
        }
        /// <summary>
        /// Initializes a new instance of the ButtonElement class with default style.
        /// </summary>
        public ButtonElement()
            : this(null, null)
        {
        }
        /// <summary>
        /// Specifies the text associated with this element.
        /// </summary>
        public string Text
        {
            get
            {
                TextElement te = GetTextElement(false);
                return te == null ? null : te.Text;
            }
            set
            {
                // Setting Text creates a text child if none exists, even when the value is null.
                TextElement te = GetTextElement(true);
                te.Text = value;
            }
        }
        /// <summary>
        /// Specifies the image associated with this element.
        /// </summary>
        public Image Image
        {
            get
            {
                ImageElement ie = GetImageElement(false);
                return ie == null ? null : ie.Image;
            }
            set
            {
                // Setting Image creates an image child if none exists, even when the value is
                // null.
                ImageElement ie = GetImageElement(true);
                ie.Image = value;
            }
        }
        /// <summary>
        /// Gets the TextElement contained by a ButtonElement.
        /// </summary>
        public TextElement GetTextElement()
        {
            return GetTextElement(false);
        }
        /// <summary>
        /// Gets the TextElement contained by a ButtonElement.
        /// </summary>
        public TextElement GetTextElement(bool force)
        {
            foreach (Element child in Children)
            {
                TextElement te = child as TextElement;
                if (te != null)
                {
                    return te;
                }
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
        /// Gets the ImageElement contained by a ButtonElement.
        /// </summary>
        public ImageElement GetImageElement()
        {
            return GetImageElement(false);
        }
        /// <summary>
        /// Gets the ImageElement contained by a ButtonElement.
        /// </summary>
        public ImageElement GetImageElement(bool force)
        {
            foreach (Element child in Children)
            {
                ImageElement ie = child as ImageElement;
                if (ie != null)
                {
                    return ie;
                }
            }
            if (force)
            {
                ImageElement te = new ImageElement();
                // A created image is put first so it appears before any text.
                Children.Insert(0, te);
                return te;
            }
            return null;
        }

        public string ToolTipText
        {
            get 
            { 
                return _toolTipText; 
            }
            set 
            { 
                _toolTipText = value; 
            }
        }

        public void PerformClick()
        {
            OnClick();
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !e.Handled)
            {
                OnClick();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Space && !e.Handled)
            {
                // Space only presses the button; the click fires on key release in OnKeyUp.
                IsPressed = true;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            // A click fires only if the button is still pressed, so Escape between press and
            // release cancels it.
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

        public override void OnMouseUp(MouseEventArgs e)
        {
            // The click fires only on a left-button release while the button is pressed.
            if (IsPressed && e.Button == MouseButtons.Left)
            {
                OnClick();
                IsPressed = false;
            }
        }

        protected virtual void OnClick()
        {
            if (Click != null) { Click(this, EventArgs.Empty); }
        }
    }
    /// <summary>
    /// Represents a UI element that appears as a button supporting checked state.
    /// </summary>
    internal class CheckButtonElement : ButtonElement
    {
        /// <summary>
        /// Occurs when value of Checked property is changed.
        /// </summary>
        public event EventHandler CheckedChanged;

        private CheckState _checkState;

        /// <summary>
        /// Indexed by the numeric CheckBoxState value; both caches are shared by all instances and
        /// their bitmaps are kept.
        /// </summary>
        private static Image[] _visualImages = new Image[13];
        private static Image[] _nonVisualImages = new Image[13];

        /// <summary>
        /// Initializes a new instance of the CheckButtonElement class using the specified style and content.
        /// </summary>
        public CheckButtonElement(Style style, params object[] content)
            : base(style, content)
        {
        }
        /// <summary>
        /// Initializes a new instance of the CheckButtonElement class using the specified style and position.
        /// </summary>
        public CheckButtonElement(Style style)
            : this(style, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the CheckButtonElement class containing the content specified.
        /// </summary>
        public CheckButtonElement(params object[] content)
            : this(null, content)
        {
        }
        /// <summary>
        /// Initializes a new instance of the CheckButtonElement class.
        /// </summary>
        public CheckButtonElement()
            : this(null, null)
        {
        }
        /// <summary>
        /// Gets or sets a value indicating whether to show a checkbox on the element.
        /// </summary>
        public bool ShowCheckBox
        {
            get
            {
                return CheckBoxIndex > -1;
            }
            set
            {
                if (value != ShowCheckBox)
                {
                    // Turning the checkbox on puts it first among the children.
                    CheckBoxIndex = value ? 0 : -1;
                }
            }
        }
        /// <summary>
        /// Gets or sets the position in Children that the Child checkbox indicator should go.
        /// -1 if no checkbox is displayed.
        /// </summary>
        public int CheckBoxIndex
        {
            get
            {
                if (HasChildren)
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        CheckBoxImageElement ie = Children[i] as CheckBoxImageElement;
                        if (ie != null)
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
            set
            {
                int current = CheckBoxIndex;
                if (value != current)
                {
                    if (current > -1)
                    {
                        // The old indicator is removed before the new index is applied, so the
                        // index counts children without it.
                        Children.RemoveAt(current);
                    }
                    if (value > -1)
                    {
                        // Clamped so an index past the end appends the indicator.
                        current = Math.Min(value, Children.Count);
                        Children.Insert(current, new CheckBoxImageElement());
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the element is checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                return CheckState != CheckState.Unchecked;
            }
            set
            {
                if (value != Checked)
                {
                    CheckState = (value ? CheckState.Checked : CheckState.Unchecked);
                }
            }
        }
        /// <summary>
        /// Gets or sets the state of the check box shown for the element.
        /// </summary>
        public CheckState CheckState
        {
            get
            {
                return _checkState;
            }
            set
            {
                if (value != _checkState)
                {
                    _checkState = value;
                    // Pressed look follows the state: only Checked shows pressed, so Indeterminate
                    // counts as Checked for the Checked property but does not look pressed.
                    IsPressed = value == CheckState.Checked;
                    OnCheckedChanged();
                }
            }
        }
        /// <summary>
        /// Gets Image object for CheckBox.
        /// </summary>
        /// <param name="state">CheckBoxState.</param>
        public virtual Image GetCheckboxImage(CheckBoxState state)
        {
            if (!Application.RenderWithVisualStyles)
            {
                return GetCheckboxImageNonVisual(state);   
            }
            return GetCheckboxImageVisual(state);
        }

        private Image GetCheckboxImageVisual(CheckBoxState state)
        {
            Image check = _visualImages[(int)state];
            if (check == null)
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // Every state is drawn on a bitmap of the checked glyph size, so all cached
                    // images have the same size.
                    Size size = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
                    Bitmap bmp = new Bitmap(size.Width, size.Height);
                    using (Graphics big = Graphics.FromImage(bmp))
                    {
                        CheckBoxRenderer.DrawCheckBox(big, Point.Empty, state);
                    }
                    _visualImages[(int)state] = bmp;
                    check = bmp;
                }
            }
            return check;
        }

        private Image GetCheckboxImageNonVisual(CheckBoxState state)
        {
            Image check = _nonVisualImages[(int)state];
            if (check == null)
            {
                ButtonState bs = ButtonState.Normal;
                switch (state)
                {
                    case CheckBoxState.CheckedNormal:
                    case CheckBoxState.CheckedHot:
                    case CheckBoxState.CheckedPressed:
                    case CheckBoxState.CheckedDisabled:
                        bs = ButtonState.Checked;
                        break;
                    case CheckBoxState.MixedNormal:
                    case CheckBoxState.MixedHot:
                    case CheckBoxState.MixedPressed:
                    case CheckBoxState.MixedDisabled:
                        bs = ButtonState.Inactive;
                        break;
                }
                using (Graphics big = Graphics.FromHwnd(IntPtr.Zero))
                {
                    Size size = new Size(13, 13);
                    Bitmap bmp = new Bitmap(size.Width, size.Height);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        ControlPaint.DrawCheckBox(g, 0, 0, size.Width, size.Height, bs);
                    }
                    _nonVisualImages[(int)state] = bmp;
                    check = bmp;
                }                
            }
            return check;
        }

        /// <summary>
        /// Handles the MouseLeaveHover event.
        /// </summary>
        public override void OnMouseLeaveHover(EventArgs e)
        {
            IsPressed = Checked;
        }
        /// <summary>
        /// Handles the MouseUp event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // Unlike the base class, IsPressed is not cleared here; OnClick sets it from the new
            // checked state.
            if (IsPressed && e.Button == MouseButtons.Left)
            {
                OnClick();
            }
        }
        /// <summary>
        /// Handles the LostFocus event.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            IsHot = false;
        }
        /// <summary>
        /// Handles the KeyUp event.
        /// </summary>
        /// <param name="e">A KeyEventArgs that contains the event data.</param>
        public override void OnKeyUp(KeyEventArgs e)
        {
            // Space toggles on release without needing the pressed state set on key down.
            if (e.KeyCode == Keys.Space  && !e.Handled)
            {
                OnClick();
                e.Handled = true;
            }
            if (e.KeyCode == Keys.Escape && !e.Handled)
            {
                IsHot = false;
                e.Handled = true;
            }
            base.OnKeyUp(e);
        }

        protected override void OnClick()
        {
            // Toggling sets IsPressed to the new checked state, so the button stays pressed while
            // checked.
            Checked = IsPressed = !Checked;
            base.OnClick();
        }

        protected virtual void OnCheckedChanged()
        {
            if (CheckedChanged != null) { CheckedChanged(this, EventArgs.Empty); }
            InvalidateCheckBox();
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            InvalidateCheckBox();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            InvalidateCheckBox();
        }

        private void InvalidateCheckBox()
        {
            int cbIndex = CheckBoxIndex;
            if (cbIndex > -1)
            {
                Children[cbIndex].Invalidate();
            }
        }

        private class CheckBoxImageElement : ContentElement
        {
            public override object GetValue()
            {
                // Values are CheckBoxState numbers: 1 to 4 unchecked normal, hot, pressed,
                // disabled, plus 4 for the checked variants or 8 for the mixed (indeterminate) ones;
                // e.g. hot and checked gives 6.
                int index = 1;
                CheckButtonElement b = Parent as CheckButtonElement;
                if (b != null)
                {
                    if (!b.IsEnabled)
                    {
                        index = 4;
                    }
                    else if (b.IsHot)
                    {
                        // Hot with the left mouse button down shows the pressed glyph.
                        index = (Control.MouseButtons & MouseButtons.Left) != 0 ? 3 : 2;
                    }
                    if (b.CheckState == CheckState.Indeterminate)
                    {
                        index += 8;
                    }
                    else if (b.Checked)
                    {
                        index += 4;
                    }
                }
                // b is not null-checked here, so this element must only be a child of a
                // CheckButtonElement.
                return b.GetCheckboxImage((CheckBoxState)index);
            }
        }
    }
}
