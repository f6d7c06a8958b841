/*
 * Shows a borderless form holding only a text box, placed over a designer element so that one
 * string property can be edited in place. The caller sets TargetPropName, the bounds and the font.
 * OnLoad copies the property's current value into the box. Closing with Enter, Tab, Up, Down or by
 * losing activation writes the text back through Commit, while Escape sets _cancel so the edit is
 * dropped. The magenta back color equals the transparency key, so any part of the form not covered
 * by the text box shows through.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix.Design
{
    internal class InplaceTextForm : BaseToolForm
    {
        private C1.Util.Design.EscTextBox _textBox;
        /// <summary>
        /// The object whose property is read and written: the designed component, unless a separate
        /// non-null element is passed in.
        /// </summary>
        private object _editedElement;
        /// <summary>
        /// Set by Escape and cleared on each load; while it is true, OnClosing skips Commit.
        /// </summary>
        private bool _cancel;
        private System.ComponentModel.IContainer components;

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Clears the 0x800000 bit from the window style the base form requests, so the
                // window is created without that style.
                cp.Style &= ~0x800000;
                return cp;
            }
        }
        /// <summary>
        /// While this is empty, Commit writes nothing, so closing leaves the element untouched.
        /// </summary>
        private string _targetPropName = string.Empty;

        public InplaceTextForm()
            : base()
        {
            InitializeComponent();
        }

        public InplaceTextForm(object component, object editedElement)
            : base(component)
        {
            _editedElement = component;
            if (editedElement != null)
            {
                _editedElement = editedElement;
            }
            InitializeComponent();

			// L10n:
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.CalviNix.Localization.DesignStrings), this, typeof(InplaceTextForm));
        }

        private void Commit()
        {
            if (!string.IsNullOrEmpty(_targetPropName))
            {
                try
                {
                    // Any exception from writing the value or refreshing the glyphs is swallowed,
                    // so a failed write does not stop the form from closing.
                    SetValue(_editedElement, _targetPropName, _textBox.Text);
                    GlyphController controller = Glyph.Controller;
                    controller.RefreshGlyphs();
                    // Makes this form's glyph the active one again after the refresh.
                    controller.ActiveGlyph = Glyph;
                }
                catch
                {
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            _cancel = false;
            base.OnLoad(e);
            // A value that is null, not a string, or empty leaves the box as it is.
            string text = GetValue(_editedElement, _targetPropName) as string;
            if (!string.IsNullOrEmpty(text))
            {
                Text = text;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // _closing comes from the base form; when it is already set, neither the base handler
            // nor Commit runs again.
            if (_closing)
                return;
            base.OnClosing(e);
            // Commits only if no handler cancelled the close and Escape was not pressed.
            if (!e.Cancel && !_cancel)
            {
                Commit();
            }
        }

        public void SetBounds(Rectangle bounds)
        {
            // Form and text box both take bounds.Size, so bounds of 200×20 give a 200×20 box at
            // bounds.Location.
            Size = _textBox.Size = bounds.Size;
            Location = bounds.Location;
        }

        public void SetFont(Font font)
        {
            _textBox.Font = font;
        }

        public string TargetPropName
        {
            get
            {
                return _targetPropName;
            }

            set
            {
                _targetPropName = value;
            }
        }

        /// <summary>
        /// Hides the inherited Form.Text, so reading or writing Text through this type uses the
        /// text box, not the caption.
        /// </summary>
        public string Text
        {
            get
            {
                return _textBox.Text;
            }

            set
            {
                _textBox.Text = value;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Tab:
                case System.Windows.Forms.Keys.Return:
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Down:
                    // Close runs OnClosing, which commits the text.
                    Close();
                    break;
                case System.Windows.Forms.Keys.Escape:
                    // Marks the edit as cancelled before closing, so OnClosing skips Commit.
                    _cancel = true;
                    Close();
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (_closing)
                return;
            // Clicking elsewhere closes the form, and that commits the text the same way Enter
            // does.
            Close();
            base.OnDeactivate(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._textBox = new C1.Util.Design.EscTextBox();
            this.SuspendLayout();
            // 
            // _textBox
            // 
            this._textBox.AcceptsReturn = true;
            this._textBox.AcceptsTab = true;
            this._textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBox.Location = new System.Drawing.Point(0, 0);
            this._textBox.Multiline = true;
            this._textBox.Name = "_textBox";
            this._textBox.Size = new System.Drawing.Size(2, 3);
            this._textBox.TabIndex = 0;
            this._textBox.WordWrap = false;
            // 
            // InplaceTextForm
            // 
            this.BackColor = System.Drawing.Color.Magenta;
            this.ClientSize = new System.Drawing.Size(2, 3);
            this.ControlBox = false;
            this.Controls.Add(this._textBox);
            this.Name = "InplaceTextForm";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
