/*
 * Wraps an OutputCtrl as a tool window. Its verify and output views share one image list, and the
 * verify view is handed to the schema designer through SetFieldTree.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace C1.Data.Designer.Gui
{
	public class VerificationCtrl : ToolWindowBaseCtrl
	{
		private System.Windows.Forms.ImageList imageList1;
		private OutputCtrl outputCtrl;
		private IContainer components = null;
		public VerificationCtrl() : base()
		{
			this.InitializeComponent();
			ItemsControl = outputCtrl;
			outputCtrl._verifyView.ImageList = imageList1;
			outputCtrl._outputView.ImageList = imageList1;
			MainForm.SchemaDesigner.SetFieldTree( outputCtrl._verifyView );
			Text = Consts.strOutputCaption;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ResourceManager resources = new ResourceManager(typeof(VerificationCtrl));
			this.imageList1 = new ImageList( this.components );
			this.outputCtrl = new OutputCtrl();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Size = new Size(200, 1);
			this.moveUpButton.Enabled = false;
			this.moveDownButton.Enabled = false;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new Size(16, 16);
			this.imageList1.ImageStream = (ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
			this.imageList1.TransparentColor = Color.Magenta;
			// 
			// outputCtrl1
			// 
			this.outputCtrl.Location = new Point(24, 40);
			this.outputCtrl.Name = "outputCtrl1";
			this.outputCtrl.Size = new Size(152, 184);
			this.outputCtrl.TabIndex = 1;
			this.Controls.AddRange(new Control[] {
													 this.panel1,
													 this.outputCtrl});
			this.Name = "VerificationCtrl";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
