/*
 * Hosts a FieldCheckListBox under a title strip made of an icon and a caption. Text, icon, data
 * source, drop, context menu and flag settings are forwarded to the list box. The icon picture box
 * starts zero-wide and sizes itself to any image it is given. OnLayout then centres the icon and
 * caption vertically in the strip, with the caption starting right after the icon.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace C1.Win.Olap
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ToolboxItem(false)]
	internal class FieldListPanel : UserControl
	{
		private System.ComponentModel.IContainer components ;
		FieldCheckListBox _listBox;
		Label _lblTitle;
		Panel _panel;
		PictureBox _img;

		public FieldListPanel()
		{
			InitializeComponent();
			// Zero width keeps an empty picture box from taking space; AutoSize mode resizes it
			// once SetIconImage supplies an image.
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

		// just in case somebody wants to insert the items directly
		public ListBox.ObjectCollection GetItems()
		{
			return _listBox.Items;
		}

		public object GetDataSource()
		{
			return _listBox.DataSource;
		}

		public void SetDataSource(object value)
		{
			_listBox.DataSource = value;
		}

		public override bool AllowDrop
		{
			get
			{
				return _listBox.AllowDrop;
			}
			set
			{
				_listBox.AllowDrop = value;
			}
		}

		/// <summary>
		/// This pair forwards DragEnabled; the next two pairs forward ShowCheckBoxes and
		/// ShowSubtotals.
		/// </summary>
		public bool GetShowCheckBoxes()
		{
			return _listBox.DragEnabled;
		}

		public void SetShowCheckBoxes(bool value)
		{
			_listBox.DragEnabled = value;
		}

		public bool GetSortEnabled()
		{
			return _listBox.ShowCheckBoxes;
		}

		public void SetSortEnabled(bool value)
		{
			_listBox.ShowCheckBoxes = value;
		}

		public bool GetCheckable()
		{
			return _listBox.ShowSubtotals;
		}

		public void SetCheckable(bool value)
		{
			_listBox.ShowSubtotals = value;
		}

		public FieldCheckListBox GetFieldListBox()
		{
			return _listBox;
		}

		#endregion

		#region overrides

		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return _listBox.ContextMenuStrip;
			}

			set
			{
				_listBox.ContextMenuStrip = value;
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout (e);

			_img.Location=new Point(0, (_panel.Height-_img.Height)/2);
			// With no image the caption starts at the left edge; otherwise it starts at the
			// image's width.
			_lblTitle.Location=new Point((_img.Image==null)?0:_img.Image.Width, (_panel.Height - _lblTitle.Height) / 2);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region initialization
		/// <summary>
		/// The list box is added before the title strip, so docking gives the Top-docked strip the
		/// top edge first and the Fill-docked list the space that remains.
		/// </summary>
		private void InitializeComponent()
		{
			this._lblTitle = new System.Windows.Forms.Label();
			this._panel = new System.Windows.Forms.Panel();
			this._img = new System.Windows.Forms.PictureBox();
			this._listBox = new FieldCheckListBox();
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
			this._listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listBox.FormattingEnabled = true;
			this._listBox.IntegralHeight = false;
			this._listBox.ItemHeight = 17;
			this._listBox.Location = new System.Drawing.Point(0, 19);
			this._listBox.Margin = new System.Windows.Forms.Padding(4);
			this._listBox.Name = "_listBox";
			this._listBox.Size = new System.Drawing.Size(193, 171);
			this._listBox.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._listBox);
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
