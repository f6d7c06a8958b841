/*
 * Reuses the import welcome page's controls for comparing the schema with the database. The base
 * constructor builds every control first, so this InitializeComponent only changes captions and
 * the title width, and localization runs last.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Data.Designer.Gui
{
	public class DiffWelcomeScreenCtrl : ImportWelcomeScreenCtrl
	{
		private System.ComponentModel.IContainer components = null;

		public DiffWelcomeScreenCtrl()
		{
			InitializeComponent();
			ResourceLocalizer.LocalizeControl(this, components);
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        //Required method for Designer support - do not modify
		//the contents of this method with the code editor.

		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.label1.Size = new System.Drawing.Size(456, 23);
			this.label1.Text = "Compare schema with database structure";
			this.label2.Text = "Compares tables and fields in the schema with those in the database.";
			this.label3.Text = "Compares schema relations with relationships existing in the database.";
			this.label5.Text = "Press OK to continue or Cancel to exit.";

			this.checkBoxFields.Text = "Compare tables and fields";
			this.checkBoxRelations.Text = "Compare relations";
			
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label5,
																		  this.label3,
																		  this.label2,
																		  this.label1,
																		  this.checkBoxRelations,
																		  this.checkBoxFields});
			this.Name = "DiffWelcomeScreenCtrl";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
