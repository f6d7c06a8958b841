/*
 * A wizard page holding a property grid for the wizard's OwnerTip. InitTemplate must run before
 * use: it sites the grid, hooks value changes and selects the object. Each change then asks the
 * wizard to refresh its label style.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.C1SuperTooltip.Design
{
	internal class TooltipProperties : System.Windows.Forms.UserControl
	{
		#region private class fields
		private C1SuperTooltipWizard _editorForm;
		private System.ComponentModel.IContainer components = null;
		internal PropertyGridWithContextMenu grid;
		#endregion

		#region Constructor
		public TooltipProperties()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion

		#region Internal Methods
		internal void InitTemplate(C1SuperTooltipWizard editorForm)
		{
			_editorForm = editorForm;
			// The grid's Reset command looks up IComponentChangeService through this Site, so the
			// Site is assigned before the object is selected.
			grid.Site = new PropertyGridSite(editorForm.Context, grid);
			// Also fires for menu resets, because the grid raises PropertyValueChanged itself
			// after resetting a value.
			grid.PropertyValueChanged += PropertyValueChanged;
			grid.SelectedObject = editorForm.OwnerTip;
		}
		#endregion

		#region Event handlers
		private void PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			_editorForm.UpdateLabelStyle();
		}
		#endregion

		#region cleanup
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grid = new PropertyGridWithContextMenu();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.CommandsVisibleIfAvailable = false;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(325, 245);
			this.grid.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.grid);
			this.Name = "TooltipProperties";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
