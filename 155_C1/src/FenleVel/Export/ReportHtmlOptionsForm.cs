/*
 * Export-options dialog that lets the user pick one of four HTML layouts, exposed as
 * FileFormatEnum through FileFormat. It extends a base export form, reusing its OK, Cancel and
 * preview controls, repositioning them and hiding the document-info and output-range buttons. Init
 * sets the title from the export provider's format name and selects flat HTML.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using C1.TalleRen;
using C1.Win.Localization;

namespace C1.FenleVel.Export
{
	[EndUserLocalizeOptions]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscateType]
	public class ReportHtmlOptionsForm : ExportOptionsFormBase
	{
		#region field
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton m_rbtnHtmlFlat;
		private System.Windows.Forms.RadioButton m_rbtnHtmlDrillDown;
		private System.Windows.Forms.RadioButton m_rbtnHtmlPaged;
		private System.Windows.Forms.RadioButton m_rbtnHtmlTableBased;
		#endregion

		#region ctor
		public ReportHtmlOptionsForm()
		{
			this.InitializeComponent();

			StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(ReportHtmlOptionsForm));
		}
		#endregion

		#region protected
		protected override void Init()
		{
			base.Init();

			this.Text = string.Format(C1.FenleVel.Localization.Strings.Export.SaveAsFmt, this.ExportProvider.FormatName);
			// Any FileFormat assigned before Init is overwritten here.
			m_rbtnHtmlFlat.Checked = true;
		}
		#endregion

		#region public
		public FileFormatEnum FileFormat
		{
			get
			{
				// Buttons are tested in order table-based, drill-down, paged. Flat, or no
				// selection, yields HTML.
				if (m_rbtnHtmlTableBased.Checked)
				{
					return FileFormatEnum.HTMLTableBased;
				}
				if (m_rbtnHtmlDrillDown.Checked)
				{
					return FileFormatEnum.HTMLDrillDown;
				}
				if (m_rbtnHtmlPaged.Checked)
				{
					return FileFormatEnum.HTMLPaged;
				}
				return FileFormatEnum.HTML;
			}
			set
			{
				switch (value)
				{
					case FileFormatEnum.HTML:
						m_rbtnHtmlFlat.Checked = true;
						break;
					case FileFormatEnum.HTMLPaged:
						m_rbtnHtmlPaged.Checked = true;
						break;
					case FileFormatEnum.HTMLDrillDown:
						m_rbtnHtmlDrillDown.Checked = true;
						break;
					case FileFormatEnum.HTMLTableBased:
						m_rbtnHtmlTableBased.Checked = true;
						break;
					// Any value outside the four HTML formats throws and leaves the current
					// selection unchanged.
					default:
						throw new InvalidOperationException();
				}
			}
		}
		#endregion

		#region protected

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region private

		/// <summary>
		/// Each SetChildIndex call moves a control to index 0 in turn, so m_chkPreview, set last,
		/// ends up frontmost.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_rbtnHtmlDrillDown = new System.Windows.Forms.RadioButton();
			this.m_rbtnHtmlPaged = new System.Windows.Forms.RadioButton();
			this.m_rbtnHtmlFlat = new System.Windows.Forms.RadioButton();
			this.m_rbtnHtmlTableBased = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.m_btnOk.Location = new System.Drawing.Point(124, 157);
			this.m_btnOk.TabIndex = 3;
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.m_btnCancel.Location = new System.Drawing.Point(205, 157);
			this.m_btnCancel.TabIndex = 4;
			// 
			// m_btnDocumentInfo
			//
			this.m_btnDocumentInfo.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.m_btnDocumentInfo.Location = new System.Drawing.Point(12, 157);
			this.m_btnDocumentInfo.Visible = false;
			// 
			// m_chkPreview
			// 
			this.m_chkPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_chkPreview.Location = new System.Drawing.Point(12, 134);
			this.m_chkPreview.TabIndex = 1;
			// 
			// m_btnOutputRange
			// 
			this.m_btnOutputRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_btnOutputRange.Location = new System.Drawing.Point(12, 157);
			this.m_btnOutputRange.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_rbtnHtmlTableBased);
			this.groupBox1.Controls.Add(this.m_rbtnHtmlDrillDown);
			this.groupBox1.Controls.Add(this.m_rbtnHtmlPaged);
			this.groupBox1.Controls.Add(this.m_rbtnHtmlFlat);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(268, 113);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "HTML document layout";
			// 
			// m_rbtnHtmlDrillDown
			// 
			this.m_rbtnHtmlDrillDown.AutoSize = true;
			this.m_rbtnHtmlDrillDown.Location = new System.Drawing.Point(6, 65);
			this.m_rbtnHtmlDrillDown.Name = "m_rbtnHtmlDrillDown";
			this.m_rbtnHtmlDrillDown.Size = new System.Drawing.Size(104, 17);
			this.m_rbtnHtmlDrillDown.TabIndex = 2;
			this.m_rbtnHtmlDrillDown.TabStop = true;
			this.m_rbtnHtmlDrillDown.Text = "Drill down HTML";
			this.m_rbtnHtmlDrillDown.UseVisualStyleBackColor = true;
			// 
			// m_rbtnHtmlPaged
			// 
			this.m_rbtnHtmlPaged.AutoSize = true;
			this.m_rbtnHtmlPaged.Location = new System.Drawing.Point(6, 42);
			this.m_rbtnHtmlPaged.Name = "m_rbtnHtmlPaged";
			this.m_rbtnHtmlPaged.Size = new System.Drawing.Size(89, 17);
			this.m_rbtnHtmlPaged.TabIndex = 1;
			this.m_rbtnHtmlPaged.TabStop = true;
			this.m_rbtnHtmlPaged.Text = "Paged HTML";
			this.m_rbtnHtmlPaged.UseVisualStyleBackColor = true;
			// 
			// m_rbtnHtmlFlat
			// 
			this.m_rbtnHtmlFlat.AutoSize = true;
			this.m_rbtnHtmlFlat.Location = new System.Drawing.Point(6, 19);
			this.m_rbtnHtmlFlat.Name = "m_rbtnHtmlFlat";
			this.m_rbtnHtmlFlat.Size = new System.Drawing.Size(75, 17);
			this.m_rbtnHtmlFlat.TabIndex = 0;
			this.m_rbtnHtmlFlat.TabStop = true;
			this.m_rbtnHtmlFlat.Text = "Flat HTML";
			this.m_rbtnHtmlFlat.UseVisualStyleBackColor = true;
			// 
			// m_rbtnHtmlTableBased
			// 
			this.m_rbtnHtmlTableBased.AutoSize = true;
			this.m_rbtnHtmlTableBased.Location = new System.Drawing.Point(6, 88);
			this.m_rbtnHtmlTableBased.Name = "m_rbtnHtmlTableBased";
			this.m_rbtnHtmlTableBased.Size = new System.Drawing.Size(117, 17);
			this.m_rbtnHtmlTableBased.TabIndex = 3;
			this.m_rbtnHtmlTableBased.TabStop = true;
			this.m_rbtnHtmlTableBased.Text = "Table-based HTML";
			this.m_rbtnHtmlTableBased.UseVisualStyleBackColor = true;
			// 
			// ReportHtmlOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(292, 192);
			this.Controls.Add(this.groupBox1);
			this.Name = "ReportHtmlOptionsForm";
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
			this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
			this.Controls.SetChildIndex(this.m_btnOk, 0);
			this.Controls.SetChildIndex(this.m_btnCancel, 0);
			this.Controls.SetChildIndex(this.m_chkPreview, 0);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
