namespace C1.Data.Designer.Gui
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// This tool window hosts an ObjDescPanelCtrl as its items control.
	/// </summary>
	public class ObjectDescriptionCtrl : ToolWindowBaseCtrl
	{
		internal ObjDescPanelCtrl DescriptionPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private	IContainer components;

		public ObjectDescriptionCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            Text = Consts.ObjectDescription;
            // collapse the panel 'panel1'
            panel1.Height = 1;
		}

		/// <summary> 
		/// Clean up any resources being used.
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
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.DescriptionPanel = new ObjDescPanelCtrl();
			this.SuspendLayout();
			// 
			// DescriptionPanel
			// 
			this.DescriptionPanel.Location = new System.Drawing.Point(0, 24);
			this.DescriptionPanel.Name = "objDescPanelCtrl1";
			this.DescriptionPanel.Size = new System.Drawing.Size(200, 224);
			this.DescriptionPanel.TabIndex = 1;
			// 
			// ObjectDescriptionCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.DescriptionPanel});
			this.ItemsControl = this.DescriptionPanel;
			this.Name = "ObjectDescriptionCtrl";
			this.VisibleChanged += new System.EventHandler(this.ObjectDescriptionCtrl_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main form's information button stays pushed exactly while this window is visible,
		/// however it gets shown or hidden.
		/// </summary>
		private void ObjectDescriptionCtrl_VisibleChanged(object sender, System.EventArgs e)
		{
            // update toolbar state
            MainForm.Instance.informationButton.Pushed =
                this.Visible;      
        }
	}
}
