/*
 * A drop-down design pane that edits the page-view and zoom settings of the preview control.
 * RefreshControlsValues copies the control's current properties into the editors, and
 * RefreshControlsState enables editors and reset links from those same properties. Each editor's
 * change handler writes one named property back through SetValue. The two reset links instead
 * change the control directly inside designer change notifications and then call FullRefresh so
 * the editors reload. The zoom-step list is edited through the property's own collection editor,
 * reached by a type-descriptor context built on each refresh.
 */
namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class PreviewPaneLayoutForm : PreviewPaneFormBase
	{	
		#region ** initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="PreviewPaneLayoutForm"/> class.
		/// </summary>
		public PreviewPaneLayoutForm()
			: base()
		{
			InitializeComponent();

			// Localization runs after InitializeComponent because it works on the controls that
			// call creates.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.FenleVel.Strings), this, this.GetType());

			// set image
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneLayout;
		}

		#endregion

		#region ** implementation

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			// Page Layout
			DropDownFormBase.EnumValue_ComboInit(
				this.Control,
				this.m_cbxPageLayout,
				typeof(PageLayoutEnum),
				"PageLayout");

			// Layout
			this.m_chkContinuous.Checked = this.Control.Continuous;
			this.m_numCols.Value = this.Control.Cols;
			this.m_numRows.Value = this.Control.Rows;

			// Zoom
			DropDownFormBase.EnumValue_ComboInit(
				this.Control,
				this.m_cbxZoomMode,
				typeof(ZoomModeEnum),
				"ZoomMode");

			// Minimum and Maximum are set before Value because NumericUpDown throws when Value
			// falls outside its range. The zoom factor is then clamped to the control's own
			// limits.
			this.m_numZoomFactor.Minimum = (decimal)this.Control.MinZoomFactor;
			this.m_numZoomFactor.Maximum = (decimal)this.Control.MaxZoomFactor;
			this.m_numZoomFactor.Value = (decimal)this.Control.ZoomFactor;
			// These two editors keep the NumericUpDown default range of 0 to 100, since the
			// designer code gives them no bounds.
			this.m_numMinZoomFactor.Value = (decimal)this.Control.MinZoomFactor;
			this.m_numMaxZoomFactor.Value = (decimal)this.Control.MaxZoomFactor;
			System.ComponentModel.PropertyDescriptor pdZoomSteps =
				System.ComponentModel.TypeDescriptor.GetProperties(this.Control).Find(
				"ZoomSteps", false);
			// The context pairs the ZoomSteps descriptor with the designer as service provider, so
			// the collection editor can raise change events and reach designer services.
			C1.Win.Design.Client.Util.TypeDescriptorContextImpl tdci =
				new C1.Win.Design.Client.Util.TypeDescriptorContextImpl(
				null, pdZoomSteps,
				this.Designer,
				this.Designer);
			this.m_collZoomSteps.TypeDescriptorContext = tdci;
			// The editor comes from the property's UITypeEditor attribute and is null if that
			// editor is not a CollectionEditor.
			this.m_collZoomSteps.Editor = pdZoomSteps.GetEditor(
				typeof(System.Drawing.Design.UITypeEditor))
				as System.ComponentModel.Design.CollectionEditor;
			this.m_collZoomSteps.Value = this.Control.ZoomSteps;
		}

		protected override void RefreshControlsState()
		{
			// The reset link is enabled whenever any property differs from the defaults the reset
			// handler writes: 1 column, 1 row, continuous, Normal layout, WholePage zoom, limits
			// 0.05 to 10, and unserialized zoom factor and steps. Both lists must change together.
			base.RefreshControlsState();

			// Layout
			m_numRows.Enabled = !this.Control.Continuous;

			// reset
			m_lblResetToDefault.Enabled =
				(Control.Cols != 1
				|| Control.Rows != 1
				|| !Control.Continuous
				|| Control.PageLayout != PageLayoutEnum.Normal
				|| Control.ShouldSerializeZoomFactor()
				|| Control.ZoomMode != ZoomModeEnum.WholePage
				|| Control.ShouldSerializeZoomSteps()
				|| Control.MinZoomFactor != 0.05
				|| Control.MaxZoomFactor != 10);

			// Zoom
			this.m_lnkResetZoomSteps.Enabled =
				this.Control.ShouldSerializeZoomSteps();
		}

		#endregion

		#region ** event handlers

		// reset all properties to default
		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// does not notify clients if updating controls
			if (UpdateLocked)
				return;

			// notify designer environment
			try
			{
				// Announcing the change first lets the host refuse it before anything is modified.
				// On failure the message is shown and the control stays untouched. The properties
				// below are assigned directly rather than through SetValue, so one
				// changing/changed pair covers the whole reset.
				Designer.ComponentChangeService.OnComponentChanging(
					this.Control,
                    null);
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				return;
			}

			// reset to defaults
			this.Control.Cols = 1;
			this.Control.Rows = 1;
			this.Control.Continuous = true;
			this.Control.PageLayout = PageLayoutEnum.Normal;
			this.Control.ResetZoomFactor();
			this.Control.ZoomMode = ZoomModeEnum.WholePage;
			this.Control.ResetZoomSteps();
			this.Control.MinZoomFactor = 0.05;
			this.Control.MaxZoomFactor = 10;
            // The preview is redrawn once after every property is in its default state.
            this.Control.UpdatePreview();

			// notify designer environment
			Designer.ComponentChangeService.OnComponentChanged(this.Control, null, null, null);

			// refresh UI
			this.FullRefresh();
		}

		private void m_cbxPageLayout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected item is passed unconverted, so the combo must hold values of the
			// property's enum type.
			this.SetValue("PageLayout", this.m_cbxPageLayout.SelectedItem);
		}

		private void m_chkContinuous_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetValue("Continuous", this.m_chkContinuous.Checked);
		}

		private void m_nudCols_ValueChanged(object sender, System.EventArgs e)
		{
			// NumericUpDown yields decimal, and the property takes int. The designer minimum of 1
			// keeps Cols at 1 or more, and the same holds for Rows.
			this.SetValue("Cols", (int)m_numCols.Value);
		}

		private void m_nudRows_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("Rows", (int)m_numRows.Value);
		}

		private void m_cbxZoomMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.SetValue("ZoomMode", this.m_cbxZoomMode.SelectedItem);
		}

		private void m_nudZoomFactor_ValueChanged(object sender, System.EventArgs e)
		{
			// The decimal editor value is cast to the double the zoom properties use.
			this.SetValue("ZoomFactor", (double)m_numZoomFactor.Value);
		}

		private void m_numMinZoomFactor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("MinZoomFactor", (double)m_numMinZoomFactor.Value);
		}

		private void m_numMaxZoomFactor_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("MaxZoomFactor", (double)m_numMaxZoomFactor.Value);
		}

		private void m_collZoomSteps_ValueChanged(object sender, System.EventArgs e)
		{
			this.SetValue("ZoomSteps", m_collZoomSteps.Value);
		}

		private void m_lnkResetZoomSteps_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The change section brackets the reset with notifications for the ZoomSteps
				// property alone. FullRefresh then runs after the section closes, so the editors
				// read the restored list.
				using (Designer.CreateChangePropertySection(
						 Control,
						 "ZoomSteps",
						 null))
				{
					this.Control.ResetZoomSteps();
				}
				this.FullRefresh();
			}
			catch (System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}
		#endregion

		#region ** UI

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer-created component container before the base form releases its
			// controls.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_grpPageLayout = new System.Windows.Forms.GroupBox();
            this.m_chkContinuous = new System.Windows.Forms.CheckBox();
            this.m_cbxPageLayout = new System.Windows.Forms.ComboBox();
            this.m_lblPageLayout = new System.Windows.Forms.Label();
            this.m_numRows = new System.Windows.Forms.NumericUpDown();
            this.m_lblRows = new System.Windows.Forms.Label();
            this.m_numCols = new System.Windows.Forms.NumericUpDown();
            this.m_lblCols = new System.Windows.Forms.Label();
            this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
            this.m_grpZoom = new System.Windows.Forms.GroupBox();
            this.m_lnkResetZoomSteps = new System.Windows.Forms.LinkLabel();
            this.m_collZoomSteps = new C1.Util.Design.CollectionEditorControl();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_numMaxZoomFactor = new System.Windows.Forms.NumericUpDown();
            this.m_numMinZoomFactor = new System.Windows.Forms.NumericUpDown();
            this.m_lblZoomFactor = new System.Windows.Forms.Label();
            this.m_numZoomFactor = new System.Windows.Forms.NumericUpDown();
            this.m_cbxZoomMode = new System.Windows.Forms.ComboBox();
            this.m_lblZoomMode = new System.Windows.Forms.Label();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.m_grpPageLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCols)).BeginInit();
            this.m_grpZoom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxZoomFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMinZoomFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numZoomFactor)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlCaption
            // 
            this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.m_grpZoom);
            this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
            this.m_pnlContent.Controls.Add(this.m_grpPageLayout);
            this.m_pnlContent.Size = new System.Drawing.Size(298, 300);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
            this.m_lblFormCaption.TabIndex = 0;
            this.m_lblFormCaption.Text = "Layout";
            // 
            // m_grpPageLayout
            // 
            this.m_grpPageLayout.Controls.Add(this.m_chkContinuous);
            this.m_grpPageLayout.Controls.Add(this.m_cbxPageLayout);
            this.m_grpPageLayout.Controls.Add(this.m_lblPageLayout);
            this.m_grpPageLayout.Controls.Add(this.m_numRows);
            this.m_grpPageLayout.Controls.Add(this.m_lblRows);
            this.m_grpPageLayout.Controls.Add(this.m_numCols);
            this.m_grpPageLayout.Controls.Add(this.m_lblCols);
            this.m_grpPageLayout.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_grpPageLayout.Location = new System.Drawing.Point(12, 6);
            this.m_grpPageLayout.Name = "m_grpPageLayout";
            this.m_grpPageLayout.Size = new System.Drawing.Size(274, 97);
            this.m_grpPageLayout.TabIndex = 0;
            this.m_grpPageLayout.TabStop = false;
            this.m_grpPageLayout.Text = "Page view";
            // 
            // m_chkContinuous
            // 
            this.m_chkContinuous.AutoSize = true;
            this.m_chkContinuous.Location = new System.Drawing.Point(86, 46);
            this.m_chkContinuous.Name = "m_chkContinuous";
            this.m_chkContinuous.Size = new System.Drawing.Size(79, 17);
            this.m_chkContinuous.TabIndex = 2;
            this.m_chkContinuous.Text = "Continuous";
            this.m_chkContinuous.UseVisualStyleBackColor = true;
            this.m_chkContinuous.CheckedChanged += new System.EventHandler(this.m_chkContinuous_CheckedChanged);
            // 
            // m_cbxPageLayout
            // 
            this.m_cbxPageLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxPageLayout.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cbxPageLayout.FormattingEnabled = true;
            this.m_cbxPageLayout.Location = new System.Drawing.Point(86, 19);
            this.m_cbxPageLayout.Name = "m_cbxPageLayout";
            this.m_cbxPageLayout.Size = new System.Drawing.Size(182, 21);
            this.m_cbxPageLayout.TabIndex = 1;
            this.m_cbxPageLayout.SelectedIndexChanged += new System.EventHandler(this.m_cbxPageLayout_SelectedIndexChanged);
            // 
            // m_lblPageLayout
            // 
            this.m_lblPageLayout.AutoSize = true;
            this.m_lblPageLayout.Location = new System.Drawing.Point(6, 22);
            this.m_lblPageLayout.Name = "m_lblPageLayout";
            this.m_lblPageLayout.Size = new System.Drawing.Size(66, 13);
            this.m_lblPageLayout.TabIndex = 0;
            this.m_lblPageLayout.Text = "Page layout:";
            // 
            // m_numRows
            // 
            this.m_numRows.Location = new System.Drawing.Point(211, 69);
            this.m_numRows.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numRows.Name = "m_numRows";
            this.m_numRows.Size = new System.Drawing.Size(54, 20);
            this.m_numRows.TabIndex = 6;
            this.m_numRows.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numRows.ValueChanged += new System.EventHandler(this.m_nudRows_ValueChanged);
            // 
            // m_lblRows
            // 
            this.m_lblRows.AutoSize = true;
            this.m_lblRows.Location = new System.Drawing.Point(168, 71);
            this.m_lblRows.Name = "m_lblRows";
            this.m_lblRows.Size = new System.Drawing.Size(37, 13);
            this.m_lblRows.TabIndex = 5;
            this.m_lblRows.Text = "Rows:";
            // 
            // m_numCols
            // 
            this.m_numCols.Location = new System.Drawing.Point(86, 69);
            this.m_numCols.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numCols.Name = "m_numCols";
            this.m_numCols.Size = new System.Drawing.Size(54, 20);
            this.m_numCols.TabIndex = 4;
            this.m_numCols.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_numCols.ValueChanged += new System.EventHandler(this.m_nudCols_ValueChanged);
            // 
            // m_lblCols
            // 
            this.m_lblCols.AutoSize = true;
            this.m_lblCols.Location = new System.Drawing.Point(20, 71);
            this.m_lblCols.Name = "m_lblCols";
            this.m_lblCols.Size = new System.Drawing.Size(50, 13);
            this.m_lblCols.TabIndex = 3;
            this.m_lblCols.Text = "Columns:";
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.AutoSize = true;
            this.m_lblResetToDefault.Location = new System.Drawing.Point(3, 279);
            this.m_lblResetToDefault.Name = "m_lblResetToDefault";
            this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
            this.m_lblResetToDefault.TabIndex = 2;
            this.m_lblResetToDefault.TabStop = true;
            this.m_lblResetToDefault.Text = "Reset properties to default";
            this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
            // 
            // m_grpZoom
            // 
            this.m_grpZoom.Controls.Add(this.m_lnkResetZoomSteps);
            this.m_grpZoom.Controls.Add(this.m_collZoomSteps);
            this.m_grpZoom.Controls.Add(this.label1);
            this.m_grpZoom.Controls.Add(this.label3);
            this.m_grpZoom.Controls.Add(this.label2);
            this.m_grpZoom.Controls.Add(this.m_numMaxZoomFactor);
            this.m_grpZoom.Controls.Add(this.m_numMinZoomFactor);
            this.m_grpZoom.Controls.Add(this.m_lblZoomFactor);
            this.m_grpZoom.Controls.Add(this.m_numZoomFactor);
            this.m_grpZoom.Controls.Add(this.m_cbxZoomMode);
            this.m_grpZoom.Controls.Add(this.m_lblZoomMode);
            this.m_grpZoom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_grpZoom.Location = new System.Drawing.Point(12, 109);
            this.m_grpZoom.Name = "m_grpZoom";
            this.m_grpZoom.Size = new System.Drawing.Size(274, 167);
            this.m_grpZoom.TabIndex = 1;
            this.m_grpZoom.TabStop = false;
            this.m_grpZoom.Text = "Zoom";
            // 
            // m_lnkResetZoomSteps
            // 
            this.m_lnkResetZoomSteps.AutoSize = true;
            this.m_lnkResetZoomSteps.Location = new System.Drawing.Point(83, 146);
            this.m_lnkResetZoomSteps.Name = "m_lnkResetZoomSteps";
            this.m_lnkResetZoomSteps.Size = new System.Drawing.Size(91, 13);
            this.m_lnkResetZoomSteps.TabIndex = 10;
            this.m_lnkResetZoomSteps.TabStop = true;
            this.m_lnkResetZoomSteps.Text = "Reset zoom steps";
            this.m_lnkResetZoomSteps.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkResetZoomSteps_LinkClicked);
            // 
            // m_collZoomSteps
            // 
            this.m_collZoomSteps.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_collZoomSteps.FormattingEnabled = true;
            this.m_collZoomSteps.Location = new System.Drawing.Point(86, 122);
            this.m_collZoomSteps.Name = "m_collZoomSteps";
            this.m_collZoomSteps.Size = new System.Drawing.Size(182, 21);
            this.m_collZoomSteps.TabIndex = 9;
            this.m_collZoomSteps.ValueChanged += new System.EventHandler(this.m_collZoomSteps_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(6, 125);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Zoom steps:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Location = new System.Drawing.Point(6, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Maximum zoom factor:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(6, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Minimum zoom factor:";
            // 
            // m_numMaxZoomFactor
            // 
            this.m_numMaxZoomFactor.DecimalPlaces = 2;
            this.m_numMaxZoomFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_numMaxZoomFactor.Location = new System.Drawing.Point(124, 96);
            this.m_numMaxZoomFactor.Name = "m_numMaxZoomFactor";
            this.m_numMaxZoomFactor.Size = new System.Drawing.Size(79, 20);
            this.m_numMaxZoomFactor.TabIndex = 7;
            this.m_numMaxZoomFactor.ValueChanged += new System.EventHandler(this.m_numMaxZoomFactor_ValueChanged);
            // 
            // m_numMinZoomFactor
            // 
            this.m_numMinZoomFactor.DecimalPlaces = 2;
            this.m_numMinZoomFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_numMinZoomFactor.Location = new System.Drawing.Point(124, 72);
            this.m_numMinZoomFactor.Name = "m_numMinZoomFactor";
            this.m_numMinZoomFactor.Size = new System.Drawing.Size(79, 20);
            this.m_numMinZoomFactor.TabIndex = 5;
            this.m_numMinZoomFactor.ValueChanged += new System.EventHandler(this.m_numMinZoomFactor_ValueChanged);
            // 
            // m_lblZoomFactor
            // 
            this.m_lblZoomFactor.AutoSize = true;
            this.m_lblZoomFactor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblZoomFactor.Location = new System.Drawing.Point(6, 48);
            this.m_lblZoomFactor.Name = "m_lblZoomFactor";
            this.m_lblZoomFactor.Size = new System.Drawing.Size(67, 13);
            this.m_lblZoomFactor.TabIndex = 2;
            this.m_lblZoomFactor.Text = "Zoom factor:";
            // 
            // m_numZoomFactor
            // 
            this.m_numZoomFactor.DecimalPlaces = 2;
            this.m_numZoomFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.m_numZoomFactor.Location = new System.Drawing.Point(124, 46);
            this.m_numZoomFactor.Name = "m_numZoomFactor";
            this.m_numZoomFactor.Size = new System.Drawing.Size(79, 20);
            this.m_numZoomFactor.TabIndex = 3;
            this.m_numZoomFactor.ValueChanged += new System.EventHandler(this.m_nudZoomFactor_ValueChanged);
            // 
            // m_cbxZoomMode
            // 
            this.m_cbxZoomMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbxZoomMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_cbxZoomMode.FormattingEnabled = true;
            this.m_cbxZoomMode.Location = new System.Drawing.Point(86, 19);
            this.m_cbxZoomMode.Name = "m_cbxZoomMode";
            this.m_cbxZoomMode.Size = new System.Drawing.Size(182, 21);
            this.m_cbxZoomMode.TabIndex = 1;
            this.m_cbxZoomMode.SelectedIndexChanged += new System.EventHandler(this.m_cbxZoomMode_SelectedIndexChanged);
            // 
            // m_lblZoomMode
            // 
            this.m_lblZoomMode.AutoSize = true;
            this.m_lblZoomMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblZoomMode.Location = new System.Drawing.Point(6, 22);
            this.m_lblZoomMode.Name = "m_lblZoomMode";
            this.m_lblZoomMode.Size = new System.Drawing.Size(37, 13);
            this.m_lblZoomMode.TabIndex = 0;
            this.m_lblZoomMode.Text = "Mode:";
            // 
            // PreviewPaneLayoutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 323);
            this.Name = "PreviewPaneLayoutForm";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.m_grpPageLayout.ResumeLayout(false);
            this.m_grpPageLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numCols)).EndInit();
            this.m_grpZoom.ResumeLayout(false);
            this.m_grpZoom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMaxZoomFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numMinZoomFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numZoomFactor)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region ** fields
			
		// Components
		private System.ComponentModel.IContainer components = null;

		// UI Properties
		protected System.Windows.Forms.NumericUpDown m_numCols;
		protected System.Windows.Forms.Label m_lblCols;
		protected System.Windows.Forms.ComboBox m_cbxPageLayout;
		protected System.Windows.Forms.Label m_lblPageLayout;
		protected System.Windows.Forms.NumericUpDown m_numRows;
		protected System.Windows.Forms.Label m_lblRows;
		protected System.Windows.Forms.CheckBox m_chkContinuous;
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox m_grpPageLayout;
		protected System.Windows.Forms.GroupBox m_grpZoom;
		private System.Windows.Forms.LinkLabel m_lnkResetZoomSteps;
		/// <summary>
		/// Its editor and context are reassigned on every RefreshControlsValues, so it always edits
		/// the current control's ZoomSteps.
		/// </summary>
		private C1.Util.Design.CollectionEditorControl m_collZoomSteps;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown m_numMaxZoomFactor;
		private System.Windows.Forms.NumericUpDown m_numMinZoomFactor;
		private System.Windows.Forms.Label m_lblZoomFactor;
		private System.Windows.Forms.NumericUpDown m_numZoomFactor;
		private System.Windows.Forms.ComboBox m_cbxZoomMode;
		private System.Windows.Forms.Label m_lblZoomMode;

		#endregion
	}
}
