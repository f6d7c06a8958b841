/*
 * Shows and edits the per-format export settings held in the designed control's ExportOptions,
 * inside a designer preview pane. The exporter list is built by reading ExportOptions through its
 * TypeConverter. Each property whose value is an ExporterOptions becomes a checkable item labelled
 * with the provider's FormatName. RefreshControlsValues copies the options into the list and the
 * "selected exporter" group. Each edit handler writes one value back inside a designer change
 * section and then calls FullRefresh. Every handler returns early while UpdateLocked is set.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Design;
using C1.FenleVel;
using C1.Win.FenleVel;

namespace C1.Win.FenleVel.Design
{
	using C1.FenleVel;

	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
	internal class PreviewPaneExportForm : PreviewPaneFormBase
	{
        /// <summary>
        /// List entry that keeps the PropertyDescriptor rather than the ExporterOptions value, so
        /// every later lookup reads through the current Control.ExportOptions object.
        /// </summary>
        private class ExporterListItem
        {
            private PropertyDescriptor _pd;
            private string _name = string.Empty;
            public ExporterListItem(PropertyDescriptor pd, string name)
            {
                _pd = pd;
                _name = name;
            }
            /// <summary>
            /// CheckedListBox shows each item by calling ToString, so this returned name is the
            /// visible row text.
            /// </summary>
            public override string ToString()
            {
                return _name;
            }
            public PropertyDescriptor PropertyDescriptor
            {
                get { return _pd; }
            }
        }

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox m_chklExporters;
		private System.Windows.Forms.GroupBox m_grpSelectedExporter;
		private System.Windows.Forms.CheckBox m_chkPreview;
		private System.Windows.Forms.CheckBox m_chkShowOptions;
		private System.Windows.Forms.Label m_lblOptionsDialogClassName;
        private ExternalEditorWrapper m_cpicOptionsDialogClassName;

        #region Export options
        /// <summary>
        /// Rebuilds the list from scratch. For example, if the converter exposes four properties
        /// and three of them hold ExporterOptions, three rows are added, each pre-checked from its
        /// Enabled flag, in converter property order. Selecting index 0 then raises
        /// SelectedIndexChanged.
        /// </summary>
        private void FillExporterList()
        {
            m_chklExporters.Items.Clear();
            TypeConverter tc = TypeDescriptor.GetConverter(this.Control.ExportOptions);
            PropertyDescriptorCollection pdc = tc.GetProperties(this.Control.ExportOptions);
            foreach (PropertyDescriptor pd in pdc)
            {
                ExporterOptions eo = pd.GetValue(this.Control.ExportOptions) as ExporterOptions;
                if (eo != null)
                {
                    m_chklExporters.Items.Add(
                        new ExporterListItem(pd, eo.ExportProvider.FormatName), 
                        eo.Enabled);
                }
            }
            m_chklExporters.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns null when no row is selected, when the selection is not an ExporterListItem, or
        /// when reading the property throws, since the empty catch swallows any exception. All
        /// callers treat null as "nothing to edit".
        /// </summary>
        private ExporterOptions GetCurrentExporterOptions()
        {
            try
            {
                ExporterListItem eli = m_chklExporters.SelectedItem as ExporterListItem;
                if (eli != null)
                    return eli.PropertyDescriptor.GetValue(this.Control.ExportOptions) as ExporterOptions;
            }
            catch { }
            return null;
        }
        #endregion

		public PreviewPaneExportForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent because the image box and the controls being
			// localized must already exist.
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneExport;

            C1.FenleVel.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}
        /// <summary>
        /// This method updates visual controls enabled state depending on control properties
        /// </summary>
        protected override void RefreshControlsState()
        {
            base.RefreshControlsState ();
            // The reset link is usable only while ExportOptions.ShouldSerialize() returns true.
            m_lblResetToDefault.Enabled = this.Control.ExportOptions.ShouldSerialize();
        }
        /// <summary>
        /// This method updates visual controls values depending on control properties
        /// </summary>
        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues ();
            try
            {
                // The list is filled only on the first refresh. Later refreshes update just the
                // check marks, so the user's current selection is kept.
                if (m_chklExporters.Items.Count == 0)
                    this.FillExporterList();
                else
                {
                    for (int i = 0; i < m_chklExporters.Items.Count; i++)
                    {
                        ExporterListItem eli = (ExporterListItem)m_chklExporters.Items[i];
                        PropertyDescriptor pd = eli.PropertyDescriptor;
                        ExporterOptions eo = pd.GetValue(
                            this.Control.ExportOptions) as ExporterOptions;
                        if (eo != null)
                        {
                            // A property whose value is no longer an ExporterOptions is skipped,
                            // so its row keeps its old check mark.
                            m_chklExporters.SetItemChecked(i, eo.Enabled);
                        }
                    }
                }
                // All detail controls are first set to a neutral, disabled state. Any that the
                // selected exporter does not expose through its converter stay that way, and so
                // does everything when nothing is selected.
                m_chkPreview.CheckState = CheckState.Indeterminate;
                m_chkPreview.Enabled = false;
                m_chkShowOptions.CheckState = CheckState.Indeterminate;
                m_chkShowOptions.Enabled = false;
                // The editor's context, UITypeEditor and value are cleared before a possible
                // rebind below, so none of them belongs to the previously selected exporter.
                m_cpicOptionsDialogClassName.TypeDescriptorContext = null;
                m_cpicOptionsDialogClassName.Editor = null;
                m_cpicOptionsDialogClassName.Value = null;
                m_cpicOptionsDialogClassName.Enabled = false;
                m_lblOptionsDialogClassName.Enabled = false;
                m_grpSelectedExporter.Text = string.Empty;
                ExporterOptions eo2 = this.GetCurrentExporterOptions();
                if (eo2 != null)
                {
                    // Re-applies the selected exporter's Enabled flag to its own row.
                    m_chklExporters.SetItemChecked(m_chklExporters.SelectedIndex, eo2.Enabled);
                    m_grpSelectedExporter.Text = string.Format(
                        DesignStrings.PreviewPane.Design.ExportOptionsFmt, 
                        eo2.ExportProvider.FormatName);
                    TypeConverter tc = TypeDescriptor.GetConverter(eo2);
                    PropertyDescriptorCollection pdc = tc.GetProperties(eo2);
                    foreach (PropertyDescriptor pd in pdc)
                    {
                        // Only the properties the converter exposes are shown. Preview and
                        // ShowOptions are editable only while the exporter is enabled. The
                        // class-name editor is enabled whenever that property is present.
                        // "Enabled" needs no control here because the list's check box shows it.
                        switch (pd.Name)
                        {
                            case "Enabled":
                                break;
                            case "Preview":
                                m_chkPreview.CheckState = eo2.Preview ? CheckState.Checked : CheckState.Unchecked;
                                m_chkPreview.Enabled = eo2.Enabled;
                                break;
                            case "ShowOptions":
                                m_chkShowOptions.CheckState = eo2.ShowOptions ? CheckState.Checked : CheckState.Unchecked;
                                m_chkShowOptions.Enabled = eo2.Enabled;
                                break;
                            case "OptionsDialogClassName":
                                {
                                    // Gives the property's UITypeEditor a context made of the
                                    // exporter options object and this property's descriptor.
                                    TypeDescriptorContextImpl ctx = new TypeDescriptorContextImpl(
                                        eo2, 
                                        pd, 
                                        this.Designer, 
                                        this.Designer);
                                    m_cpicOptionsDialogClassName.TypeDescriptorContext = ctx;
                                    m_cpicOptionsDialogClassName.Editor = pd.GetEditor(
                                        typeof(System.Drawing.Design.UITypeEditor)) as 
                                        System.Drawing.Design.UITypeEditor;
                                    m_cpicOptionsDialogClassName.Value = eo2.OptionsDialogClassName;
                                    m_cpicOptionsDialogClassName.Enabled = true;
                                    m_lblOptionsDialogClassName.Enabled = true;
                                    break;
                                }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Shows the full exception text, including the stack trace, instead of letting it
                // escape the refresh.
                MessageBox.Show(ex.ToString());
            }
        }

        #region Event handlers
        private void m_lblResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.UpdateLocked)
                return;
            try
            {
                // Raising OnComponentChanging first lets the change service refuse the change. If
                // it throws, the message is shown and the options are left untouched.
                this.Designer.ComponentChangeService.OnComponentChanging(this.Control, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            this.Control.ExportOptions.Reset();
            this.Control.UpdatePreview();
            // Passes null for the member and for the old and new values, reporting the change for
            // the control as a whole rather than for one property.
            this.Designer.ComponentChangeService.OnComponentChanged(this.Control, null, null, null);
            this.FullRefresh();
        }

        /// <summary>
        /// Changing the selection only triggers a refresh, which rebinds the detail group to the
        /// newly selected exporter.
        /// </summary>
        private void m_chklExporters_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.FullRefresh();
        }

        private void m_chkPreview_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            ExporterOptions eo = this.GetCurrentExporterOptions();
            if (eo == null)
                return;
            try
            {
                // The assignment runs inside a change section for the control's "ExportOptions"
                // property. The using closes that section before FullRefresh runs.
                using (this.Designer.CreateChangePropertySection(this.Control, "ExportOptions", null))
                    eo.Preview = m_chkPreview.Checked;
                this.FullRefresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void m_chkShowOptions_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            ExporterOptions eo = this.GetCurrentExporterOptions();
            if (eo == null)
                return;
            try
            {
                using (this.Designer.CreateChangePropertySection(this.Control, "ExportOptions", null))
                    eo.ShowOptions = m_chkShowOptions.Checked;
                this.FullRefresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void m_chklExporters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Writes into the exporter returned by GetCurrentExporterOptions, that is, the
            // selected row's options.
            ExporterOptions eo = this.GetCurrentExporterOptions();
            if (eo == null)
                return;
            try
            {
                using (this.Designer.CreateChangePropertySection(this.Control, "ExportOptions", null))
                    eo.Enabled = (e.NewValue == CheckState.Checked)?true:false;
                this.FullRefresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void m_cpicOptionsDialogClassName_ValueChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            ExporterOptions eo = this.GetCurrentExporterOptions();
            if (eo == null)
                return;
            try
            {
                using (this.Designer.CreateChangePropertySection(this.Control, "ExportOptions", null))
                    eo.OptionsDialogClassName = m_cpicOptionsDialogClassName.Value as string;
                this.FullRefresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        protected override void Dispose( bool disposing )
		{
			// Disposes only managed components, and only when called from Dispose(), not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_chklExporters = new System.Windows.Forms.CheckedListBox();
            this.m_grpSelectedExporter = new System.Windows.Forms.GroupBox();
            this.m_lblOptionsDialogClassName = new System.Windows.Forms.Label();
            this.m_cpicOptionsDialogClassName = new C1.Util.Design.ExternalEditorWrapper();
            this.m_chkShowOptions = new System.Windows.Forms.CheckBox();
            this.m_chkPreview = new System.Windows.Forms.CheckBox();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_grpSelectedExporter.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlCaption
            // 
            this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_grpSelectedExporter);
            this.m_pnlContent.Controls.Add(this.groupBox1);
            this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
            this.m_pnlContent.Size = new System.Drawing.Size(298, 378);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
            this.m_lblFormCaption.TabIndex = 0;
            this.m_lblFormCaption.Text = "Export";
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.AutoSize = true;
            this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 358);
            this.m_lblResetToDefault.Name = "m_lblResetToDefault";
            this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
            this.m_lblResetToDefault.TabIndex = 2;
            this.m_lblResetToDefault.TabStop = true;
            this.m_lblResetToDefault.Text = "Reset properties to default";
            this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_chklExporters);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(274, 238);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Export formats";
            // 
            // m_chklExporters
            // 
            this.m_chklExporters.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_chklExporters.FormattingEnabled = true;
            this.m_chklExporters.Location = new System.Drawing.Point(6, 19);
            this.m_chklExporters.Name = "m_chklExporters";
            this.m_chklExporters.Size = new System.Drawing.Size(262, 210);
            this.m_chklExporters.TabIndex = 0;
            this.m_chklExporters.SelectedIndexChanged += new System.EventHandler(this.m_chklExporters_SelectedIndexChanged);
            this.m_chklExporters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_chklExporters_ItemCheck);
            // 
            // m_grpSelectedExporter
            // 
            this.m_grpSelectedExporter.Controls.Add(this.m_lblOptionsDialogClassName);
            this.m_grpSelectedExporter.Controls.Add(this.m_cpicOptionsDialogClassName);
            this.m_grpSelectedExporter.Controls.Add(this.m_chkShowOptions);
            this.m_grpSelectedExporter.Controls.Add(this.m_chkPreview);
            this.m_grpSelectedExporter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_grpSelectedExporter.Location = new System.Drawing.Point(12, 250);
            this.m_grpSelectedExporter.Name = "m_grpSelectedExporter";
            this.m_grpSelectedExporter.Size = new System.Drawing.Size(274, 105);
            this.m_grpSelectedExporter.TabIndex = 1;
            this.m_grpSelectedExporter.TabStop = false;
            this.m_grpSelectedExporter.Text = "Selected Exporter";
            // 
            // m_lblOptionsDialogClassName
            // 
            this.m_lblOptionsDialogClassName.AutoSize = true;
            this.m_lblOptionsDialogClassName.Location = new System.Drawing.Point(7, 62);
            this.m_lblOptionsDialogClassName.Name = "m_lblOptionsDialogClassName";
            this.m_lblOptionsDialogClassName.Size = new System.Drawing.Size(164, 13);
            this.m_lblOptionsDialogClassName.TabIndex = 2;
            this.m_lblOptionsDialogClassName.Text = "Export options dialog class name:";
            // 
            // m_cpicOptionsDialogClassName
            // 
            this.m_cpicOptionsDialogClassName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_cpicOptionsDialogClassName.FormattingEnabled = true;
            this.m_cpicOptionsDialogClassName.Location = new System.Drawing.Point(6, 78);
            this.m_cpicOptionsDialogClassName.Name = "m_cpicOptionsDialogClassName";
            this.m_cpicOptionsDialogClassName.Size = new System.Drawing.Size(262, 21);
            this.m_cpicOptionsDialogClassName.TabIndex = 3;
            this.m_cpicOptionsDialogClassName.Value = null;
            this.m_cpicOptionsDialogClassName.ValueChanged += new System.EventHandler(this.m_cpicOptionsDialogClassName_ValueChanged);
            // 
            // m_chkShowOptions
            // 
            this.m_chkShowOptions.AutoSize = true;
            this.m_chkShowOptions.Location = new System.Drawing.Point(6, 42);
            this.m_chkShowOptions.Name = "m_chkShowOptions";
            this.m_chkShowOptions.Size = new System.Drawing.Size(153, 17);
            this.m_chkShowOptions.TabIndex = 1;
            this.m_chkShowOptions.Text = "Show export options dialog";
            this.m_chkShowOptions.UseVisualStyleBackColor = true;
            this.m_chkShowOptions.CheckedChanged += new System.EventHandler(this.m_chkShowOptions_CheckedChanged);
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.AutoSize = true;
            this.m_chkPreview.Location = new System.Drawing.Point(6, 19);
            this.m_chkPreview.Name = "m_chkPreview";
            this.m_chkPreview.Size = new System.Drawing.Size(211, 17);
            this.m_chkPreview.TabIndex = 0;
            this.m_chkPreview.Text = "Preview (open) the exported document";
            this.m_chkPreview.UseVisualStyleBackColor = true;
            this.m_chkPreview.CheckedChanged += new System.EventHandler(this.m_chkPreview_CheckedChanged);
            // 
            // PreviewPaneExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 401);
            this.Name = "PreviewPaneExportForm";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.m_grpSelectedExporter.ResumeLayout(false);
            this.m_grpSelectedExporter.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
