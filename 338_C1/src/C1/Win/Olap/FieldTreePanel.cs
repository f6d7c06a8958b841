/*
 * Wraps a FieldTreeView in the same title-strip layout as the list panel, and forwards text, icon,
 * items, drop and context menu settings to the tree. OnLayout centres the icon and caption in the
 * strip. The zero-width picture box takes space only once an image is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.Olap
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ToolboxItem(false)]
	internal class FieldTreePanel : UserControl
	{
		private System.ComponentModel.IContainer components;
		FieldTreeView _treeView;
		Label _lblTitle;
		Panel _panel;
		PictureBox _img;

		public FieldTreePanel()
		{
			InitializeComponent();
			_img.Width = 0;
		}

		#region public

		public override string Text
		{
			get
			{
				return _lblTitle.Text;
			}
			set
			{
				_lblTitle.Text = value;
			}
		}

		public Image GetIconImage()
		{
			return _img.Image;
		}

		public void SetIconImage(Image value)
		{
			_img.Image = value;
		}

		public System.Collections.IList GetItems()
		{
			return _treeView.GetItems();
		}

		public void SetItems(System.Collections.IList value)
		{
			// Null clears the tree; any other list is built into nodes by the tree.
			_treeView.SetItems(value);
		}

		public override bool AllowDrop
		{
			get
			{
				return _treeView.AllowDrop;
			}
			set
			{
				_treeView.AllowDrop = value;
			}
		}

		public FieldTreeView GetTreeView()
		{
			return _treeView;
		}

		#endregion

		#region overrides

		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return _treeView.ContextMenuStrip;
			}

			set
			{
				_treeView.ContextMenuStrip = value;
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			_img.Location = new Point(0, (_panel.Height - _img.Height) / 2);
			_lblTitle.Location = new Point((_img.Image == null) ? 0 : _img.Image.Width, (_panel.Height - _lblTitle.Height) / 2);
		}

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

		#endregion

		#region initialization
		/// <summary>
		/// The tree is added before the title strip, so the Top-docked strip takes the top edge
		/// first and the Fill-docked tree gets the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this._lblTitle = new System.Windows.Forms.Label();
			this._panel = new System.Windows.Forms.Panel();
			this._img = new System.Windows.Forms.PictureBox();
			this._treeView = new FieldTreeView();
			this._panel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._img)).BeginInit();
			this.SuspendLayout();
			this._lblTitle.AutoSize = true;
			this._lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._lblTitle.Location = new System.Drawing.Point(36, 0);
			this._lblTitle.Name = "_lblTitle";
			this._lblTitle.Size = new System.Drawing.Size(35, 17);
			this._lblTitle.TabIndex = 1;
			this._lblTitle.Text = "Title";
			this._lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._panel.AutoSize = true;
			this._panel.Controls.Add(this._img);
			this._panel.Controls.Add(this._lblTitle);
			this._panel.Dock = System.Windows.Forms.DockStyle.Top;
			this._panel.Location = new System.Drawing.Point(0, 0);
			this._panel.Name = "_panel";
			this._panel.Size = new System.Drawing.Size(193, 19);
			this._panel.TabIndex = 2;
			this._img.Location = new System.Drawing.Point(0, 0);
			this._img.MinimumSize = new System.Drawing.Size(0, 15);
			this._img.Name = "_img";
			this._img.Size = new System.Drawing.Size(16, 16);
			this._img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._img.TabIndex = 2;
			this._img.TabStop = false;
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.ItemHeight = 17;
			this._treeView.Location = new System.Drawing.Point(0, 19);
			this._treeView.Margin = new System.Windows.Forms.Padding(4);
			this._treeView.Name = "_treeView";
			this._treeView.Size = new System.Drawing.Size(193, 171);
			this._treeView.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._treeView);
			this.Controls.Add(this._panel);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "C1OlapFieldListPanel";
			this.Size = new System.Drawing.Size(193, 190);
			this._panel.ResumeLayout(false);
			this._panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._img)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
