/*
 * Provides a small floating design-time editor for the image of a ribbon item, group or tab. The
 * user can pick a preset from an owner-drawn combo box or import an image through the registered
 * Image type editor. LoadValues fills the combo from PresetImages and previews the current image,
 * with the editing flag set so the selection handler stays quiet. Choosing a preset writes the
 * image and refreshes the preview. For an import, the form passes itself as both context and
 * service provider: the image editor gets this form as its IWindowsFormsEditorService, and any
 * other service comes from the component's site.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Drawing.Design;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
	internal class ImageFloatieEditor : FloatieFormBase, ITypeDescriptorContext, IWindowsFormsEditorService
	{

		private System.ComponentModel.IContainer components;

		private Component _component;

		// Mark editing status for changing PresetImageCombo
		private bool _editing;
		/// <summary>
		/// Descriptor of the image property being imported. button1_Click sets it before the editor
		/// runs, and the context and change notifications report it. It stays null until the first
		/// import.
		/// </summary>
		private PropertyDescriptor _descriptor;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox presetImageCombo;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;

		public ImageFloatieEditor()
		{
			InitializeComponent();

			miscLabel.Text = Strings.MiscStrings.ChangeImage;
			this.groupBox1.Text = Strings.MiscStrings.Image;
			this.label1.Text = Strings.MiscStrings.Preview;
			this.label2.Text = Strings.MiscStrings.SelectImage;
			this.button1.Text = Strings.MiscStrings.Import;
		}

		public ImageFloatieEditor(Component comp)
			: this()
		{
			this._component = comp;
		}

		#region Designer Service Methods

		/// <summary>
		/// Returns this form for IWindowsFormsEditorService and asks the component's site for
		/// anything else; returns null when the component has no site.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			else if (this._component.Site != null)
			{
				return this._component.Site.GetService(serviceType);
			}
			return null;
		}

		object ITypeDescriptorContext.Instance
		{
			get
			{
				return this._component;
			}
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get
			{
				return this._descriptor;
			}
		}

		IContainer ITypeDescriptorContext.Container
		{
			get
			{
				return this.Container;
			}
		}

		/// <summary>
		/// Raises the designer host's changing notification for the component and the current
		/// descriptor, then returns true so the edit may proceed.
		/// </summary>
		public bool OnComponentChanging()
		{
			ComponentPropertyAccessor.GetDesignerHost().OnComponentChanging(this._component, this._descriptor);
			return true;
		}

		public void OnComponentChanged()
		{
			// Old and new values are passed as null, so listeners learn only which property
			// changed.
			ComponentPropertyAccessor.GetDesignerHost().OnComponentChanged(this._component, this._descriptor, null, null);
		}

		/// <summary>
		/// Empty, so an editor that asks this service for a drop-down gets none shown.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// Centers the dialog over the process main window when its rectangle can be read. For
			// example, a 1000x800 frame at left 100, top 50 and a 400x300 dialog give a location
			// of (400, 300). Otherwise the dialog keeps its own start position.
			IntPtr ideHandle = Process.GetCurrentProcess().MainWindowHandle;
			RibbonWindowHelper.WindowRectangle ideFrameBounds = new RibbonWindowHelper.WindowRectangle();
			if (NativeMethods.GetWindowRect(ideHandle, ref ideFrameBounds))
			{
				dialog.StartPosition = FormStartPosition.Manual;
				dialog.Location = new Point((ideFrameBounds.Width - dialog.Width) / 2 + ideFrameBounds.Left, (ideFrameBounds.Height - dialog.Height) / 2 + ideFrameBounds.Top);
			}
			return dialog.ShowDialog();
		}

		#endregion

		#region Change Image

		/// <summary>
		/// Uses SmallImage for a RibbonItem and Image for a RibbonGroup or RibbonTab. The getter
		/// returns null for any other component, and the setter does nothing for one. Writes go
		/// through property descriptors rather than direct assignment.
		/// </summary>
		private Image Image
		{
			get
			{
				if (this._component is RibbonItem)
				{
					return ((RibbonItem)this._component).SmallImage;
				}
				else if (this._component is RibbonGroup)
				{
					return ((RibbonGroup)this._component).Image;
				}
				else if (this._component is RibbonTab)
				{
					return ((RibbonTab)this._component).Image;
				}
				return null;
			}
			set
			{
				if (this._component is RibbonItem)
				{
					PropertyDescriptor prop = ComponentPropertyAccessor.GetProperty(this._component, "SmallImage");
					prop.SetValue(this._component, value);
				}
				else if (this._component is RibbonGroup)
				{
					PropertyDescriptor prop = ComponentPropertyAccessor.GetProperty(this._component, "Image");
					prop.SetValue(this._component, value);
				}
				else if (this._component is RibbonTab)
				{
					PropertyDescriptor prop = ComponentPropertyAccessor.GetProperty(this._component, "Image");
					prop.SetValue(this._component, value);
				}
			}
		}

		protected override void LoadValues()
		{
			this._editing = true;

			Image image = this.Image;

			List<PresetImageItem> list = PresetImages.Collect(false, image);

			presetImageCombo.BeginUpdate();
			ComboBox.ObjectCollection items = presetImageCombo.Items;
			items.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				items.Add(list[i]);
			}
			presetImageCombo.EndUpdate();

			// Setting the index raises SelectedIndexChanged; the _editing flag keeps the first
			// preset from being written back to the component.
			presetImageCombo.SelectedIndex = 0;

			pictureBox2.Image = image;

			this._editing = false;
		}

		private void presetImageCombo_DrawItem(object sender, DrawItemEventArgs e)
		{
			PresetImages.DrawItem(presetImageCombo, e);
		}

		private void presetImageCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (!this._editing)
				{
					PresetImageItem item = (PresetImageItem)presetImageCombo.SelectedItem;
					// Preset index 0 clears the image to null; any other entry supplies its own
					// image, which goes to both the component and the preview.
					Image image = item.PresetIndex != 0 ? item.GetImage() : null;
					this.Image = image;
					pictureBox2.Image = image;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including one from the property write, is shown in a message box
				// with the exception text appended instead of leaving the event.
				MessageBox.Show(Strings.MiscStrings.CannotChangeImage + ex.Message);
			}
		}

		/// <summary>
		/// Chooses the descriptor for the component's image property, reads the current image, and
		/// runs the Image UITypeEditor with this form as context and provider.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			if (this._component is RibbonItem)
			{
				this._descriptor = TypeDescriptor.GetProperties(this._component)["SmallImage"];
			}
			else if (this._component is RibbonGroup)
			{
				this._descriptor = TypeDescriptor.GetProperties(this._component)["Image"];
			}
			else if (this._component is RibbonTab)
			{
				this._descriptor = TypeDescriptor.GetProperties(this._component)["Image"];
			}
			else
			{
				// Other component types have no image property here, so the click does nothing.
				return;
			}

			Image image = null;
			if (this._component is RibbonItem)
			{
				image = ((RibbonItem)this._component).SmallImage;
			}
			else if (this._component is RibbonGroup)
			{
				image = ((RibbonGroup)this._component).Image;
			}
			else if (this._component is RibbonTab)
			{
				image = ((RibbonTab)this._component).Image;
			}

			UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
			if (editor != null)
			{
				ComponentPropertyAccessor.SetChangingProp(null);
				Image newImage = editor.EditValue(this, this, image) as Image;
				// Reference comparison: if the editor returns the same instance, the property is
				// not written again.
				if (newImage != image)
				{
					this._descriptor.SetValue(this._component, newImage);
				}
			}
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the image group inside the base form's misc group box, hides the base close
		/// button, and wires the combo's drawing and selection and the import button.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.presetImageCombo = new System.Windows.Forms.ComboBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.miscPanel.SuspendLayout();
			this.miscGroupBox.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// miscPanel
			// 
			this.miscPanel.Size = new System.Drawing.Size(410, 19);
			// 
			// miscGroupBox
			// 
			this.miscGroupBox.Controls.Add(this.groupBox1);
			this.miscGroupBox.Size = new System.Drawing.Size(410, 132);
			this.miscGroupBox.Controls.SetChildIndex(this.groupBox1, 0);
			this.miscGroupBox.Controls.SetChildIndex(this.miscCloseButton, 0);
			// 
			// miscCloseButton
			// 
			this.miscCloseButton.Visible = false;
			// 
			// miscLabel
			// 
			this.miscLabel.Size = new System.Drawing.Size(392, 15);
			this.miscLabel.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.pictureBox2);
			this.groupBox1.Controls.Add(this.presetImageCombo);
			this.groupBox1.Location = new System.Drawing.Point(13, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(379, 111);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// presetImageCombo
			// 
			this.presetImageCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.presetImageCombo.DropDownHeight = 266;
			this.presetImageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetImageCombo.ItemHeight = 22;
			this.presetImageCombo.Location = new System.Drawing.Point(112, 40);
			this.presetImageCombo.Name = "presetImageCombo";
			this.presetImageCombo.Size = new System.Drawing.Size(172, 28);
			this.presetImageCombo.TabIndex = 4;
			this.presetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.presetImageCombo_DrawItem);
			this.presetImageCombo.SelectedIndexChanged += new System.EventHandler(this.presetImageCombo_SelectedIndexChanged);
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.White;
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Location = new System.Drawing.Point(42, 45);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(18, 18);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox2.TabIndex = 5;
			this.pictureBox2.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(30, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 13);
			this.label1.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(109, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(73, 13);
			this.label2.TabIndex = 7;
			// 
			// button1
			// 
			this.button1.AutoSize = true;
			this.button1.Location = new System.Drawing.Point(299, 40);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(61, 23);
			this.button1.TabIndex = 8;
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// ImageFloatieEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(410, 151);
			this.Name = "ImageFloatieForm";
			this.Text = "HostPaddingFloatieForm";
			this.miscPanel.ResumeLayout(false);
			this.miscGroupBox.ResumeLayout(false);
			this.miscGroupBox.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
