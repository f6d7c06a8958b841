/*
 * A borderless form edits one string property of a designer component in place. ShowForm finds the
 * property by name, places the form and its text box over the given bounds, shows it with the text
 * selected, and sets the designer's InplaceFormVisible flag. Enter, Escape or losing activation
 * hide it. On hide, the text is stored through the property descriptor unless Escape was pressed.
 * When nothing was stored, buttons, menus, galleries and split buttons rewrap their text instead,
 * and the behavior service is then invalidated so the adorners repaint.
 */
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Ribbon.Design.Forms.InnerControls;

namespace C1.Win.Ribbon.Design
{
    using System.Drawing;

    internal class InplaceTextForm : Form
    {
        private ServiceHolder _sh;
        private Component _component;
        private PropertyDescriptor _pd;
        private bool _cancel;

        private IContainer components;
        private TextBox textBox;

        public InplaceTextForm()
        {
            InitializeComponent();
        }

        public InplaceTextForm(ServiceHolder sh)
            : this()
        {
            _sh = sh;
        }
        
        public void ShowForm(Component component, string propertyName, Rectangle bounds, Font font)
        {
            _component = component;
            // Find is case-sensitive, so propertyName must match exactly. A value that is not a
            // string appears as empty text.
            _pd = TypeDescriptor.GetProperties(component).Find(propertyName, false);
            textBox.Text = _pd.GetValue(component) as string;
            Size = bounds.Size;
            Location = bounds.Location;
            textBox.Size = bounds.Size;
            textBox.Font = font;
            // _cancel is reset on each show, so an Escape from an earlier edit does not discard
            // this one.
            _cancel = false;
            _sh.RibbonDesigner.InplaceFormVisible = true;
            base.Show();
            BringToFront();
            textBox.SelectionStart = 0;
            textBox.SelectAll();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                if (_sh != null)
                    cp.Style |= unchecked((int)0x80000000); // WS_POPUP
                return cp;
            }
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Runs on every hide, whether from Enter, Escape or deactivation; only Escape sets
            // _cancel.
            if (!Visible)
            {
                bool changed = false;
                if (!_cancel)
                {
                    string s = textBox.Text;
                    // A null property value is treated as empty text. Writing only on a
                    // real change avoids an empty change record.
                    if (!object.Equals(_pd.GetValue(_component) ?? string.Empty, s))
                    {
                        _pd.SetValue(_component, s);
                        changed = true;
                    }
                }
                // When no new value was stored, RewrapText is called on the component's inner
                // element directly. Component types not listed here get no rewrap.
                if (!changed)
                {
                    if (_component is RibbonButton)
                        ((RibbonButton)_component).XRibbonButton.RewrapText();
                    else if (_component is RibbonMenu)
                        ((RibbonMenu)_component).XRibbonMenu.RewrapText();
                    else if (_component is RibbonGallery)
                        ((RibbonGallery)_component).XRibbonGallery.RewrapText();
                    else if (_component is RibbonSplitButton)
                        ((RibbonSplitButton)_component).XRibbonSplitButton.RewrapText();
                }
                _sh.BehaviorService.Invalidate();
            }
        }

        /// <summary>
        /// Losing activation, for example through a click elsewhere, commits the text just as Enter
        /// does, because _cancel stays false.
        /// </summary>
        protected override void OnDeactivate(System.EventArgs e)
        {
            Hide();
            _sh.RibbonDesigner.InplaceFormVisible = false;
            base.OnDeactivate(e);
        }
        
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyPreview lets the form see these keys before the text box, which accepts Return.
            // SuppressKeyPress keeps the key out of the text box. With Alt, Control or Shift held,
            // the key passes through untouched.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
            {
                if (!e.Alt && !e.Control && !e.Shift)
                {
                    _cancel = e.KeyCode == Keys.Escape;
                    Hide();
                    _sh.RibbonDesigner.InplaceFormVisible = false;
                    e.SuppressKeyPress = true;
                }
            }
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// No border and a Manual start position let ShowForm place the form exactly over the given
        /// bounds. WordWrap off keeps the edited text on one line.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new TextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AcceptsReturn = true;
            this.textBox.AcceptsTab = true;
            this.textBox.BorderStyle = BorderStyle.None;
            this.textBox.Location = new Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new Size(2, 20);
            this.textBox.TabIndex = 0;
            this.textBox.WordWrap = false;
            // 
            // InplaceTextForm
            // 
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(2, 3);
            this.ControlBox = false;
            this.Controls.Add(this.textBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InplaceTextForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
