/*
 * Hosts an inner text editor inside a scalable control that paints its own background and optional
 * border through Renderer. Text, ReadOnly and PasswordChar pass straight through to the editor,
 * and font, colors and cursor are copied onto it when they change. Key presses on either the host
 * or the editor go to ProcessKeyCommand. Text edits raise ValueChanged unless IsPressed is set,
 * and IValueProvider exposes the same value and event through the virtual GetValue and SetValue.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.FenleVel;
using CTextEditor = C1.FenleVel.Internal.InnerTextBox;

[ToolboxItem(false)]
internal class TextBoxHost : ScalableBaseControl, IValueProvider, IScalableControl
{
    private CTextEditor _textEditor;
    private bool _isCustomized, _drawBorder;
    private EventHandler _valueChanged;

    public TextBoxHost()
        : base()
    {
        // Initialization has to run before arranging, because OnLayoutChanged lays out _textEditor,
        // which does not exist until InitializeTextBox creates it.
        InitializeTextBox();
        OnLayoutChanged();
    }

    protected virtual void InitializeTextBox()
    {
        // EndUpdate sits in the finally block, so it runs even when a step below throws.
        BeginUpdate();

        try
        {
            // Instance initialization.
            _textEditor = new CTextEditor();
            _textEditor.Parent = this;
            _textEditor.KeyDown += new KeyEventHandler(this.TextBoxKeyDown);
            _textEditor.TextChanged += new EventHandler(this.TextBoxTextChanged);
            // The editor takes the host's colors as they are at this point, before BackColor is
            // set to SystemColors.Window below.
            _textEditor.BackColor = this.BackColor;
            _textEditor.ForeColor = this.ForeColor;

            Controls.Add(_textEditor);
            SubscribeChildEvents(_textEditor);

            BackColor = SystemColors.Window;
            TabStop = true;
            // The host is a tab stop but not selectable itself; OnEnter hands focus on to the
            // editor.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }
        finally
        {
            EndUpdate();
        }
    }

    protected virtual void RaiseValueChanged()
    {
        if (_valueChanged != null)
            _valueChanged(this, EventArgs.Empty);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        ProcessKeyCommand(e);
    }

    protected void TextBoxKeyDown(object sender, KeyEventArgs e)
    {
        // Keys typed in the editor take the same path as keys reaching the host through OnKeyDown.
        ProcessKeyCommand(e);
    }

    protected void TextBoxTextChanged(object sender, EventArgs e)
    {
        // While IsPressed is set, text changes do not raise ValueChanged.
        if (IsPressed)
            return;
        RaiseValueChanged();
    }

    protected virtual string GetValue()
    {
        return Text;
    }

    protected virtual void SetValue(object value)
    {
        // Any value that is not a string sets Text to null.
        Text = value as string;
    }

    protected override void OnEnter(EventArgs e)
    {
        _textEditor.Focus();
        base.OnEnter(e);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (_textEditor != null)
        {
            UnsubscribeChildEvents(_textEditor);
            Controls.Remove(_textEditor);

            _textEditor.KeyDown -= new KeyEventHandler(this.TextBoxKeyDown);
            _textEditor.KeyUp -= new KeyEventHandler(this.TextBoxTextChanged);
            _textEditor.Dispose();
            _textEditor = null;
        }
    }

    protected override void OnFontChanged(EventArgs e)
    {
        // While IsPressed is set, the change is neither copied to the editor nor passed to the
        // base handler.
        if (IsPressed)
            return;

        _textEditor.Font = Font;
        base.OnFontChanged(e);
    }

    protected override void OnForeColorChanged(EventArgs e)
    {
        if (IsPressed)
            return;

        _textEditor.ForeColor = ForeColor;
        base.OnForeColorChanged(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        // A disabled control shows the editor text in GrayText, and enabling it again restores
        // ForeColor.
        if (Enabled)
            _textEditor.ForeColor = ForeColor;
        else
            _textEditor.ForeColor = SystemColors.GrayText;
    }

    protected override void OnCursorChanged(EventArgs e)
    {
        _textEditor.Cursor = Cursor;
        base.OnCursorChanged(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Colors equal to the control defaults are passed as Color.Empty, so only changed colors
        // reach the renderer as explicit values.
        Renderer.PaintBackground(Handle, e.Graphics, ClientRectangle, VisualState,
            BackColor == Control.DefaultBackColor ? Color.Empty : BackColor,
            ForeColor == Control.DefaultForeColor ? Color.Empty : ForeColor,
            Scale, DrawBorder);
    }

    protected override void OnLayoutChanged()
    {
        Rectangle rect;

        // With a border, the editor sits inside the scaled inset; without one, it fills the whole
        // client area.
        if (_drawBorder)
            rect = Renderer.GetScaledInset(ClientRectangle, Scale);
        else
            rect = ClientRectangle;

        _textEditor.SetBounds(rect, Scale);

        Refresh();
    }

    protected override RenderFlags VisualState
    {
        get
        {
            RenderFlags states = base.VisualState;
            // Read-only adds the f flag, so the painted state follows the editor's ReadOnly
            // setting.
            if (IsReadOnly)
                states |= RenderFlags.f;
            return states;
        }
    }

    protected CTextEditor TextBox
    {
        get { return _textEditor; }
    }

    public override bool Focused
    {
        get
        {
            // The control counts as focused when either it or its editor has focus. The null check
            // covers a disposed control.
            if (base.Focused)
                return true;
            if (_textEditor != null && _textEditor.Focused)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Declared without override, so this hides the base Text and reads and writes the editor
    /// directly.
    /// </summary>
    public string Text
    {
        get { return _textEditor.Text; }
        set { _textEditor.Text = value; }
    }

    public bool IsReadOnly
    {
        get { return _textEditor.ReadOnly; }
        set
        {
            // Repaints only on a real change, because VisualState depends on ReadOnly.
            if (_textEditor.ReadOnly != value)
            {
                _textEditor.ReadOnly = value;
                Refresh();
            }
        }
    }

    public char PasswordChar
    {
        get { return _textEditor.PasswordChar; }
        set { _textEditor.PasswordChar = value; }
    }

    public bool IsCustomized
    {
        get { return _isCustomized; }
        set { _isCustomized = value; }
    }

    public bool DrawBorder
    {
        get { return _drawBorder; }
        // The setter does not rearrange. The new value takes effect on the next OnLayoutChanged.
        set { _drawBorder = value; }
    }

    public event EventHandler ValueChanged
    {
        add { _valueChanged += value; }
        remove { _valueChanged -= value; }
    }

    /// <summary>
    /// Goes through the virtual GetValue and SetValue, so subclasses can change how the value is
    /// read or stored.
    /// </summary>
    object IValueProvider.Value
    {
        get { return GetValue(); }
        set { SetValue(value); }
    }

    event EventHandler IValueProvider.ValueChanged
    {
        // Shares the same delegate list as the public ValueChanged event.
        add { ValueChanged += value; }
        remove { ValueChanged -= value; }
    }
}
