/*
 * A combo box built on TextBoxHost. A right-hand drop-down button and a borderless top-most form
 * holding an owner-drawn ListBox supply the list, while the host's text box carries the editable
 * text. ComputeLayoutRects splits the client area between text and button for both OnLayoutChanged
 * and OnPaint. ShowDropDown sizes and places the list form below the control, or above it near the
 * screen edge, pre-selects the row matching the text and shows it. The list commits through
 * CommitSelection and closes through HideDropDown. Owner-side index changes go through the list's
 * SuppressSelection/ResumeSelection counter so they do not trigger a commit.
 */
#pragma warning disable 109
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;
using C1.Util.Win;

[ToolboxItem(false)]
internal class ComboBoxControl : TextBoxHost
{
    private ComboBoxControl.DropDownButton dropDownButton;
    private ComboBoxControl.DropDownForm dropDownForm;
    /// <summary>
    /// int.MinValue means no explicit width, and the drop-down then matches the control's width. An
    /// explicit width is in unscaled units and is multiplied by Scale when the list is shown.
    /// </summary>
    private int dropDownWidth = int.MinValue;
    /// <summary>
    /// Upper limit on the rows shown at once; ShowDropDown clamps the actual row count between 1
    /// and this.
    /// </summary>
    private int maxVisibleItems = 8;
    /// <summary>
    /// The DropStyle setter maps Simple to DropDown, so only DropDown and DropDownList are ever
    /// stored.
    /// </summary>
    private ComboBoxStyle dropStyle = ComboBoxStyle.DropDown;

    public ComboBoxControl()
    {
    }

    /// <summary>
    /// Valid only while the drop-down form exists, that is, between InitializeTextBox and Dispose.
    /// </summary>
    private ComboBoxControl.DropDownForm.DropDownListBox ItemList
    {
        get
        {
            return this.dropDownForm.ItemsBox;
        }
    }

    protected void ComputeLayoutRects(out Rectangle textRect, out Rectangle buttonRect)
    {
        Rectangle rectangle;
        // With a border, the renderer's scaled inset is taken first so neither the text nor the
        // button overlaps the frame.
        if (base.DrawBorder)
        {
            rectangle = this.Renderer.GetScaledInset(base.ClientRectangle, base.Scale);
        }
        else
        {
            rectangle = base.ClientRectangle;
        }
        buttonRect = default(Rectangle);
        // The button is as wide as a vertical scroll bar times Scale (17 px at scale 2 gives 34).
        // It spans the full inner height and sits flush right, and the text rectangle keeps the
        // rest on the left.
        buttonRect.Width = Utils.Round((double)SystemInformation.VerticalScrollBarWidth * base.Scale);
        buttonRect.Height = rectangle.Height;
        buttonRect.X = rectangle.Right - buttonRect.Width;
        buttonRect.Y = rectangle.Top;
        textRect = rectangle;
        textRect.Width -= buttonRect.Width;
    }

    /// <summary>
    /// The button and the drop-down form are created before the base sets up the text box, because
    /// OnLayoutChanged and OnEnabledChanged dereference both.
    /// </summary>
    protected override void InitializeTextBox()
    {
        this.BeginUpdate();
        try
        {
            this.dropDownButton = new ComboBoxControl.DropDownButton(this);
            this.dropDownButton.Parent = this;
            // Paired with UnsubscribeChildEvents in Dispose.
            this.SubscribeChildEvents(this.dropDownButton);
            this.dropDownForm = new ComboBoxControl.DropDownForm(this);
            base.InitializeTextBox();
        }
        finally
        {
            base.EndUpdate();
        }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The button is unsubscribed before disposal. The drop-down form is never parented to this
        // control, so it is disposed here explicitly.
        if (this.dropDownButton != null)
        {
            this.UnsubscribeChildEvents(this.dropDownButton);
            this.dropDownButton.Dispose();
            this.dropDownButton = null;
        }
        if (this.dropDownForm != null)
        {
            this.dropDownForm.Dispose();
            this.dropDownForm = null;
        }
    }

