/*
 * Provides a single-line typed text editor element for filter values. The hosted text box is given
 * a data type, and its ValueChanged is forwarded as this element's ValueChanged, while Value reads
 * and writes the box directly. ApplyStyle builds normal, hot, pressed, hot-pressed and disabled
 * styles from the editor theme, and the focus handling pushes keyboard focus into the hosted
 * control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter;
using C1.Win.GaldaZo;

internal class ValueEditor:TextBoxElement,IValueEditor {

    private readonly C1.Win.GaldaZo.C1TextBox _textbox;

    public ValueEditor(Type type)
        : base() {

        this.Focusable = true;
        this.AutoWidth=true;

        // CreateTextBoxControl calls BeginInit on the box it creates; the EndInit at the end of
        // this constructor closes that pair once all the settings here are made.
        _textbox = (this.TextBox as C1.Win.GaldaZo.C1TextBox);
       _textbox.TextDetached = false;
        _textbox.ErrorInfo.ErrorAction = C1.Win.GaldaZo.ErrorActionEnum.SetValueOnError;
        _textbox.Multiline = false;
        _textbox.WordWrap = false;

        _textbox.DataType=type;
        _textbox.EmptyAsNull = true;

        _textbox.ValueChanged += this._textbox_ValueChanged;

        Style = new Style();
        ((System.ComponentModel.ISupportInitialize)_textbox).EndInit();
    }

    public event EventHandler ValueChanged;

    protected void RaiseValueChanged() {
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    public object Value {

        get { return _textbox.Value; }
        set
        {
            _textbox.Value = value;
        }
    }

    public void Dispose() {
        // The IsDisposed check makes repeated Dispose calls harmless, and the handler is detached
        // before the box is disposed.
        if (!(_textbox.IsDisposed)) {
            _textbox.ValueChanged -= _textbox_ValueChanged;
            _textbox.Dispose();
        }
    }

    public virtual void ApplyStyle(FilterEditorTheme theme) {

        FilterEditorTheme t = theme as FilterEditorTheme;

        // Missing state styles are created with word wrap off before the theme is layered on: the
        // base Editor style goes first, then the state overlay, with Pressed using Selected and
        // HotPressed using HotSelected.
        if (Style == null)
        {
            Style = new Style() { WordWrap = false };
        }
        t.Editor.ApplyToStyle(Style);

        if (Style.Hot == null)
        {
            Style.Hot = new Style() { WordWrap = false };
        }
        t.Editor.ApplyToStyle(Style.Hot);
        t.Editor.Hot.ApplyToStyle(Style.Hot);

        if (Style.Pressed == null)
        {
            Style.Pressed = new Style() { WordWrap = false };
        }
        t.Editor.ApplyToStyle(Style.Pressed);
        t.Editor.Selected.ApplyToStyle(Style.Pressed);

        if (Style.HotPressed == null)
        {
            Style.HotPressed = new Style() { WordWrap = false };
        }
        t.Editor.ApplyToStyle(Style.HotPressed);
        t.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

        if (Style.Disabled == null)
        {
            Style.Disabled = new Style() { WordWrap = false };
        }
        t.Editor.ApplyToStyle(Style.Disabled);
        t.Editor.Disabled.ApplyToStyle(Style.Disabled);
    }

    private void _textbox_ValueChanged(object sender, EventArgs e) {
        ValueChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Only the alignment is refreshed, and the base method is not called.
    /// </summary>
    protected override void ApplyTextBoxStyle() {
        if (TextBox != null) {
            this.UpdateAlignment();
        }
    }

    protected override TextBox CreateTextBoxControl() {

        C1SingleLineTextBox t = new C1SingleLineTextBox();
        ((ISupportInitialize)t).BeginInit();
        return t;
    }

    public override void OnGotFocus(EventArgs e) {
        base.OnGotFocus(e);
        Control.Focus();
        // IsHot is true when the hosted control has focus, or when there is no control.
        this.IsHot = (this.Control == null) || this.Control.ContainsFocus;
    }

    public override void UpdateControlBounds() {
        // Records whether the control already had a parent, so that focus is given only the first
        // time the base call attaches it.
        bool flag = (this.Control.Parent != null);
        base.UpdateControlBounds();
        if (!flag && (this.Control.Parent != null)) {
            this.Control.Focus();
        }
    }

    bool IValueEditor.Enabled {

        get { return this.Enabled; }
        set { this.Enabled = value; }
    }

}
