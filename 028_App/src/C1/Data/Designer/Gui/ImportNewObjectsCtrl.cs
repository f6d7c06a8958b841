/*
 * Provides one wizard page: a DoubleTreeViewCtrl pair of trees with captions, a bottom hint label
 * and an optional check box. The owner fills LeftView, reads RightView and sets the texts through
 * pass-through properties. It listens to CustomOptionCheckedChanged, which forwards the check
 * box's CheckedChanged with the original sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Data.Designer.Common;

namespace C1.Data.Designer.Gui
{
	public class ImportNewObjectsCtrl : System.Windows.Forms.UserControl
	{
		private C1.Data.Designer.Common.DoubleTreeViewCtrl treeViewsPair;
		private System.Windows.Forms.Label labelBottom;
		/// <summary>
		/// Public so the owning form can show, hide and read it. It starts hidden.
		/// </summary>
		public System.Windows.Forms.CheckBox checkCustomOption;

		private System.ComponentModel.Container components = null;

		public ImportNewObjectsCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			ResourceLocalizer.LocalizeControl(this, components);
		}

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


		internal TreeView LeftView
		{
			get { return treeViewsPair.LeftTreeView; }
		}

		internal TreeView RightView
		{
			get { return treeViewsPair.RightTreeView; }
		}

		public string AvailableObjectsText
		{
			get { return this.treeViewsPair.AvailableObjectsText; }
			set { this.treeViewsPair.AvailableObjectsText = value; }
		}

		public string SelectedObjectsText
		{
			get { return this.treeViewsPair.SelectedObjectsText; }
			set { this.treeViewsPair.SelectedObjectsText = value; }
		}

		public string BottomText
		{
			get { return this.labelBottom.Text; }
			set { this.labelBottom.Text = value; }
		}

		private void InitializeComponent()
		{
			this.treeViewsPair = new C1.Data.Designer.Common.DoubleTreeViewCtrl();
			this.labelBottom = new System.Windows.Forms.Label();
			this.checkCustomOption = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// treeViewsPair
			// 
			this.treeViewsPair.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeViewsPair.Location = new System.Drawing.Point(8, 8);
			this.treeViewsPair.Name = "doubleTreeViewCtrl1";
			this.treeViewsPair.Size = new System.Drawing.Size(488, 236);
			this.treeViewsPair.TabIndex = 1;
			// 
			// labelBottom
			// 
			this.labelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.labelBottom.Location = new System.Drawing.Point(16, 276);
			this.labelBottom.Name = "labelBottom";
			this.labelBottom.Size = new System.Drawing.Size(472, 26);
			this.labelBottom.TabIndex = 3;
			this.labelBottom.Text = "Press Finish to insert selected objects into schema. Press Cancel to exit.";
			// 
			// checkCustomOption
			// 
			this.checkCustomOption.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.checkCustomOption.Location = new System.Drawing.Point(16, 244);
			this.checkCustomOption.Name = "checkCustomOption";
			this.checkCustomOption.Size = new System.Drawing.Size(440, 24);
			this.checkCustomOption.TabIndex = 4;
			this.checkCustomOption.Text = "Show only tables present in the schema";
			this.checkCustomOption.Visible = false;
			this.checkCustomOption.CheckedChanged += new System.EventHandler(this.checkCustomOption_CheckedChanged);
			// 
			// ImportNewObjectsCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.checkCustomOption,
																		  this.labelBottom,
																		  this.treeViewsPair});
			this.Name = "ImportNewObjectsCtrl";
			this.Size = new System.Drawing.Size(504, 304);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The change is relayed only when a handler is subscribed.
		/// </summary>
		private void checkCustomOption_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CustomOptionCheckedChanged != null)
			{
				this.CustomOptionCheckedChanged(sender, e);
			}
		}

		public event EventHandler CustomOptionCheckedChanged;
	}
}