    protected override void OnLayoutChanged()
    {
        Rectangle rect;
        Rectangle rectangle;
        this.ComputeLayoutRects(out rectangle, out rect);
        // Both rectangles are recomputed and the row height remeasured, since the font and Scale
        // both affect them.
        this.dropDownButton.SetBounds(rect.X, rect.Y, rect.Width, rect.Height);
        this.TextBox.SetBounds(rectangle, base.Scale);
        this.ItemList.ItemHeight = this.ItemList.GetItemHeight();
        this.Refresh();
    }

    protected override void ProcessKeyCommand(KeyEventArgs e)
    {
        // Keys already marked handled are skipped; Alt+Up and Alt+Down toggle the list.
        if (!e.Handled)
        {
            if (e.Modifiers == Keys.Alt)
            {
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    e.Handled = true;
                    // A missing form and a hidden form both count as closed.
                    if (this.dropDownForm == null || !this.dropDownForm.Visible)
                    {
                        this.ShowDropDown();
                    }
                    else
                    {
                        this.HideDropDown();
                    }
                }
            }
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Rectangle rect;
        Rectangle rectangle;
        // Here the first out value, the text rectangle, goes to the renderer, and the label text
        // comes from SelectedText rather than the text box.
        this.ComputeLayoutRects(out rect, out rectangle);
        this.Renderer.PaintButtonLabel(base.Handle, e.Graphics, base.ClientRectangle, this.VisualState, (this.BackColor == Control.DefaultBackColor) ? Color.Empty : this.BackColor, (this.ForeColor == Control.DefaultForeColor) ? Color.Empty : this.ForeColor, this.SelectedText, this.Font, rect, this.dropStyle == ComboBoxStyle.DropDownList, base.Scale, base.DrawBorder);
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);
        // Keeps the list's colors in step with the control's.
        if (this.ItemList != null)
        {
            this.ItemList.BackColor = this.BackColor;
        }
    }

    protected override void OnForeColorChanged(EventArgs e)
    {
        base.OnForeColorChanged(e);
        if (this.ItemList != null)
        {
            this.ItemList.ForeColor = this.ForeColor;
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // In DropDownList style the whole control acts as the button: a press takes focus and
        // opens the list.
        if (this.dropStyle == ComboBoxStyle.DropDownList)
        {
            this.Focus();
            this.ShowDropDown();
        }
        base.OnMouseDown(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        // The button mirrors Enabled so its own VisualState shows the disabled look.
        this.dropDownButton.Enabled = this.Enabled;
        base.OnEnabledChanged(e);
    }

    protected override string GetValue()
    {
        return this.Text;
    }

    protected override void SetValue(object value)
    {
        // A non-string value becomes null through the as cast.
        this.Text = (value as string);
    }

    internal void ShowDropDown()
    {
        // A read-only host never opens the list.
        if (!base.IsReadOnly)
        {
            // For example, an explicit width of 150 at Scale 2 gives 300 px.
            int width = (this.dropDownWidth == int.MinValue) ? this.Size.Width : Utils.Round((double)this.dropDownWidth * base.Scale);
            // Items.Count is clamped to the range 1 through MaxVisibleItems, so an empty list
            // still gets one row. For example, 20 items, a limit of 8 and a row height of 17 give
            // 8 × 17 + 2 = 138 px.
            int visibleCount = Math.Max(1, Math.Min(this.MaxVisibleItems, this.Items.Count));
            int listHeight = visibleCount * this.ItemList.GetItemHeight() + 2;
            Rectangle screen;
            // With several monitors the whole virtual desktop bounds placement; with one, the
            // working area, which excludes the taskbar.
            if (SystemInformation.MonitorCount > 1)
            {
                screen = SystemInformation.VirtualScreen;
            }
            else
            {
                screen = SystemInformation.WorkingArea;
            }
            // Location and Bottom are in the parent's coordinates, so the parent converts the
            // point under the control's left edge to screen coordinates.
            Point point = new Point(this.Location.X, this.Bottom);
            point = this.Parent.PointToScreen(point);
            // A list that would run past the right edge is shifted left by the overflow: X 900,
            // width 200 and right edge 1024 give X 824.
            if (point.X + width > screen.Right)
            {
                point.X -= point.X + width - screen.Right;
            }
            // A list that would run past the bottom opens above the control instead. From Y 700,
            // with Height 21 and a list height of 138, it moves to 700 − 21 − 138 = 541, so its
            // bottom meets the control's top.
            if (point.Y + listHeight > screen.Bottom)
            {
                point.Y = point.Y - this.Height - listHeight;
            }
            // Selection is suppressed so pre-selecting does not run CommitSelection. In DropDown
            // style the first item whose ToString equals the text is selected; with no match, the
            // list keeps its previous index.
            this.ItemList.SuppressSelection();
            try
            {
                if (this.dropStyle == ComboBoxStyle.DropDown)
                {
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        if (this.Items[i].ToString() == this.TextBox.Text)
                        {
                            this.ItemList.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }
            finally
            {
                this.ItemList.ResumeSelection();
            }
            // The same bounds are set before and again after Show, so the form ends at the
            // computed rectangle whatever Show does to it.
            this.dropDownForm.SetBounds(point.X, point.Y, width, listHeight);
            this.dropDownForm.Show();
            this.dropDownForm.SetBounds(point.X, point.Y, width, listHeight);
            // When the selected row lies beyond the first page, the list scrolls so that row
            // becomes the last visible one: selected 10 with 8 visible rows gives TopIndex 3.
            if (this.ItemList.SelectedIndex >= 0 && this.ItemList.SelectedIndex >= visibleCount)
            {
                this.ItemList.TopIndex = this.ItemList.SelectedIndex - visibleCount + 1;
            }
            if (this.dropStyle == ComboBoxStyle.DropDownList)
            {
                this.Refresh();
            }
        }
    }

    internal void HideDropDown()
    {
        if (this.dropDownForm != null)
        {
            this.dropDownForm.Hide();
            this.TextBox.Focus();
            this.Refresh();
        }
    }

    internal void CommitSelection()
    {
        // An index outside the item range, including -1 for no selection, leaves the text
        // unchanged. Only DropDownList raises ValueChanged here; DropDown style just writes the
        // item text into the text box.
        if (this.ItemList.SelectedIndex >= 0 && this.ItemList.SelectedIndex < this.Items.Count)
        {
            this.TextBox.Text = this.Items[this.ItemList.SelectedIndex].ToString();
            if (this.dropStyle == ComboBoxStyle.DropDownList)
            {
                this.RaiseValueChanged();
            }
            this.Refresh();
        }
    }

    public static Size MeasureTextSize(string text, Font font, bool border)
    {
        Size result = default(Size);
        using (TextBox textBox = new TextBox())
        {
            textBox.Text = text;
            textBox.Font = font;
            if (border)
            {
                textBox.BorderStyle = BorderStyle.Fixed3D;
            }
            else
            {
                textBox.BorderStyle = BorderStyle.None;
            }
            // The height is at least a scroll-bar thumb's height, and the width adds one
            // scroll-bar width for the button. Empty text uses a 24 px text area, for example 24 +
            // 17 = 41 with a 17 px scroll bar.
            result.Height = Math.Max(textBox.PreferredSize.Height, SystemInformation.VerticalScrollBarThumbHeight);
            if (text != null && text.Length > 0)
            {
                result.Width = textBox.PreferredSize.Width + SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                result.Width = 24 + SystemInformation.VerticalScrollBarWidth;
            }
        }
        return result;
    }

    public override bool Focused
    {
        get
        {
            // Focus counts whether it is on the control itself or on its text box, list or button,
            // so the composite behaves as one focused control for VisualState and DropStyle.
            if (base.Focused)
            {
                return true;
            }
            if (this.TextBox != null && this.TextBox.Focused)
            {
                return true;
            }
            if (this.ItemList != null && this.ItemList.Focused)
            {
                return true;
            }
            return this.dropDownButton != null && this.dropDownButton.Focused;
        }
    }

    public int DropDownWidth
    {
        get
        {
            if (this.dropDownWidth != int.MinValue)
            {
                return this.dropDownWidth;
            }
            return this.Size.Width;
        }
        set
        {
            // Stored unscaled; assigning int.MinValue restores the behaviour of following the
            // control's width.
            this.dropDownWidth = value;
        }
    }

    public int MaxVisibleItems
    {
        get
        {
            return this.maxVisibleItems;
        }
        set
        {
            this.maxVisibleItems = value;
        }
    }

    public ComboBoxStyle DropStyle
    {
        get
        {
            return this.dropStyle;
        }
        set
        {
            if (value == ComboBoxStyle.Simple)
            {
                value = ComboBoxStyle.DropDown;
            }
            if (this.dropStyle != value)
            {
                this.dropStyle = value;
                // Only DropDownList is focusable as a whole. In DropDown the visible text box
                // takes input, and focus moves into it when the composite already has focus.
                base.SetStyle(ControlStyles.Selectable, this.dropStyle == ComboBoxStyle.DropDownList);
                this.TextBox.Visible = (this.dropStyle == ComboBoxStyle.DropDown);
                if (this.TextBox.Visible && this.Focused)
                {
                    this.TextBox.Focus();
                }
                base.Refresh();
            }
        }
    }

    public ListBox.ObjectCollection Items
    {
        get
        {
            return this.ItemList.Items;
        }
    }

    public int SelectedIndex
    {
        get
        {
            return this.ItemList.SelectedIndex;
        }
        set
        {
            // Only a real change does anything: -1 clears the selection and any index from
            // Items.Count up throws. The list change is suppressed so CommitSelection does not
            // run. This setter then updates the text (DropDown only), repaints and raises
            // ValueChanged itself.
            if (this.ItemList.SelectedIndex != value)
            {
                if (value < -1 || value >= this.Items.Count)
                {
                    throw new ArgumentOutOfRangeException("SelectedIndex");
                }
                this.ItemList.SuppressSelection();
                try
                {
                    this.ItemList.SelectedIndex = value;
                }
                finally
                {
                    this.ItemList.ResumeSelection();
                }
                if (this.dropStyle == ComboBoxStyle.DropDown)
                {
                    this.TextBox.Text = this.SelectedText;
                }
                this.Refresh();
                this.RaiseValueChanged();
            }
        }
    }

    public string SelectedText
    {
        get
        {
            // Returns an empty string when nothing is selected.
            if (this.SelectedIndex >= 0 && this.SelectedIndex < this.Items.Count)
            {
                return this.Items[this.SelectedIndex].ToString();
            }
            return string.Empty;
        }
    }

    public string Text
    {
        get
        {
            // DropDown returns whatever is typed, even when no item matches; DropDownList returns
            // the selected item's text.
            if (this.dropStyle == ComboBoxStyle.DropDown)
            {
                return this.TextBox.Text;
            }
            return this.SelectedText;
        }
        set
        {
            // The first item whose ToString equals the value is selected, so duplicates resolve to
            // the earliest. Without a match the selection is cleared to -1, but the text box still
            // receives the value, and ValueChanged is raised in both cases.
            int selectedIndex = -1;
            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i].ToString() == value)
                {
                    selectedIndex = i;
                    break;
                }
            }
            this.ItemList.SuppressSelection();
            try
            {
                this.ItemList.SelectedIndex = selectedIndex;
            }
            finally
            {
                this.ItemList.ResumeSelection();
            }
            this.TextBox.Text = value;
            this.RaiseValueChanged();
        }
    }

    /// <summary>
    /// The arrow button at the right edge. It never takes focus or a tab stop: it hands focus to
    /// the owner on mouse down and opens the list on click. It paints only a frame, through the
    /// owner's renderer at the owner's Scale.
    /// </summary>
    private class DropDownButton : Button
    {
        private ComboBoxControl owner;
        private bool isPressed;

        public DropDownButton(ComboBoxControl owner)
        {
            this.owner = owner;
            this.TabStop = false;
            base.SetStyle(ControlStyles.Selectable, false);
            base.SetStyle(ControlStyles.UserPaint, true);
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.owner.Renderer.PaintButtonFrame(base.Handle, e.Graphics, base.ClientRectangle, this.VisualState, this.owner.Scale);
        }

        protected override void OnClick(EventArgs e)
        {
            this.owner.ShowDropDown();
            base.OnClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.isPressed = true;
            this.owner.Focus();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.isPressed = false;
            base.OnMouseUp(e);
        }

        protected RenderFlags VisualState
        {
            get
            {
                // Before the handle exists, only the base flag is returned.
                if (!base.IsHandleCreated)
                {
                    return RenderFlags.a;
                }
                RenderFlags flags = RenderFlags.a;
                if (this.isPressed)
                {
                    flags |= RenderFlags.c;
                }
                if (ControlUtils.IsMouseOver(this))
                {
                    flags |= RenderFlags.d;
                }
                if (!base.Enabled)
                {
                    flags |= RenderFlags.e;
                }
                return flags;
            }
        }
    }

    /// <summary>
    /// A borderless, top-most window that stays out of the taskbar, is positioned by hand, hosts
    /// the list and closes when it loses activation.
    /// </summary>
    private class DropDownForm : Form
    {
        private ComboBoxControl owner;
        private ComboBoxControl.DropDownForm.DropDownListBox itemsBox;

        public DropDownForm(ComboBoxControl owner)
        {
            this.owner = owner;
            base.TopMost = true;
            base.FormBorderStyle = FormBorderStyle.None;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.Manual;
            // KeyPreview lets OnKeyDown see keys before the list box does, so Enter, Space, Escape
            // and the Alt+arrow keys are handled at form level.
            base.KeyPreview = true;
            this.itemsBox = new ComboBoxControl.DropDownForm.DropDownListBox(this);
            this.itemsBox.Parent = this;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (this.itemsBox != null)
            {
                this.itemsBox.Dispose();
                this.itemsBox = null;
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            if (this.owner != null)
            {
                Win32.SendMessage(this.owner.FindForm().Handle, 134, (IntPtr)1, IntPtr.Zero);
            }
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (this.owner != null)
            {
                // Activating any other window deactivates this form and closes the list.
                this.owner.HideDropDown();
            }
            base.OnDeactivate(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Modifiers == Keys.Alt)
            {
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    e.Handled = true;
                    if (this.owner != null)
                    {
                        this.owner.HideDropDown();
                    }
                    return;
                }
            }
            // Enter or Space commits the highlighted row and closes. Escape closes without
            // committing, so a row reached only by hovering is discarded.
            if (e.Modifiers == Keys.None && (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space))
            {
                e.Handled = true;
                if (this.owner != null)
                {
                    this.owner.CommitSelection();
                    this.owner.HideDropDown();
                }
                return;
            }
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                if (this.owner != null)
                {
                    this.owner.HideDropDown();
                }
            }
        }

        public ComboBoxControl DropDown
        {
            get
            {
                return this.owner;
            }
        }

        public ComboBoxControl.DropDownForm.DropDownListBox ItemsBox
        {
            get
            {
                return this.itemsBox;
            }
        }

        /// <summary>
        /// Fills the drop-down form and owner-draws its rows in the owner's scaled font. Selection
        /// changes commit to the owner unless they happen between SuppressSelection and
        /// ResumeSelection.
        /// </summary>
        [ToolboxItem(false)]
        public class DropDownListBox : ListBox
        {
            private ComboBoxControl.DropDownForm parentForm;
            private int suppressCount;

            public DropDownListBox(ComboBoxControl.DropDownForm parentForm)
            {
                this.parentForm = parentForm;
                this.BackColor = this.DropDownControl.BackColor;
                this.ForeColor = this.DropDownControl.ForeColor;
                this.BorderStyle = BorderStyle.FixedSingle;
                this.Dock = DockStyle.Fill;
                // With IntegralHeight off, the list takes exactly the height ShowDropDown computed
                // instead of snapping to whole rows.
                this.IntegralHeight = false;
                this.DrawMode = DrawMode.OwnerDrawFixed;
                this.ItemHeight = this.GetItemHeight();
            }

            protected override void OnSelectedIndexChanged(EventArgs e)
            {
                // While suppressed, both the commit and the base SelectedIndexChanged event are
                // skipped.
                if (!this.IsSelectionSuppressed)
                {
                    this.DropDownControl.CommitSelection();
                    base.OnSelectedIndexChanged(e);
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                // Releasing the mouse over the list closes the drop-down.
                this.DropDownControl.HideDropDown();
                base.OnMouseUp(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                // This finds the row under the pointer: row height 17, Y 40 and TopIndex 3 give 40
                // / 17 + 3 = 5. Hovering moves the highlight without committing, and only in-range
                // rows reach the base handler.
                int index = e.Y / this.GetItemHeight() + this.TopIndex;
                if (index >= 0 && index < base.Items.Count)
                {
                    this.SuppressSelection();
                    try
                    {
                        this.SelectedIndex = index;
                    }
                    finally
                    {
                        this.ResumeSelection();
                    }
                    base.OnMouseMove(e);
                }
            }

            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                e.DrawBackground();
                using (SolidBrush solidBrush = new SolidBrush(e.ForeColor))
                {
                    // A font scaled by the owner's Scale is built for each row and disposed
                    // afterwards. Text starts 3 px from the left and is centred vertically, so a
                    // 20 px row with 14 px text gets a 3 px top offset.
                    using (Font font = new Font(e.Font.FontFamily, (float)((double)this.DropDownControl.Font.Size * this.DropDownControl.Scale), e.Font.Style, e.Font.Unit, e.Font.GdiCharSet))
                    {
                        if (e.Index >= 0 && e.Index < base.Items.Count)
                        {
                            string text = base.Items[e.Index].ToString();
                            SizeF sizeF = e.Graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
                            PointF point = new PointF((float)(e.Bounds.Left + 3), (float)e.Bounds.Top + ((float)e.Bounds.Height - sizeF.Height) / 2f);
                            e.Graphics.DrawString(text, font, solidBrush, point);
                        }
                    }
                }
                base.OnDrawItem(e);
            }

            protected bool IsSelectionSuppressed
            {
                get
                {
                    // A counter rather than a flag, so nested suppress calls stay in force until
                    // each one is resumed. Every SuppressSelection must be matched by
                    // ResumeSelection, as the try/finally callers do.
                    return this.suppressCount != 0;
                }
            }

            internal int GetItemHeight()
            {
                int result;
                using (Graphics graphics = this.CreateGraphics())
                {
                    // Measures "Wg" in the owner's font, scales the height and adds 4: a height of
                    // 13 at scale 2 gives 26 + 4 = 30.
                    SizeF sizeF = graphics.MeasureString("Wg", this.DropDownControl.Font, PointF.Empty, StringFormat.GenericTypographic);
                    result = Utils.Round((double)sizeF.Height * this.DropDownControl.Scale) + 4;
                }
                return result;
            }

            internal void SuppressSelection()
            {
                this.suppressCount++;
            }

            internal void ResumeSelection()
            {
                this.suppressCount--;
            }

            public ComboBoxControl.DropDownForm ParentForm
            {
                get
                {
                    return this.parentForm;
                }
            }

            public ComboBoxControl DropDownControl
            {
                get
                {
                    return this.parentForm.DropDown;
                }
            }
        }
    }
}
