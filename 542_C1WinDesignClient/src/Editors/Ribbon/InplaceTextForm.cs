/*
 * Provides a borderless popup with a single text box, placed over a given rectangle to edit one
 * text property in place. ShowForm stores the holder, component and property name, positions the
 * form and text box, shows the form and selects all the text. Editing ends when the form is
 * hidden, either by an unmodified Enter or Escape key or by losing activation. OnVisibleChanged
 * then passes the text, component, property name and cancel flag to the holder.
 */
using C1.Win.Design.Client.Proxies.Ribbon;

using System;
using System.Drawing;
using System.Windows.Forms;


using C1.Win.Util;

using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Ribbon
{
    internal class InplaceTextForm : Form
    {
        readonly TextBox _textBox;
        bool _cancel;
        string _initialPropertyValue;
        IInplaceTextFormHolder _holder;
        ComponentProxy _component;
        string _propertyName;
        Rectangle _initialBounds;
        Font _initialFont;

        public InplaceTextForm()
        {
            _textBox = new TextBox();
            SuspendLayout();

            // textBox
            _textBox.AcceptsReturn = true;
            _textBox.AcceptsTab = true;
            _textBox.BorderStyle = BorderStyle.None;
            _textBox.Size = new Size(2, 20);
            _textBox.TabIndex = 0;
            _textBox.WordWrap = false;

            // this
            BackColor = SystemColors.Window;
            // The size is only an initial value; ShowForm sets the real bounds before each show.
            ClientSize = new Size(2, 3);
            ControlBox = false;
            Controls.Add(_textBox);
            FormBorderStyle = FormBorderStyle.None;
            // With KeyPreview, the form's OnKeyDown sees Enter and Escape before the text box,
            // which accepts Return.
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;

            ResumeLayout(false);
        }

        public void ShowForm(IInplaceTextFormHolder holder, ComponentProxy component,  string propertyValue, string propertyName, Rectangle bounds, Font font)
        {
            _holder = holder;
            _component = component;
            _propertyName = propertyName;
            _initialPropertyValue = propertyValue;
            SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            _textBox.Text = propertyValue;
            _textBox.Size = bounds.Size;
            // The cancel flag is reset on every show, so an Escape from an earlier edit does not
            // cancel this one.
            _cancel = false;


            _initialBounds = bounds;
            _initialFont = font;
            SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);

            Show();
            this.BringToFront();

            _textBox.SelectionStart = 0;
            _textBox.SelectAll();
        }

        #region Hack

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams p = base.CreateParams;
                // A fixed high bit is added to the window style that the base class creates.
                p.Style |= unchecked((int)0x80000000);
                return p;
            }
        }
        #endregion

        #region Rescaling inplace editor

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // The captured font is rescaled by DeviceDpi over SystemDpi each time the form
                // appears. For example, 12 points at a device DPI of 192 against 96 becomes 24.
                var factor = (float)DeviceDpi / DpiHelper.SystemDpi;
                float scale(float value) => value * factor;
                _textBox.Font = new Font(_initialFont.FontFamily, scale(_initialFont.Size), _initialFont.Style, _initialFont.Unit, _initialFont.GdiCharSet, _initialFont.GdiVerticalFont);
            }
            else
            {
                // Hiding reports the result; the holder receives the cancel flag and decides
                // whether to apply the text.
                _holder.UpdateComponentText(_textBox.Text, _component, _propertyName, _cancel);
            }
        }

        #endregion

        #region Event handling

        protected override void OnDeactivate(EventArgs e)
        {
            // Clicking away hides the form, which commits the text unless Escape had set the
            // cancel flag.
            Hide();
            base.OnDeactivate(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                if (!e.Alt && !e.Control && !e.Shift)
                {
                    // The flag is set before Hide, because hiding triggers the report that reads
                    // it. SuppressKeyPress stops the text box from inserting a newline on Enter.
                    _cancel = e.KeyCode == Keys.Escape;
                    Hide();
                    e.SuppressKeyPress = true;
                }
            base.OnKeyDown(e);
        }

        #endregion
    }
}
