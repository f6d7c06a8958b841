using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Client;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Generic
{
    internal abstract class ControlHostFormBase : Form
    {
        private readonly ControlHostFormViewModel _formViewModel;
        private readonly IDesignToolsClient _client;

        protected abstract ControlHostFormViewModel GetFormViewModel();
        protected abstract C1.Win.Design.Protocol.Endpoints.Common.ControlHostTypeInfo GetControlHostTypeInfo(string className);
        
        protected Microsoft.DotNet.DesignTools.Client.IDesignToolsClient Client => _client;

        protected ControlHostFormBase() { InitializeComponent(); }

        protected ControlHostFormBase(Microsoft.DotNet.DesignTools.Client.IDesignToolsClient client) : this()
        {
            _client = client;
            _formViewModel = GetFormViewModel();
            Font = System.Drawing.SystemFonts.MessageBoxFont;
            label1.Text = _formViewModel.ClassName;
            btnOK.Text = _formViewModel.OK;
            btnCancel.Text = _formViewModel.Cancel;
            Text = _formViewModel.AddingInputControlHost;
            _classesComboBox.Items.AddRange(_formViewModel.Items);
        }

        public string ClassName { get; set; }

        private void ControlHostForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string cn = _classesComboBox.Text;
                if (cn.Length == 0) { Msg(e, _formViewModel.ClassNameIsEmpty); return; }
                if (cn.IndexOf('.') < 0) { Msg(e, _formViewModel.ClassNameMustIncludeNamespace); return; }

                var ti = GetControlHostTypeInfo(cn);
                if (!ti.HasTypeResolutionService) { Msg(e, _formViewModel.TypeResolutionServiceNotAvailable); return; }
                if (!ti.HasType) { Msg(e, _formViewModel.TypeNotFound + cn); return; }
                if (!ti.IsSubClass) { Msg(e, _formViewModel.NotDerivedFromControlHost); return; }
                if (!ti.CanCreateInstance) { Msg(e, _formViewModel.NoPublicConstructor); return; }
                ClassName = cn;
            }
        }

        private void Msg(FormClosingEventArgs e, string text)
        {
            MessageBox.Show(text, _formViewModel.AddingInputControlHost, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            e.Cancel = true;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this._classesComboBox = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(254, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "The class name of an InputControlHost to be added:";
            this._classesComboBox.FormattingEnabled = true;
            this._classesComboBox.Location = new System.Drawing.Point(12, 38);
            this._classesComboBox.Name = "classesComboBox";
            this._classesComboBox.Size = new System.Drawing.Size(333, 21);
            this._classesComboBox.TabIndex = 1;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(171, 73);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(84, 26);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(261, 73);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(84, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(357, 111);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this._classesComboBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlHostForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Adding InputControlHost";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ControlHostForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;
        private ComboBox _classesComboBox;
        private Button btnOK;
        private Button btnCancel;
    }
}
