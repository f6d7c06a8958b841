// In no part: the drop-down control of C1PageSettingsEditor (the property grid's editor of a page layout's
// PageSettings, [Editor("C1.FenleVel.Design.C1PageSettingsEditor, C1.TalleRen.4.Design")] in 519's PageLayout).
// C1PageSettingsEditor derives from 079's DropDownEditorBase, which makes this control with its parameterless
// constructor, hands it the value (SetValue), shows it in the editor service's drop-down and, when it closes with OK,
// takes its Value. The control edits a copy of the C1PageSettings: the paper kind (a known kind sets the size), the
// orientation (turning swaps the size), the page size and margins as length texts ("8.5in", "20mm"), and whether the
// printer's paper is used; OK (or Enter) hands the copy back, Cancel (or Escape, or closing elsewhere) keeps the old
// settings. A length that does not parse keeps the drop-down open and names the box.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.BeldaTor.Design;

namespace C1.FenleVel.Design
{
    internal class C1PageSettingsEditorControl : DropDownEditorControlBase
    {
        private readonly ComboBox _paperKind = new ComboBox();
        private readonly CheckBox _landscape = new CheckBox();
        private readonly CheckBox _usePrinterPaperSize = new CheckBox();
        private readonly TextBox _width = new TextBox();
        private readonly TextBox _height = new TextBox();
        private readonly TextBox _left = new TextBox();
        private readonly TextBox _top = new TextBox();
        private readonly TextBox _right = new TextBox();
        private readonly TextBox _bottom = new TextBox();
        private readonly Label _error = new Label();
        private readonly Button _ok = new Button();
        private readonly Button _cancel = new Button();

        private C1PageSettings _edited;

        public C1PageSettingsEditorControl()
        {
            Size = new Size(250, 236);
            _paperKind.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (C1PageSettings.Paper paper in C1PageSettings.PaperSizes)
                _paperKind.Items.Add(paper.Kind);
            _paperKind.Items.Add(PaperKind.Custom);
            _paperKind.SelectedIndexChanged += (s, e) => OnPaperKindChanged();
            _landscape.Text = "Landscape";
            _landscape.CheckedChanged += (s, e) => OnLandscapeChanged();
            _usePrinterPaperSize.Text = "Use printer paper size";

            int y = 6;
            AddRow("Paper", _paperKind, ref y);
            AddRow("Width", _width, ref y);
            AddRow("Height", _height, ref y);
            _landscape.SetBounds(80, y, 160, 20); y += 24;
            AddRow("Left", _left, ref y);
            AddRow("Top", _top, ref y);
            AddRow("Right", _right, ref y);
            AddRow("Bottom", _bottom, ref y);
            _usePrinterPaperSize.SetBounds(6, y, 230, 20); y += 22;
            _error.SetBounds(6, y, 238, 16);
            _error.ForeColor = Color.Red;
            _ok.Text = "OK";
            _ok.SetBounds(88, Height - 28, 75, 23);
            _cancel.Text = "Cancel";
            _cancel.SetBounds(169, Height - 28, 75, 23);
            Controls.AddRange(new Control[] { _landscape, _usePrinterPaperSize, _error, _ok, _cancel });
            AcceptButton = _ok;
            CancelButton = _cancel;
        }

        private void AddRow(string caption, Control editor, ref int y)
        {
            var label = new Label { Text = caption };
            label.SetBounds(6, y + 3, 70, 16);
            editor.SetBounds(80, y, 160, 20);
            Controls.Add(label);
            Controls.Add(editor);
            y += 24;
        }

        /// <summary>The settings as edited so far (a copy of the value the editor was given).</summary>
        internal C1PageSettings Edited
        {
            get { return _edited; }
        }

        internal ComboBox PaperKindBox { get { return _paperKind; } }
        internal CheckBox LandscapeBox { get { return _landscape; } }
        internal TextBox WidthBox { get { return _width; } }
        internal TextBox LeftMarginBox { get { return _left; } }
        internal string ErrorText { get { return _error.Text; } }

