/*
 * Lets a designer user choose the large and small images of a ribbon item, either from owner-drawn
 * preset lists or by importing through the registered Image UITypeEditor. The form serves as its
 * own ITypeDescriptorContext and IWindowsFormsEditorService. The editor can therefore ask it for
 * the item, for the property being imported (_lastProp) and for services taken from the item's
 * site. PopulateImageLists fills both lists while _loading is set. Afterwards each selection is
 * written through SetComponentValue, and the preview updates only when the value actually changed.
 * Build the form with the RibbonItem constructor, since nearly every member dereferences _item.
 */
namespace C1.Win.C1Ribbon.Design
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	internal class ButtonImageFloatieForm : FloatieFormBase, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private RibbonItem _item;
		/// <summary>
		/// Descriptor of the image property currently being imported. The import handlers set it,
		/// and it is read by the PropertyDescriptor context member and the change notifications.
		/// The preset selection handlers leave it untouched.
		/// </summary>
		private PropertyDescriptor _lastProp;
		/// <summary>
		/// True only while PopulateImageLists fills and selects the combos, so their
		/// SelectedIndexChanged handlers don't write the initial selection back to the item.
		/// </summary>
		private bool _loading;

		#region Controls
		private System.ComponentModel.IContainer _components;
		private System.Windows.Forms.Label _largePresetImageCombo;
		private System.Windows.Forms.Label _smallPresetImageCombo;
		private System.Windows.Forms.ComboBox _smallPresetImageCombo2;
		private System.Windows.Forms.ComboBox _largePresetImageCombo2;
		private System.Windows.Forms.GroupBox _largeImageGroupBox;
		private System.Windows.Forms.GroupBox _smallImageGroupBox;
		private System.Windows.Forms.PictureBox _largeImage;
		private System.Windows.Forms.PictureBox _smallImage;
		private System.Windows.Forms.Button _largeImageImportButton;
		private System.Windows.Forms.Button _smallImageImportButton;
		#endregion

		public ButtonImageFloatieForm()
		{
			InitializeComponent();

			_changeImageGroupBox.Text = Localization.Strings.MiscStrings.ChangeImage;
			_smallPresetImageCombo.Text = Localization.Strings.MiscStrings.SelectImage;
			_largePresetImageCombo.Text = Localization.Strings.MiscStrings.Preview;

			_largeImageGroupBox.Text = Localization.Strings.MiscStrings.LargeImage;
			_largeImageImportButton.Text = Localization.Strings.MiscStrings.Import;
			_smallImageGroupBox.Text = Localization.Strings.MiscStrings.SmallImage;
			_smallImageImportButton.Text = Localization.Strings.MiscStrings.Import;
		}

		public ButtonImageFloatieForm(RibbonItem Item) : this()
		{
			_item = Item;
		}

		#region IServiceProvider Members
		/// <summary>
		/// A request for IWindowsFormsEditorService returns this form, so dialogs the image editor
		/// opens go through ShowDialog below. Other services are forwarded to the item's site, or
		/// null when the item is not sited.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;
			if (_item.Site != null)
				return _item.Site.GetService(serviceType);
			return null;
		}
		#endregion

		#region ITypeDescriptorContext Members
		object ITypeDescriptorContext.Instance
		{
			get { return _item; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _lastProp; }
		}

		IContainer ITypeDescriptorContext.Container
		{
			get { return this.Container; }
		}
		#endregion

		#region IWindowsFormsEditorService Members
		/// <summary>
		/// Reports the pending change of _lastProp on _item and always returns true, so the editor
		/// is allowed to proceed.
		/// </summary>
		public bool OnComponentChanging()
		{
			ComponentPropertyAccessor.GetInstance().OnComponentChanging(_item, _lastProp);
			return true;
		}

		public void OnComponentChanged()
		{
			// No old or new value is passed; only the item and property are reported.
			ComponentPropertyAccessor.GetInstance().OnComponentChanged(_item, _lastProp, null, null);
		}

		/// <summary>
		/// Drop-down editing does nothing here: the control is never shown, and CloseDropDown is a
		/// no-op.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control) { }

		void IWindowsFormsEditorService.CloseDropDown() { }

		/// <summary>
		/// Centres the dialog on the current process's main window. For example, a window with left
		/// 100 and width 800 and a dialog of width 400 gives x = (800 − 400) / 2 + 100 = 300. If
		/// GetWindowRect fails, the dialog keeps its own start position.
		/// </summary>
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			IntPtr hwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
			RibbonWindowHelper.WindowRectangle rc = new RibbonWindowHelper.WindowRectangle();
			if (NativeMethods.GetWindowRect(hwnd, ref rc))
			{
				dialog.StartPosition = FormStartPosition.Manual;
				dialog.Location = new Point(
					(rc.GetWidth() - dialog.Width) / 2 + rc.left,
					(rc.GetHeight() - dialog.Height) / 2 + rc.top);
			}
			return dialog.ShowDialog();
		}
		#endregion

		#region Startup
		/// <summary>
		/// Fills the large list (true) and the small list (false) from tables built around the
		/// item's current images. BeginUpdate/EndUpdate avoid a redraw per added entry.
		/// </summary>
		protected override void PopulateImageLists()
		{
			_loading = true;

			List<PresetImageItem> items = PresetImageProvider.PresetImageTable(true, _item.LargeImage);
			_largePresetImageCombo2.BeginUpdate();
			ComboBox.ObjectCollection it = _largePresetImageCombo2.Items;
			it.Clear();
			for (int i = 0; i < items.Count; i++) it.Add(items[i]);
			_largePresetImageCombo2.EndUpdate();

			items = PresetImageProvider.PresetImageTable(false, _item.SmallImage);
			_smallPresetImageCombo2.BeginUpdate();
			it = _smallPresetImageCombo2.Items;
			it.Clear();
			for (int i = 0; i < items.Count; i++) it.Add(items[i]);
			_smallPresetImageCombo2.EndUpdate();

			// Each table must return at least one entry, because setting index 0 on an empty combo
			// throws. With _loading set, this selection does not change the item.
			_largePresetImageCombo2.SelectedIndex = 0;
			_smallPresetImageCombo2.SelectedIndex = 0;

			_largeImage.Image = _item.LargeImage;
			_smallImage.Image = _item.SmallImage;

			_loading = false;
		}

		/// <summary>
		/// Both combos are OwnerDrawFixed, so all item painting goes to the shared preset renderer.
		/// </summary>
		void _LargeImageCombo2_DrawItem(object sender, DrawItemEventArgs e)
		{
			PresetImageProvider.PresetImageCombo_DrawItem(_largePresetImageCombo2, e);
		}

		void _SmallImageCombo2_DrawItem(object sender, DrawItemEventArgs e)
		{
			PresetImageProvider.PresetImageCombo_DrawItem(_smallPresetImageCombo2, e);
		}

		private void _LargeImageCombo2_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			PresetImageItem item = (PresetImageItem)_largePresetImageCombo2.SelectedItem;
			// A NoImage preset maps to null, so choosing it clears the item's LargeImage.
			Image img = (item.GetImageType() != PresetImageType.NoImage) ? item.GetImage() : null;

			// Document this change -- if the value is not changed, don't update
			PropertyDescriptor prop = ComponentPropertyAccessor.GetComponentProperty(_item, "LargeImage");
			if (!SetComponentValue(_item, prop, img)) return;

			// The preview changes only after the property has accepted the new value.
			_largeImage.Image = img;
		}

		/// <summary>
		/// Same flow as the large handler, applied to SmallImage and its preview.
		/// </summary>
		private void _SmallImageCombo2_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			PresetImageItem item = (PresetImageItem)_smallPresetImageCombo2.SelectedItem;
			Image img = (item.GetImageType() != PresetImageType.NoImage) ? item.GetImage() : null;

			// Document this change -- if the value is not changed, don't update
			PropertyDescriptor prop = ComponentPropertyAccessor.GetComponentProperty(_item, "SmallImage");
			if (!SetComponentValue(_item, prop, img)) return;

			_smallImage.Image = img;
		}

		/// <summary>
		/// _lastProp is set first, because the editor receives this form as its context and reads
		/// the descriptor from it. The designer transaction is reset with null before editing
		/// starts. The value is written back only when the editor returns a different reference. A
		/// result that is not an Image becomes null through the as cast.
		/// </summary>
		private void _LargeImageImportButton_Click(object sender, EventArgs e)
		{
			_lastProp = TypeDescriptor.GetProperties(_item)["LargeImage"];

			UITypeEditor editor = TypeDescriptor.GetEditor(
				typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
			if (editor != null)
			{
				ComponentPropertyAccessor.SetDesignerTransaction((string)null);

				Image oldValue = _item.LargeImage;
				Image newValue = editor.EditValue(this, this, oldValue) as Image;
				if (newValue != oldValue) SetComponentValue(_item, _lastProp, newValue);
			}
		}

		/// <summary>
		/// Mirrors the large import for SmallImage.
		/// </summary>
		private void _SmallImageImportButton_Click(object sender, EventArgs e)
		{
			_lastProp = TypeDescriptor.GetProperties(_item)["SmallImage"];

			UITypeEditor editor = TypeDescriptor.GetEditor(
				typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
			if (editor != null)
			{
				ComponentPropertyAccessor.SetDesignerTransaction((string)null);

				Image oldValue = _item.SmallImage;
				Image newValue = editor.EditValue(this, this, oldValue) as Image;
				if (newValue != oldValue) SetComponentValue(_item, _lastProp, newValue);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The guard is needed because InitializeComponent never creates _components, so it can
			// be null.
			if (disposing && _components != null) _components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code - ignore
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._smallPresetImageCombo2 = new System.Windows.Forms.ComboBox();
			this._largePresetImageCombo2 = new System.Windows.Forms.ComboBox();
			this._smallPresetImageCombo = new System.Windows.Forms.Label();
			this._largePresetImageCombo = new System.Windows.Forms.Label();
			this._largeImageGroupBox = new System.Windows.Forms.GroupBox();
			this._largeImageImportButton = new System.Windows.Forms.Button();
			this._largeImage = new System.Windows.Forms.PictureBox();
			this._smallImageGroupBox = new System.Windows.Forms.GroupBox();
			this._smallImageImportButton = new System.Windows.Forms.Button();
			this._smallImage = new System.Windows.Forms.PictureBox();
			this._clientSizeGroupBox.SuspendLayout();
			this._containerPanel.SuspendLayout();
			this._largeImageGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._largeImage)).BeginInit();
			this._smallImageGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._smallImage)).BeginInit();
			this.SuspendLayout();
			// 
			// _clientSizeGroupBox
			// 
			this._clientSizeGroupBox.Size = new System.Drawing.Size(400, 19);

			// 
			// _containerPanel
			// 
			this._containerPanel.Controls.Add(this._smallImageGroupBox);
			this._containerPanel.Controls.Add(this._largeImageGroupBox);
			this._containerPanel.Size = new System.Drawing.Size(400, 183);
			this._containerPanel.Controls.SetChildIndex(this._largeImageGroupBox, 0);
			this._containerPanel.Controls.SetChildIndex(this._smallImageGroupBox, 0);
			this._containerPanel.Controls.SetChildIndex(this._sizeBordersPanel, 0);
			this._sizeBordersPanel.Visible = false;
			// 
			// _changeImageGroupBox
			// 
			this._changeImageGroupBox.Size = new System.Drawing.Size(382, 15);
			this._changeImageGroupBox.TabIndex = 0;
			// 
			// _smallPresetImageCombo2
			// 
			this._smallPresetImageCombo2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._smallPresetImageCombo2.DropDownHeight = 266;
			this._smallPresetImageCombo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._smallPresetImageCombo2.IntegralHeight = false;
			this._smallPresetImageCombo2.ItemHeight = 22;
			this._smallPresetImageCombo2.Location = new System.Drawing.Point(112, 26);
			this._smallPresetImageCombo2.Name = "smallPresetImageCombo";
			this._smallPresetImageCombo2.Size = new System.Drawing.Size(172, 28);
			this._smallPresetImageCombo2.TabIndex = 3;
			this._smallPresetImageCombo2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this._SmallImageCombo2_DrawItem);
			this._smallPresetImageCombo2.SelectedIndexChanged += new System.EventHandler(this._SmallImageCombo2_SelectedIndexChanged);
			// 
			// _largePresetImageCombo2
			// 
			this._largePresetImageCombo2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._largePresetImageCombo2.DropDownHeight = 266;
			this._largePresetImageCombo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._largePresetImageCombo2.IntegralHeight = false;
			this._largePresetImageCombo2.ItemHeight = 22;
			this._largePresetImageCombo2.Location = new System.Drawing.Point(112, 37);
			this._largePresetImageCombo2.Name = "largePresetImageCombo";
			this._largePresetImageCombo2.Size = new System.Drawing.Size(172, 28);
			this._largePresetImageCombo2.TabIndex = 5;
			this._largePresetImageCombo2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this._LargeImageCombo2_DrawItem);
			this._largePresetImageCombo2.SelectedIndexChanged += new System.EventHandler(this._LargeImageCombo2_SelectedIndexChanged);
			// 
			// _smallPresetImageCombo
			// 
			this._smallPresetImageCombo.AutoSize = true;
			this._smallPresetImageCombo.Location = new System.Drawing.Point(109, 17);
			this._smallPresetImageCombo.Name = "label3";
			this._smallPresetImageCombo.Size = new System.Drawing.Size(0, 13);
			this._smallPresetImageCombo.TabIndex = 2;
			// 
			// _largePresetImageCombo
			// 
			this._largePresetImageCombo.AutoSize = true;
			this._largePresetImageCombo.Location = new System.Drawing.Point(30, 17);
			this._largePresetImageCombo.Name = "label1";
			this._largePresetImageCombo.Size = new System.Drawing.Size(0, 13);
			this._largePresetImageCombo.TabIndex = 0;
			// 
			// _largeImageGroupBox
			// 
			this._largeImageGroupBox.Controls.Add(this._largeImageImportButton);
			this._largeImageGroupBox.Controls.Add(this._largeImage);
			this._largeImageGroupBox.Controls.Add(this._largePresetImageCombo2);
			this._largeImageGroupBox.Controls.Add(this._largePresetImageCombo);
			this._largeImageGroupBox.Controls.Add(this._smallPresetImageCombo);
			this._largeImageGroupBox.Location = new System.Drawing.Point(10, 6);
			this._largeImageGroupBox.Name = "groupBox1";
			this._largeImageGroupBox.Size = new System.Drawing.Size(379, 87);
			this._largeImageGroupBox.TabIndex = 9;
			this._largeImageGroupBox.TabStop = false;
			// 
			// _largeImageImportButton
			// 
			this._largeImageImportButton.AutoSize = true;
			this._largeImageImportButton.Location = new System.Drawing.Point(299, 37);
			this._largeImageImportButton.Name = "btnLarge";
			this._largeImageImportButton.Size = new System.Drawing.Size(61, 23);
			this._largeImageImportButton.TabIndex = 11;
			this._largeImageImportButton.UseVisualStyleBackColor = true;
			this._largeImageImportButton.Click += new System.EventHandler(this._LargeImageImportButton_Click);
			// 
			// _largeImage
			// 
			this._largeImage.BackColor = System.Drawing.Color.White;
			this._largeImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._largeImage.Location = new System.Drawing.Point(36, 37);
			this._largeImage.Name = "pictureBox1";
			this._largeImage.Size = new System.Drawing.Size(34, 34);
			this._largeImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._largeImage.TabIndex = 9;
			this._largeImage.TabStop = false;
			// 
			// _smallImageGroupBox
			// 
			this._smallImageGroupBox.Controls.Add(this._smallImageImportButton);
			this._smallImageGroupBox.Controls.Add(this._smallImage);
			this._smallImageGroupBox.Controls.Add(this._smallPresetImageCombo2);
			this._smallImageGroupBox.Location = new System.Drawing.Point(10, 99);
			this._smallImageGroupBox.Name = "groupBox2";
			this._smallImageGroupBox.Size = new System.Drawing.Size(379, 74);
			this._smallImageGroupBox.TabIndex = 10;
			this._smallImageGroupBox.TabStop = false;
			// 
			// _smallImageImportButton
			// 
			this._smallImageImportButton.AutoSize = true;
			this._smallImageImportButton.Location = new System.Drawing.Point(299, 26);
			this._smallImageImportButton.Name = "btnSmall";
			this._smallImageImportButton.Size = new System.Drawing.Size(61, 23);
			this._smallImageImportButton.TabIndex = 5;
			this._smallImageImportButton.UseVisualStyleBackColor = true;
			this._smallImageImportButton.Click += new System.EventHandler(this._SmallImageImportButton_Click);
			// 
			// _smallImage
			// 
			this._smallImage.BackColor = System.Drawing.Color.White;
			this._smallImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._smallImage.Location = new System.Drawing.Point(42, 33);
			this._smallImage.Name = "pictureBox2";
			this._smallImage.Size = new System.Drawing.Size(18, 18);
			this._smallImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._smallImage.TabIndex = 4;
			this._smallImage.TabStop = false;
			// 
			// ButtonImageFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(400, 202);
			this.Name = "ButtonImageFloatieForm";
			this.Text = "HostPaddingFloatieForm";
			this._clientSizeGroupBox.ResumeLayout(false);
			this._containerPanel.ResumeLayout(false);
			this._containerPanel.PerformLayout();
			this._largeImageGroupBox.ResumeLayout(false);
			this._largeImageGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._largeImage)).EndInit();
			this._smallImageGroupBox.ResumeLayout(false);
			this._smallImageGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._smallImage)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
