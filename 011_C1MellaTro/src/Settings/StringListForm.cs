/*
 * Lets the user edit a list of strings in a multiline text box, one per line, with a read-only RTF
 * description below. The constructor copies the input array, the Load handler joins it into the
 * text box, and the OK click splits the text back into the stored array. On Cancel, EditValues
 * returns the copy of the input.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.MellaTro.Settings
{
    /// <summary>
    /// A dialog form for editing the list of a strings.
    /// </summary>
    internal class StringListForm : Form
    {
        /// <summary>
        /// Set by the parameterized constructor to a copy of the input or an empty array, and
        /// replaced when OK is clicked.
        /// </summary>
        private string[] _edited;

        private IContainer components;
        private TextBox tbLines;
        private Button _btnCancel;
        private Button _btnOK;
        private Label _label;
        private RichTextBox rtfDescription;
        private Label label1;

        /// <summary>
        /// Initializes a new instance of the StringListForm class.
        /// </summary>
        public StringListForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the StringListForm class with given parameters.
        /// </summary>
        /// <param name="lines">The list of strings to edit.</param>
        /// <param name="title">The title of the form.</param>
        /// <param name="text">The text label of the string list editor field.</param>
        /// <param name="description">The description (RTF expected).</param>
        public StringListForm(string[] lines, string title, string text, string description)
            : this()
        {
            Text = title;
            // A null or empty text keeps the designer's default label text.
            if (!String.IsNullOrEmpty(text))
            {
                _label.Text = text;
            }
            rtfDescription.Rtf = description;
            if (lines != null)
            {
                _edited = new string[lines.Length];
                // The copy means EditValues never returns the caller's own array.
                Array.Copy(lines, _edited, lines.Length);
            }
            else
            {
                _edited = new string[0];
            }
        }

        /// <summary>
        /// Gets the list of edited strings.
        /// </summary>
        public string[] EditValues
        {
            get { return _edited; }
        }

        // Store the edited strings.
        protected void SetValues(string[] lines)
        {
            _edited = lines;
        }

        private void StringListForm_Load(object sender, EventArgs e)
        {
            // Lines are joined with CRLF to match the separator the OK handler splits on.
            tbLines.Text = string.Join("\r\n", EditValues);
        }

        private void _btnOK_Click(object sender, EventArgs e)
        {
            // RemoveEmptyEntries drops blank lines, so "a\r\n\r\nb\r\n" gives ["a", "b"]. Lines
            // holding only spaces are kept.
            string[] lines = tbLines.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            SetValues(lines);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tbLines = new TextBox();
            this._btnOK = new Button();
            this._btnCancel = new Button();
            this._label = new Label();
            this.rtfDescription = new RichTextBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // tbLines
            // 
            this.tbLines.AcceptsReturn = true;
            this.tbLines.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbLines.Location = new Point(12, 29);
            this.tbLines.Multiline = true;
            this.tbLines.Name = "tbLines";
            this.tbLines.ScrollBars = ScrollBars.Vertical;
            this.tbLines.Size = new Size(397, 160);
            this.tbLines.TabIndex = 0;
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._btnOK.DialogResult = DialogResult.OK;
            this._btnOK.Location = new Point(204, 340);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new Size(100, 29);
            this._btnOK.TabIndex = 1;
            this._btnOK.Text = "OK";
            this._btnOK.Click += new EventHandler(this._btnOK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._btnCancel.DialogResult = DialogResult.Cancel;
            this._btnCancel.Location = new Point(310, 340);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new Size(100, 29);
            this._btnCancel.TabIndex = 2;
            this._btnCancel.Text = "Cancel";
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Location = new Point(13, 8);
            this._label.Name = "_label";
            this._label.Size = new Size(205, 17);
            this._label.TabIndex = 3;
            this._label.Text = "Enter the strings (one per line):";
            // 
            // rtfDescription
            // 
            this.rtfDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rtfDescription.BackColor = SystemColors.Control;
            this.rtfDescription.Location = new Point(12, 221);
            this.rtfDescription.Name = "rtfDescription";
            this.rtfDescription.ReadOnly = true;
            this.rtfDescription.Size = new Size(397, 109);
            this.rtfDescription.TabIndex = 4;
            this.rtfDescription.Text = "";
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 201);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 17);
            this.label1.TabIndex = 5;
            this.label1.Text = "Description:";
            // 
            // StringListForm
            // 
            this.AcceptButton = this._btnOK;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new Size(422, 381);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtfDescription);
            this.Controls.Add(this._label);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this.tbLines);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StringListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[Text]";
            this.Load += new EventHandler(this.StringListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