        /// <summary>Enter and Escape, as the drop-down's keys reach the control.</summary>
        internal bool PressKey(Keys key)
        {
            return ProcessDialogKey(key);
        }

        protected override void OnValueChanged()
        {
            var source = Value as C1PageSettings;
            _edited = source != null ? source.Clone() : new C1PageSettings();
            BeginUpdate();
            try
            {
                int i = _paperKind.Items.IndexOf(_edited.PaperKind);
                _paperKind.SelectedIndex = i >= 0 ? i : _paperKind.Items.IndexOf(PaperKind.Custom);
                _landscape.Checked = _edited.Landscape;
                _usePrinterPaperSize.Checked = _edited.UsePrinterPaperSize;
                _left.Text = _edited.LeftMargin.ToString();
                _top.Text = _edited.TopMargin.ToString();
                _right.Text = _edited.RightMargin.ToString();
                _bottom.Text = _edited.BottomMargin.ToString();
                ShowSize();
                _error.Text = "";
            }
            finally
            {
                EndUpdate();
            }
        }

        private void ShowSize()
        {
            _width.Text = _edited.Width.ToString();
            _height.Text = _edited.Height.ToString();
            bool custom = (PaperKind)_paperKind.SelectedItem == PaperKind.Custom;
            _width.ReadOnly = !custom;
            _height.ReadOnly = !custom;
        }

        private void OnPaperKindChanged()
        {
            if (UpdateLocked || _edited == null)
                return;
            _edited.PaperKind = (PaperKind)_paperKind.SelectedItem;
            ShowSize();
        }

        private void OnLandscapeChanged()
        {
            if (UpdateLocked || _edited == null)
                return;
            // a custom size typed so far is taken before the page turns
            if ((PaperKind)_paperKind.SelectedItem == PaperKind.Custom && !ReadSize())
                return;
            _edited.Landscape = _landscape.Checked;
            ShowSize();
        }

        private bool ReadSize()
        {
            Unit w, h;
            if (!ReadUnit(_width, "Width", out w) || !ReadUnit(_height, "Height", out h))
                return false;
            _edited.Width = w;
            _edited.Height = h;
            return true;
        }

        private bool ReadUnit(TextBox box, string caption, out Unit unit)
        {
            unit = default(Unit);
            try
            {
                unit = new Unit(box.Text.Trim());
                if (unit.ConvertUnit(UnitTypeEnum.Inch) < 0)
                    throw new FormatException();
                return true;
            }
            catch (Exception)
            {
                _error.Text = string.Format("{0}: \"{1}\" is not a length.", caption, box.Text);
                box.Focus();
                return false;
            }
        }

        // the edited settings with the texts of the boxes taken in; null when one does not parse
        private C1PageSettings ReadAll()
        {
            Unit left, top, right, bottom;
            if ((PaperKind)_paperKind.SelectedItem == PaperKind.Custom && !ReadSize())
                return null;
            if (!ReadUnit(_left, "Left", out left) || !ReadUnit(_top, "Top", out top)
                || !ReadUnit(_right, "Right", out right) || !ReadUnit(_bottom, "Bottom", out bottom))
                return null;
            _edited.LeftMargin = left;
            _edited.TopMargin = top;
            _edited.RightMargin = right;
            _edited.BottomMargin = bottom;
            _edited.UsePrinterPaperSize = _usePrinterPaperSize.Checked;
            _error.Text = "";
            return _edited;
        }

        protected override object GetValue()
        {
            return ReadAll();
        }

        protected override void OnAcceptClick(object sender, EventArgs e)
        {
            C1PageSettings result = ReadAll();
            if (result == null)
                return;     // the drop-down stays open on the box that does not parse
            CloseDropDown(DropDownResult.OK, result);
        }
    }
}
