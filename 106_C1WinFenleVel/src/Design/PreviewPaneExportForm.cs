/*
 * Designer pane that lists the exporters held in the control's ExportOptions as checked items and
 * edits the selected exporter's Enabled, Preview, ShowOptions and OptionsDialogClassName settings.
 * Exporters are found by asking the type converter of ExportOptions for its properties and keeping
 * those whose value is an ExporterOptions. Each list item keeps its PropertyDescriptor, so the
 * options object is read again each time it is used. RefreshControlsValues builds the list or
 * re-checks its items, then resets the detail controls and fills them from the selected exporter.
 * The change handlers return early while UpdateLocked is set, write one property inside a designer
 * change section, then call FullRefresh so the controls show the stored values.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class PreviewPaneExportForm : C1.Win.FenleVel.Design.PreviewPaneFormBase
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox m_chklExporters;
		private System.Windows.Forms.GroupBox m_grpSelectedExporter;
		private System.Windows.Forms.CheckBox m_chkPreview;
		private System.Windows.Forms.CheckBox m_chkShowOptions;
		private C1.Util.Design.ExternalEditorWrapper m_cpicOptionsDialogClassName;
		private System.Windows.Forms.Label m_lblOptionsDialogClassName;


		/// <summary>
		/// List entry that pairs an ExporterOptions property descriptor with a display name;
		/// ToString returns that name, so the CheckedListBox shows it as the item text.
		/// </summary>
		class ExporterListItem
		{
			private PropertyDescriptor _pd;
			private string _name = String.Empty;

			public ExporterListItem(PropertyDescriptor pd, string name)
			{
				_pd = pd;
				_name = name;
			}

			public override string ToString()
			{
				return _name;
			}

			public PropertyDescriptor PropertyDescriptor
			{
				get 
				{
					return _pd;
				}
			}
		}


		#region internal

		/// <summary>
		/// Clears and rebuilds the list from the ExportOptions properties, skipping any property
		/// whose value is not an ExporterOptions.
		/// </summary>
		private void FillExporterList()
		{
			m_chklExporters.Items.Clear();

			// Build the list:
			PropertyDescriptorCollection pdc = TypeDescriptor.GetConverter(Control.ExportOptions).GetProperties(Control.ExportOptions);
			foreach (PropertyDescriptor pd in pdc)
			{
				ExporterOptions opt = pd.GetValue(Control.ExportOptions) as ExporterOptions;
				if (opt != null)
				{
					// The second argument to Add sets the initial check state, so a disabled
					// exporter is listed unchecked.
					m_chklExporters.Items.Add(new ExporterListItem(pd, opt.ExportProvider.FormatName), opt.Enabled);
				}
			}

			// Select the first item:
			m_chklExporters.SelectedIndex = 0;			
		}

		/// <summary>
		/// Reads the options object behind the selected entry through its descriptor. Returns null
		/// when nothing is selected, when the selection is not an ExporterListItem, or when reading
		/// the value throws.
		/// </summary>
		private ExporterOptions GetCurrentExporterOptions()
		{
			try
			{
				ExporterListItem eli = m_chklExporters.SelectedItem as ExporterListItem;
				if( eli != null )
				{				
					return eli.PropertyDescriptor.GetValue(Control.ExportOptions) as ExporterOptions;
				}
			}
			catch
			{
			}
			return null;
		}
		#endregion


		public PreviewPaneExportForm()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneExport;

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, this.GetType());
		}

		#region internal virtuals
		protected override void RefreshControlsState()
		{
			base.RefreshControlsState ();
			// The reset link is enabled only while ExportOptions.ShouldSerialize returns true.
			m_lblResetToDefault.Enabled = Control.ExportOptions.ShouldSerialize();
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues ();

			try
			{
				// The list is built only once. Later refreshes keep the same items and only set
				// each check box from that exporter's current Enabled value, so the current
				// selection is kept.
				if (m_chklExporters.Items.Count == 0)
				{
					FillExporterList();
				}
				else
				{
					for (int x = 0; x < m_chklExporters.Items.Count; x++)
					{
						ExporterListItem eli = (ExporterListItem)m_chklExporters.Items[x];
						PropertyDescriptor pd = eli.PropertyDescriptor;
						ExporterOptions opt = pd.GetValue(Control.ExportOptions) as ExporterOptions;
						if (opt != null)
						{
							m_chklExporters.SetItemChecked(x, opt.Enabled);
						}
					}
				}

				// Every detail control is first put into an indeterminate or empty, disabled
				// state. Nothing from a previously selected exporter stays visible when no
				// exporter is selected or when a property is missing.
				m_chkPreview.CheckState = CheckState.Indeterminate;
				m_chkPreview.Enabled = false;
				m_chkShowOptions.CheckState = CheckState.Indeterminate;
				m_chkShowOptions.Enabled = false;
				m_cpicOptionsDialogClassName.TypeDescriptorContext = null;
				m_cpicOptionsDialogClassName.Editor = null;
				m_cpicOptionsDialogClassName.Value = null;
				m_cpicOptionsDialogClassName.Enabled = false;
				m_lblOptionsDialogClassName.Enabled = false;

				m_grpSelectedExporter.Text = String.Empty;

				ExporterOptions eopt = GetCurrentExporterOptions();
				if (eopt != null)
				{
					m_chklExporters.SetItemChecked(m_chklExporters.SelectedIndex, eopt.Enabled);

					// According with selected exporter, fill the values:
					m_grpSelectedExporter.Text = string.Format(Strings.PreviewPane.Design.ExportOptionsFmt, eopt.ExportProvider.FormatName);
					
					PropertyDescriptorCollection pdc = TypeDescriptor.GetConverter(eopt).GetProperties(eopt);
					foreach (PropertyDescriptor pd in pdc)
					{
						// Only properties the options object exposes get filled in. Enabled is
						// skipped because the list check box already shows it. Preview and
						// ShowOptions are enabled only while the exporter is enabled, but the
						// dialog class name editor is enabled either way.
						switch (pd.Name)
						{
							case "Enabled":
								break;
							case "Preview":
								m_chkPreview.CheckState = eopt.Preview ? CheckState.Checked : CheckState.Unchecked;
								m_chkPreview.Enabled = eopt.Enabled;
								break;
							case "ShowOptions":
								m_chkShowOptions.CheckState = eopt.ShowOptions ? CheckState.Checked : CheckState.Unchecked;
								m_chkShowOptions.Enabled = eopt.Enabled;
								break;
							case "OptionsDialogClassName":
								// The context is built from the options object, the descriptor and
								// Designer. The UITypeEditor taken from the descriptor then edits
								// this exporter's OptionsDialogClassName.
								C1.Win.Design.Client.Util.TypeDescriptorContextImpl ctx = new C1.Win.Design.Client.Util.TypeDescriptorContextImpl(eopt, pd, Designer, Designer);
								m_cpicOptionsDialogClassName.TypeDescriptorContext = ctx;
								m_cpicOptionsDialogClassName.Editor = pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
								m_cpicOptionsDialogClassName.Value = eopt.OptionsDialogClassName;
								m_cpicOptionsDialogClassName.Enabled = true;
								m_lblOptionsDialogClassName.Enabled = true;
								break;
						}
					}
				}

			}
			catch (Exception ex)
			{
				// Any failure during the refresh is shown in full, including the stack trace,
				// instead of being thrown to the caller.
				MessageBox.Show(ex.ToString());
			}
		}

		#endregion

		#region UI Handlers
		/// <summary>
		/// The reset is wrapped in OnComponentChanging and OnComponentChanged so the designer
		/// records it as a change to Control. If the changing notification throws, nothing is
		/// reset.
		/// </summary>
		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (UpdateLocked)
				return;

			// Remember current property values...
			try
			{
				Designer.ComponentChangeService.OnComponentChanging(Control, null);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			Control.ExportOptions.Reset();
			Control.UpdatePreview();

			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the designer component container before the base form releases its own
		/// resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer generated code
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

		/// <summary>
		/// Choosing another exporter reloads the detail area from that exporter's options.
		/// </summary>
		private void m_chklExporters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FullRefresh();
		}

		/// <summary>
		/// Writes the check box value into the selected exporter inside a change section for the
		/// ExportOptions property, then refreshes. It does nothing while UpdateLocked is set or
		/// when no exporter is selected.
		/// </summary>
		private void m_chkPreview_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			ExporterOptions eopt = GetCurrentExporterOptions();
			if (eopt == null)
				return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ExportOptions", null))
				{
					eopt.Preview = m_chkPreview.Checked;
				}
				FullRefresh ();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Same pattern as the Preview handler, applied to ShowOptions.
		/// </summary>
		private void m_chkShowOptions_CheckedChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			ExporterOptions eopt = GetCurrentExporterOptions();
			if (eopt == null)
				return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ExportOptions", null))
				{
					eopt.ShowOptions = m_chkShowOptions.Checked;
				}
				FullRefresh ();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// ItemCheck fires before the check state changes, so the new state is taken from
		/// e.NewValue rather than from the list.
		/// </summary>
		private void m_chklExporters_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if (UpdateLocked)
				return;

			ExporterOptions eopt = GetCurrentExporterOptions();
			if (eopt == null)
				return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ExportOptions", null))
				{
					eopt.Enabled = e.NewValue == CheckState.Checked;
				}
				FullRefresh ();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Stores the editor's value as a string; a value that is not a string is stored as null.
		/// </summary>
		private void m_cpicOptionsDialogClassName_ValueChanged(object sender, System.EventArgs e)
		{
			if (UpdateLocked)
				return;

			ExporterOptions eopt = GetCurrentExporterOptions();
			if (eopt == null)
				return;

			try
			{
				using(Designer.CreateChangePropertySection(Control, "ExportOptions", null))
				{
					eopt.OptionsDialogClassName = m_cpicOptionsDialogClassName.Value as string;
				}
				FullRefresh ();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
