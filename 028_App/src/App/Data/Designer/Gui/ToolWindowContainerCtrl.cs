/*
 * Frames a single client control under a caption bar whose close button hides the window through
 * DockPanel. Setting Client reparents the control, sizes it to fill the space below the caption
 * and copies its Text into the caption once. HandleResize repeats the same layout on every resize.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace C1.Data.Designer.Gui
{
	public class ToolWindowContainerCtrl : UserControl
	{
		private ToolBar toolBar1;
		private ImageList imageList1;
		private Panel panelCaption;
		internal Label captionLabel;
		private ToolBarButton closeButton;
		private IContainer components = null;
		private Control client;

		public ToolWindowContainerCtrl()
		{
			this.InitializeComponent();
			C1.Util.Localization.ResourceLocalizer.LocalizeControl( this, components );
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
			ResourceManager resources = new ResourceManager(typeof(ToolWindowContainerCtrl));
			this.panelCaption = new Panel();
			this.captionLabel = new Label();
			this.toolBar1 = new ToolBar();
			this.closeButton = new ToolBarButton();
			this.imageList1 = new ImageList( this.components );
			this.panelCaption.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.BackColor = SystemColors.ActiveCaption;
			this.panelCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelCaption.Controls.AddRange(new Control[]{this.captionLabel, this.toolBar1});
			this.panelCaption.Dock = DockStyle.Top;
			this.panelCaption.Name = "panelCaption";
			this.panelCaption.Size = new Size(272, 18);
			this.panelCaption.TabIndex = 0;
			// 
			// labelCaption
			// 
			this.captionLabel.AutoSize = true;
			this.captionLabel.Dock = DockStyle.Left;
			this.captionLabel.ForeColor = SystemColors.ActiveCaptionText;
			this.captionLabel.Name = "labelCaption";
			this.captionLabel.Size = new Size(35, 13);
			this.captionLabel.TabIndex = 1;
			this.captionLabel.Text = "label1";
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = ToolBarAppearance.Flat;
			this.toolBar1.AutoSize = false;
			this.toolBar1.Buttons.AddRange(new ToolBarButton[]{this.closeButton});
			this.toolBar1.ButtonSize = new Size(12, 16);
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = DockStyle.Right;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new Point(254, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new Size(16, 16);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.Wrappable = false;
			this.toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(this.HandleToolBarButtonClick);
			// 
			// toolBarButton1
			// 
			this.closeButton.ImageIndex = 0;
			this.closeButton.ToolTipText = "Close window";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new Size(12, 12);
			this.imageList1.ImageStream = (ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
			this.imageList1.TransparentColor = Color.Transparent;
			// 
			// ToolWindowContainerCtrl
			// 
			this.Controls.AddRange(new Control[]{this.panelCaption});
			this.Name = "ToolWindowContainerCtrl";
			this.Size = new Size(272, 328);
			this.Resize += new EventHandler(this.HandleResize);
			this.panelCaption.ResumeLayout( false );
			this.ResumeLayout( false );
		}
	
		private void HandleResize( object sender, EventArgs e )
		{
			if( client != null ) 
			{
				client.Left = 0;
				// One pixel is left below the caption. With an 18-pixel caption and a 328-pixel
				// height, the client sits at top 19 with height 309.
				client.Top = panelCaption.Height + 1;
				client.Width = ClientSize.Width;
				client.Height = ClientSize.Height - panelCaption.Height - 1;
			}
		}

		private void HandleToolBarButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			if( e.Button == closeButton ) 
			{
				DockPanel.ShowToolWindow( this, false );
			}
		}

		public Control Client
		{
			get
			{
				return client;
			}
			set
			{
				client = value;
				client.Parent = this;
				client.Visible = true;
				client.Left = 0;
				client.Top = panelCaption.Height + 1;
				client.Width = ClientSize.Width;
				client.Height = ClientSize.Height - panelCaption.Height - 1;
				captionLabel.Text = client.Text;
			}
		}
	}
}
