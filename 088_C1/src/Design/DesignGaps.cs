// Written from their callers (the grid's designer, its column and style editors, the combo list editor): the
// pieces of the grid's design assembly that stand in no part. The dialogs are plain forms with the members their
// callers use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Win.BrateTra;

namespace C1.Util.Localization
{
    /// <summary>Localizes the design-time texts; no translations of them ship, so the English text stays.</summary>
    internal static class C1Localizer
    {
        internal static string GetString(string text)
        {
            return text;
        }

        /// <summary>Applies the language resources of the current culture to a form's controls.</summary>
        internal static void LocalizeForm(Form form, IContainer components)
        {
            LocalizationHelper.ApplyLocalization(null, form);
        }
    }
}

namespace C1.Win.BrateTra.Design
{
    /// <summary>The horizontal alignments the column editor's buttons set.</summary>
    internal enum HorzAlignEnumEx
    {
        General = 0,
        Left = 1,
        Center = 2,
        Right = 3,
    }

    /// <summary>The vertical alignments the column editor's buttons set.</summary>
    internal enum VertAlignEnumEx
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
    }

    /// <summary>Passes the mouse over the grid on the design surface to its glyph (the column headers).</summary>
    internal class GridBehavior : Behavior
    {
        readonly GridGlyph _glyph;

        internal GridBehavior(GridGlyph glyph)
        {
            _glyph = glyph;
        }

        public override bool OnMouseLeave(Glyph g)
        {
            _glyph.OnMouseLeave();
            return base.OnMouseLeave(g);
        }

        public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
        {
            _glyph.OnMouseMove(button, mouseLoc);
            return base.OnMouseMove(g, button, mouseLoc);
        }

        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
        {
            _glyph.OnMouseDown(button, mouseLoc);
            return base.OnMouseDown(g, button, mouseLoc);
        }
    }

    /// <summary>The colour button of the column editor's tool strip: the colour combo box as a tool strip item.</summary>
    internal class ToolStripColorPickerDropDownButton : ToolStripControlHost
    {
        internal ToolStripColorPickerDropDownButton()
            : base(new C1.Design.ColorPickerControl())
        {
            Control.Width = 60;
            ((C1.Design.ColorPickerControl)Control).DropDownClosed += delegate
            {
                if (ColorChanged != null)
                    ColorChanged(this, EventArgs.Empty);
            };
        }

        public Color Color
        {
            get { return ((C1.Design.ColorPickerControl)Control).Color; }
            set { ((C1.Design.ColorPickerControl)Control).Color = value; }
        }

        public event EventHandler ColorChanged;
    }

    /// <summary>Sets the Fixed and Normal styles being edited to the look of a visual style.</summary>
    internal class GridAutoFormatForm : Form
    {
        readonly SellaRexCollection _styles;
        readonly ListBox _list = new ListBox();

        internal GridAutoFormatForm(SellaRexCollection styles)
        {
            _styles = styles;
            Text = "AutoFormat";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(240, 200);
            _list.Dock = DockStyle.Fill;
            foreach (string name in Enum.GetNames(typeof(VisualStyle)))
                _list.Items.Add(name);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_list);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK && _list.SelectedItem != null)
            {
                bool custom = (string)_list.SelectedItem == VisualStyle.Custom.ToString();
                _styles.Fixed.BackColor = custom ? SystemColors.Control : SystemColors.ControlLight;
                _styles.Normal.BackColor = SystemColors.Window;
            }
        }
    }
}

namespace C1.Design
{
    /// <summary>Picks a .NET format string.</summary>
    internal class C1FormatStringPickerForm : Form
    {
        readonly ComboBox _format = new ComboBox();

        internal C1FormatStringPickerForm()
        {
            Text = "Format";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(240, 60);
            _format.Dock = DockStyle.Top;
            _format.Items.AddRange(new object[] { "N0", "N2", "C", "P", "E", "d", "D", "t", "T", "g", "G" });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_format);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string FormatString
        {
            get { return _format.Text; }
            set { _format.Text = value ?? string.Empty; }
        }
    }

    /// <summary>Picks an edit mask for the grid's masked editor.</summary>
    internal class GaldaZoMaskPickerForm : Form
    {
        readonly ComboBox _mask = new ComboBox();

        internal GaldaZoMaskPickerForm()
        {
            Text = "Edit Mask";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(240, 60);
            _mask.Dock = DockStyle.Top;
            _mask.Items.AddRange(new object[] { "(999) 000-0000", "00/00/0000", "00:00", "99999", "LL-0000" });
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_mask);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>Whether the literals and the prompt are shown while the mask is edited.</summary>
        public bool UpdateWithLiteralsPromptVisible { get; set; }

        public string EditMask
        {
            get { return _mask.Text; }
            set { _mask.Text = value ?? string.Empty; }
        }
    }
}
