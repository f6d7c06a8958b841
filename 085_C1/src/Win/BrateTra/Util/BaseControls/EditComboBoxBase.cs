/*
 * A ComboBox base that routes key presses and text changes through a MaskEditor built on the
 * control. It exposes the editor's mask, placeholder and text forms through get and set pairs. The
 * setters rerun the text-changed path so the new setting takes effect at once.
 */
namespace C1.Win.BrateTra.Util.BaseControls
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class EditComboBoxBase : ComboBox
    {
        private MaskEditor msgr;

        public EditComboBoxBase()
        {
            this.msgr = new MaskEditor(this);
        }

        public string GetEditorText()
        {
            return this.msgr.Mask;
        }

        public void SetEditorText(string value)
        {
            this.msgr.Mask = value; OnTextChanged(null);
        }

        public string GetTypedText()
        {
            return this.msgr.GetRawText();
        }

        /// <summary>
        /// Falls back to the control's own Text when the editor reports no unmasked text.
        /// </summary>
        public string GetDisplayText()
        {
            string t = this.msgr.GetUnmaskedText();
            if (t == null) return this.Text;
            return t;
        }

        public bool HasExplicitText()
        {
            return this.msgr.GetUnmaskedText() != null;
        }

        public char GetMaskChar()
        {
            return this.msgr.PlaceHolder;
        }

        public void SetMaskChar(char value)
        {
            this.msgr.PlaceHolder = value; OnTextChanged(null);
        }

        public int GetItemLength(int code)
        {
            return msgr.ToMaskIndex(code);
        }

        /// <summary>
        /// A DropDownList combo takes no typing, so the handlers below then skip the editor and
        /// call the base handler directly.
        /// </summary>
        protected bool IsEditable()
        {
            return DropDownStyle != ComboBoxStyle.DropDownList;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // When the control is editable, the base handler and its KeyPress event run only if
            // the editor returns true.
            bool bHandled = !IsEditable() || msgr.ProcessKeyPress(e);
            if (bHandled) base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            bool bHandled = !IsEditable() || msgr.ProcessTextChanged(e);
            if (bHandled) base.OnTextChanged(e);
        }

        protected bool HasPendingChange()
        {
            return msgr.IsUpdating();
        }

        /// <summary>
        /// Builds a message with wFlags as wParam and a zero lParam, and runs it synchronously
        /// through this control's own WndProc. Reading Handle creates the window if it does not
        /// exist yet.
        /// </summary>
        internal int SendWindowMessage(int msg, int wFlags)
        {
            Message m = Message.Create(Handle, msg, (IntPtr)wFlags, IntPtr.Zero);
            WndProc(ref m);
            return (int)m.Result;
        }
    }
}
