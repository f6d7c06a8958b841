/*
 * Lets the user edit an IList in a dialog: a ListBox shows one entry per item, and a PropertyGrid
 * edits whichever item is selected. A preview panel is repainted whenever the selection or a
 * property changes. Add and Remove change the list in place. OK and Cancel call the CommitItem and
 * RestoreItem hooks before closing. LabelEditorForm fills in those hooks for a LabelsCollection:
 * it snapshots the owning chart when Items is assigned, puts that snapshot back on Cancel, and
 * draws the selected label in the preview.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo.Designer
{
	internal class ListEditForm : Form
	{
		private ListBox _listBox;
		private PropertyGrid _propertyGrid;
		private Button _btnAdd, _btnRemove, _btnOK, _btnCancel;
		protected Panel previewPanel;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Edited in place: Remove and subclass CreateItem implementations change this list
		/// directly, not a copy.
		/// </summary>
		protected IList items;

		#region Properties

		public virtual IList Items
		{
			get 
			{	
				return items; 
			}
			// Assign this before the form is used, since FillList and the handlers all read items.
			set 
			{ 
				items = value;
				FillList();
			}
		}

		/// <summary>
		/// The list box index maps straight onto items because FillList adds exactly one entry per
		/// item, in order.
		/// </summary>
		public object SelectedItem
		{
			get
			{
				if(_listBox.SelectedIndex >= 0 && items != null)
				{
					return items[_listBox.SelectedIndex];
				}
				else
				{
					return null;
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Leaves the selection unchanged when obj is not in the list.
		/// </summary>
		public void SelectItem(object obj)
		{
			int index = items.IndexOf(obj);
			if(index >= 0)
			{
                _listBox.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Rebuilds the entries from scratch and selects the first one when the list is not empty.
		/// That selection fires SelectedIndexChanged, which loads the grid and repaints the
		/// preview.
		/// </summary>
		private void FillList()
		{
			_listBox.Items.Clear();
			
			for(int index = 0; index < items.Count; index++)
			{
				_listBox.Items.Add( GetItemText(index) );
			}

			if(items.Count > 0)
			{
				_listBox.SelectedIndex = 0;
			}
		}

		protected virtual string GetItemText(int index)
		{
			return items[index].ToString();
		}
		#endregion

		public ListEditForm()
		{
			InitializeComponent();

			// Localization
			Text = C1.Util.Localization.LocalizationStrings.GetString("Edit labels");
			_btnAdd.Text = C1.Util.Localization.LocalizationStrings.GetString("Add");
			_btnRemove.Text = C1.Util.Localization.LocalizationStrings.GetString("Remove");
			_btnOK.Text = C1.Util.Localization.LocalizationStrings.GetString("OK");
			_btnCancel.Text = C1.Util.Localization.LocalizationStrings.GetString("Cancel");
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code

		private void InitializeComponent()
		{
			this._listBox = new System.Windows.Forms.ListBox();
			this._propertyGrid = new System.Windows.Forms.PropertyGrid();
			this._btnAdd = new System.Windows.Forms.Button();
			this._btnRemove = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// _listBox
			// 
			this._listBox.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this._listBox.IntegralHeight = false;
			this._listBox.Location = new System.Drawing.Point(8, 16);
			this._listBox.Name = "listBox1";
			this._listBox.Size = new System.Drawing.Size(160, 147);
			this._listBox.TabIndex = 0;
			this._listBox.SelectedIndexChanged += new System.EventHandler(this._listBox_SelectedIndexChanged);
			// 
			// _propertyGrid
			// 
			this._propertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._propertyGrid.CommandsVisibleIfAvailable = true;
			this._propertyGrid.LargeButtons = false;
			this._propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this._propertyGrid.Location = new System.Drawing.Point(192, 16);
			this._propertyGrid.Name = "propertyGrid1";
			this._propertyGrid.Size = new System.Drawing.Size(200, 248);
			this._propertyGrid.TabIndex = 1;
			this._propertyGrid.Text = "propertyGrid1";
			this._propertyGrid.ToolbarVisible = false;
			this._propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this._propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this._propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._propertyGrid_PropertyValueChanged);
			// 
			// _btnAdd
			// 
			this._btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btnAdd.Location = new System.Drawing.Point(8, 240);
			this._btnAdd.Name = "btnAdd";
			this._btnAdd.TabIndex = 2;
			this._btnAdd.Text = "Add";
			this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
			// 
			// _btnRemove
			// 
			this._btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._btnRemove.Location = new System.Drawing.Point(96, 240);
			this._btnRemove.Name = "btnRemove";
			this._btnRemove.TabIndex = 3;
			this._btnRemove.Text = "Remove";
			this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.Location = new System.Drawing.Point(230, 272);
			this._btnOK.Name = "btnOK";
			this._btnOK.TabIndex = 5;
			this._btnOK.Text = "OK";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.Location = new System.Drawing.Point(315, 272);
			this._btnCancel.Name = "btnCancel";
			this._btnCancel.TabIndex = 6;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// previewPanel
			// 
			this.previewPanel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.previewPanel.Location = new System.Drawing.Point(8, 176);
			this.previewPanel.Name = "panel1";
			this.previewPanel.Size = new System.Drawing.Size(160, 56);
			this.previewPanel.TabIndex = 4;
			this.previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._pnlPreview_Paint);
			// 
			// ListEditForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 304);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.previewPanel,
				this._btnCancel,
				this._btnOK,
				this._btnRemove,
				this._btnAdd,
				this._propertyGrid,
				this._listBox});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditLabelsForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.Text = "Edit labels";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Keeps the grid and the preview in step with the list box; with no selection the grid is
		/// cleared.
		/// </summary>
		private void _listBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(_listBox.SelectedIndex >= 0)
			{
				_propertyGrid.SelectedObject = items[_listBox.SelectedIndex];
			}
			else
			{
				_propertyGrid.SelectedObject = null;
			}
			previewPanel.Invalidate();
		}

		/// <summary>
		/// CreateItem is expected to add the new item to items itself. The list is rebuilt, then
		/// the new item is found by IndexOf and selected.
		/// </summary>
		private void _btnAdd_Click(object sender, System.EventArgs e)
		{
			object obj = CreateItem();
			FillList();
			_listBox.SelectedIndex = items.IndexOf(obj);
		}

		protected virtual object CreateItem()
		{
			return null;
		}

		/// <summary>
		/// After a removal the item before it is selected. For example, removing index 2 of 4
		/// selects index 1, and removing index 0 keeps FillList's selection of the new first item.
		/// An emptied list leaves no selection, so the grid is cleared.
		/// </summary>
		private void _btnRemove_Click(object sender, System.EventArgs e)
		{
			int index = _listBox.SelectedIndex;

			if(index >= 0)
			{
				items.RemoveAt(index);
				FillList();
				if(index > 0) _listBox.SelectedIndex = index - 1;
			}
			if(_listBox.SelectedIndex < 0)
				_propertyGrid.SelectedObject = null;
		}

		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			CommitItem(sender);
			Close();
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			RestoreItem(sender);
			Close();
		}

		protected virtual void CommitItem(object sender)
		{
		}

		protected virtual void RestoreItem(object sender)
		{
		}

		private void _pnlPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			PaintPreview(e);
		}

		protected virtual void PaintPreview(PaintEventArgs e)
		{
		}

		private void _propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			previewPanel.Invalidate();
		}
		#endregion
	}

	/// <summary>
	/// Label editor: list text comes from each label's Name, and new labels are added to the chart.
	/// </summary>
	internal class LabelEditorForm : ListEditForm
	{
		#region Fields

		private string _cst;
		private System.Drawing.Image[] _laimages;
		private string[] _lasImageNames;
		private System.Drawing.Image _imgBackgroundImage;

		#endregion

		protected override string GetItemText(int index)
		{
			return ((LabelsCollection)Items)[index].Name;
		}

		/// <summary>
		/// A RotationOverride of 0 is passed to Draw as NaN instead of 0.
		/// </summary>
		protected override void PaintPreview (PaintEventArgs e)
		{
			Label label = SelectedItem as Label;
			if(label != null)
			{
				double angle = (label.RotationOverride != 0) ? label.RotationOverride : double.NaN;
				label._label.Draw(e.Graphics, previewPanel.ClientRectangle, angle);
			}
		}

		/// <summary>
		/// The label is set up between StartUpdate and EndUpdate. It is attached at the centre of
		/// the chart area using integer division, so a rectangle with X 10 and Width 201 gives X
		/// 110.
		/// </summary>
		protected override object CreateItem()
		{
			LabelsCollection labels = (LabelsCollection)Items;

			labels._chart.StartUpdate();

			Label label = labels.AddNewLabel();
			label.Text = label.Name;
			
			Rectangle chartRect =  labels._chart._chartarea.Get2DRectWithoutPadding()._rect;
			label.AttachMethodData.X = chartRect.X + chartRect.Width/2;
			label.AttachMethodData.Y = chartRect.Y + chartRect.Height/2;
			label.AttachMethodData.GroupIndex = 0;
			label.AttachMethodData.SeriesIndex = 0;
			label.AttachMethodData.PointIndex = 0;
			label.Offset = 15;

			label.Connected = true;
			label.Visible = true;

			labels._chart.EndUpdate();
			return label;
		}

		#region Properties

		public override IList Items
		{
			get
			{
				return base.Items;
			}

			// After the list is filled, the chart's serialized state, images, image names and
			// background image are kept for RestoreItem.
			set
			{
				base.Items = value;

				if(Items != null)
				{
					DorviRo ch = ((LabelsCollection)Items)._chart;

					_cst = ch.SaveChartToString();
					_laimages = ch.Images;
					_lasImageNames = ch.ImageNames;
					_imgBackgroundImage = ch.BackgroundImage;
				}
			}
		}

		#endregion

		/// <summary>
		/// Images and image names are set back before the chart string is loaded, and the
		/// background image after it. The fields are then nulled, so a second call does nothing.
		/// </summary>
		protected override void RestoreItem(object sender)
		{
			if(_cst != null && Items != null)
			{
				DorviRo chart = ((LabelsCollection)Items)._chart;

				chart.ImageNames = _lasImageNames;
				chart.Images = _laimages;
				_lasImageNames = null;
				_laimages = null;

				chart.LoadChartFromString(_cst);

				chart.BackgroundImage = _imgBackgroundImage;
				_imgBackgroundImage = null;
				_cst = null;
			}
		}
	}

}
