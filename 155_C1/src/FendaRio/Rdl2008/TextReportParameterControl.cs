/*
 * Text box editor built on ReportParameterControl: its InitializeComponent adds the text box to
 * the base's content panel, and its overrides reject blank input and copy the value as a string.
 */
using System;
using System.Windows.Forms;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
#pragma warning disable CS0618 // Type or member is obsolete
	internal class TextReportParameterControl : ReportParameterControl
	{

		#region UI stuff

		private System.Windows.Forms.TextBox m_tbValue;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.m_tbValue = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
			this.m_pnlCheckValueResult.SuspendLayout();
			this.m_pnlNull.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tbValue
			// 
			this.m_pnlContent.Controls.Add(this.m_tbValue);
			this.m_tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_tbValue.Location = new System.Drawing.Point(3, 3);
			this.m_tbValue.Name = "m_tbValue";
			this.m_tbValue.Size = new System.Drawing.Size(316, 20);
			this.m_tbValue.TabIndex = 0;
			// 
			// TextReportParameterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "TextReportParameterControl";
			((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
			this.m_pnlCheckValueResult.ResumeLayout(false);
			this.m_pnlNull.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The base constructor runs first, so the content panel already exists when the text box
		/// is added to it.
		/// </summary>
		public TextReportParameterControl()
		{
			InitializeComponent();
		}

		internal override string InternalCheckValue()
		{
			// Only when blanks are not allowed is null or empty text an error, with a message
			// built from the parameter's prompt.
			if (ParameterDef.AllowBlank == false &&
				String.IsNullOrEmpty(m_tbValue.Text))
			{
				return string.Format(Strings.FendaRioReport.ParameterCannotBeEmpty, Parameter.UserPrompt);
			}
			return null;
		}

		internal override void InternalCopyValueToControl()
		{
			// A value that is not a string gives null, which leaves the text box empty.
			m_tbValue.Text = Parameter.Value as string;
		}

		internal override void InternalCopyValueFromControl()
		{
			// Always stores the text, so an empty box stores an empty string, not null.
			Parameter.SetValue(m_tbValue.Text);
		}
	}
#pragma warning restore CS0618 // Type or member is obsolete
}
