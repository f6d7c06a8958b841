/*
 * Base WinForms control for editing one report parameter: a content panel that subclasses fill
 * with an editor, a Null check box shown only for nullable parameters, and an icon that shows the
 * validation result. SetParameter binds the resolved parameter info and calls UpdateControl.
 * CopyValueToControl and CopyValueFromControl move the value between the resolved parameter and
 * the editor through virtual Internal* hooks. When focus leaves, the control validates, stores the
 * value or null, asks ReportParameterRI which data sets to reopen, and has the parent form refresh
 * the controls of each returned parameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
#pragma warning disable CS0618 // Type or member is obsolete
	internal class ReportParameterControl : UserControl
	{
		/// <summary>
		/// Loads both status images once; every instance shares them.
		/// </summary>
		static ReportParameterControl()
		{
			s_SuccessImage = C1.FendaRio.Utils.GetResourceImage("Success.png");
			s_FailedImage = C1.FendaRio.Utils.GetResourceImage("Failed.png");
		}

		public ReportParameterControl()
		{
			InitializeComponent();

			// Replaces the designer's fixed "Null" text with the localized string.
			m_cbNull.Text = Strings.FendaRioReport.Null;
		}

		/// <summary>
		/// A failed check shows the message as a tooltip and sets the parameter to null, so invalid
		/// editor text never reaches the parameter.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			string strError = CheckValue();

			if (strError == null)
			{
				m_pbCheckValueResult.Image = s_SuccessImage;
				m_Tooltip.SetToolTip(m_pbCheckValueResult, null);

				CopyValueFromControl();
			}
			else
			{
				m_pbCheckValueResult.Image = s_FailedImage;
				m_Tooltip.SetToolTip(m_pbCheckValueResult, strError);

				Parameter.SetValue(null);
			}

			// Only entries that are ReportParameterResolvedInfo are refreshed, and these need the
			// parent form to be a ReportParametersForm, because Form returns null otherwise.
			List<object> reopenDSes = new List<object>();
			ReportParameterRI.ReopenDataSets(reopenDSes);
			foreach (object d in reopenDSes)
			{
				ReportParameterResolvedInfo rpri = d as ReportParameterResolvedInfo;
				if (rpri != null)
				{
					Form.UpdateControl(rpri);
				}
			}

			base.OnLeave(e);
		}

		/// <summary>
		/// Moving each Fill-docked panel to index 0 makes WinForms dock it last, so it takes the
		/// space left after the Right-docked panels.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			if (Parent != null)
			{
				if (m_pnlNull.Dock == DockStyle.Fill)
				{
					m_pnlNull.Parent.Controls.SetChildIndex(m_pnlNull, 0);
				}

				if (m_pnlContent.Dock == DockStyle.Fill)
				{
					m_pnlContent.Parent.Controls.SetChildIndex(m_pnlContent, 0);
				}
			}

			base.OnParentChanged(e);
		}

		/// <summary>
		/// Returns null when the value is valid; a checked Null box on a nullable parameter skips
		/// the editor's own check.
		/// </summary>
		internal string CheckValue()
		{
			if (_reportParameterRI.Parameter.Nullable &&
				 m_cbNull.Checked)
			{
				return null;
			}
			else
			{
				return InternalCheckValue();
			}
		}

		internal ReportParameterResolvedInfo ReportParameterRI
		{
			get
			{
				return _reportParameterRI;
			}
		}

		internal ResolvedParameter Parameter
		{
			get
			{
				return _reportParameterRI.ResolvedParameter;
			}
		}

		internal ReportParameter ParameterDef
		{
			get
			{
				return _reportParameterRI.Parameter;
			}
		}

		/// <summary>
		/// Hides the Null panel for non-nullable parameters; subclasses override this to refresh
		/// their editors.
		/// </summary>
		internal virtual void UpdateControl()
		{
			m_pnlNull.Visible = _reportParameterRI.Parameter.Nullable;
		}

		/// <summary>
		/// Returns the first control in the content panel, or the Null check box when a subclass
		/// added none.
		/// </summary>
		internal virtual Control GetUserControl()
		{
			if (m_pnlContent.Controls.Count > 0)
			{
				return m_pnlContent.Controls[0];
			}
			else
			{
				return m_cbNull;
			}
		}

		/// <summary>
		/// Must be called before the other members here, which all dereference _reportParameterRI.
		/// </summary>
		internal virtual void SetParameter(ReportParameterResolvedInfo rpri)
		{
			_reportParameterRI = rpri;
			UpdateControl();
		}

		internal virtual string InternalCheckValue()
		{
			// just return checked ok
			return null;
		}

		internal virtual void InternalCopyValueToControl()
		{
			// does nothing
		}

		/// <summary>
		/// For nullable parameters the check box follows Parameter.Value == null; a null value
		/// disables the editor and skips copying into it.
		/// </summary>
		internal void CopyValueToControl()
		{
			if (_reportParameterRI.Parameter.Nullable)
			{
				m_cbNull.Checked = Parameter.Value == null;
				if (m_cbNull.Checked)
				{
					DisableContent();
					return;
				}
				EnableContent();
			}
			InternalCopyValueToControl();
		}

		internal virtual void InternalCopyValueFromControl()
		{
			// does nothing
		}

		/// <summary>
		/// Stores null when a nullable parameter's Null box is checked, otherwise lets the subclass
		/// store the editor's value.
		/// </summary>
		internal void CopyValueFromControl()
		{
			if (_reportParameterRI.Parameter.Nullable &&
				m_cbNull.Checked)
			{
				Parameter.SetValue(null);
			}
			else
			{
				InternalCopyValueFromControl();
			}
		}

		internal ReportParametersForm Form
		{
			get
			{
				return ParentForm as ReportParametersForm;
			}
		}

		private void DisableContent()
		{
			foreach (Control o in m_pnlContent.Controls)
			{
				o.Enabled = false;
			}
		}

		private void EnableContent()
		{
			foreach (Control o in m_pnlContent.Controls)
			{
				o.Enabled = true;
			}
		}

		/// <summary>
		/// Keeps the editor's enabled state matched to the check box on each click.
		/// </summary>
		private void m_cbNull_Click(object sender, EventArgs e)
		{
			if (m_cbNull.Checked)
			{
				DisableContent();
			}
			else
			{
				EnableContent();
			}
		}

		#region state

		#endregion

		#region UI stuff
		protected System.Windows.Forms.CheckBox m_cbNull;
		protected System.Windows.Forms.PictureBox m_pbCheckValueResult;
		protected System.Windows.Forms.Panel m_pnlCheckValueResult;
		protected System.Windows.Forms.Panel m_pnlNull;
		protected System.Windows.Forms.Panel m_pnlContent;
		protected System.Windows.Forms.ToolTip m_Tooltip;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_cbNull = new System.Windows.Forms.CheckBox();
			this.m_pbCheckValueResult = new System.Windows.Forms.PictureBox();
			this.m_pnlCheckValueResult = new System.Windows.Forms.Panel();
			this.m_pnlNull = new System.Windows.Forms.Panel();
			this.m_pnlContent = new System.Windows.Forms.Panel();
			this.m_Tooltip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).BeginInit();
			this.m_pnlCheckValueResult.SuspendLayout();
			this.m_pnlNull.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_cbNull
			// 
			this.m_cbNull.Location = new System.Drawing.Point(3, 3);
			this.m_cbNull.Name = "m_cbNull";
			this.m_cbNull.Size = new System.Drawing.Size(59, 20);
			this.m_cbNull.TabIndex = 0;
			this.m_cbNull.Text = "Null";
			this.m_cbNull.UseVisualStyleBackColor = true;
			this.m_cbNull.Click += new System.EventHandler(this.m_cbNull_Click);
			// 
			// m_pbCheckValueResult
			// 
			this.m_pbCheckValueResult.Location = new System.Drawing.Point(0, 3);
			this.m_pbCheckValueResult.Name = "m_pbCheckValueResult";
			this.m_pbCheckValueResult.Size = new System.Drawing.Size(20, 20);
			this.m_pbCheckValueResult.TabIndex = 1;
			this.m_pbCheckValueResult.TabStop = false;
			// 
			// m_pnlCheckValueResult
			// 
			this.m_pnlCheckValueResult.Controls.Add(this.m_pbCheckValueResult);
			this.m_pnlCheckValueResult.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pnlCheckValueResult.Location = new System.Drawing.Point(392, 0);
			this.m_pnlCheckValueResult.Name = "m_pnlCheckValueResult";
			this.m_pnlCheckValueResult.Size = new System.Drawing.Size(20, 26);
			this.m_pnlCheckValueResult.TabIndex = 2;
			// 
			// m_pnlNull
			// 
			this.m_pnlNull.Controls.Add(this.m_cbNull);
			this.m_pnlNull.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pnlNull.Location = new System.Drawing.Point(322, 0);
			this.m_pnlNull.Name = "m_pnlNull";
			this.m_pnlNull.Size = new System.Drawing.Size(70, 26);
			this.m_pnlNull.TabIndex = 1;
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlContent.Location = new System.Drawing.Point(0, 0);
			this.m_pnlContent.Name = "m_pnlContent";
			this.m_pnlContent.Size = new System.Drawing.Size(322, 26);
			this.m_pnlContent.TabIndex = 0;
			// 
			// ReportParameterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_pnlContent);
			this.Controls.Add(this.m_pnlNull);
			this.Controls.Add(this.m_pnlCheckValueResult);
			this.Name = "ReportParameterControl";
			this.Size = new System.Drawing.Size(412, 26);
			((System.ComponentModel.ISupportInitialize)(this.m_pbCheckValueResult)).EndInit();
			this.m_pnlCheckValueResult.ResumeLayout(false);
			this.m_pnlNull.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Null until SetParameter runs.
		/// </summary>
		private ReportParameterResolvedInfo _reportParameterRI;

		private static readonly System.Drawing.Image s_SuccessImage;
		private static readonly System.Drawing.Image s_FailedImage;
	}
#pragma warning restore CS0618 // Type or member is obsolete
}
