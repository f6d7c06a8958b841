// Written from its callers (the floatie editors of this folder: TextFloatieEditor, MiscFloatieEditor,
// ToggleButtonFloatieForm, TrackBarFloatieForm, ComboEditMiscFloatieForm), which stood in no part: the small
// borderless form that edits a few properties of one ribbon component. It holds a caption strip (miscPanel with
// miscLabel) above a content area (miscGroupBox, holding a close button the editors may hide), binds the
// editor's properties and loads their values when it shows, and closes when its close button is pressed.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class FloatieFormBase : Form
	{
		protected Panel miscPanel;
		protected Label miscLabel;
		protected Panel miscGroupBox;
		protected Button miscCloseButton;

		public FloatieFormBase()
		{
			miscPanel = new Panel();
			miscLabel = new Label();
			miscGroupBox = new Panel();
			miscCloseButton = new Button();
			miscPanel.SuspendLayout();
			miscGroupBox.SuspendLayout();
			SuspendLayout();

			miscLabel.Location = new Point(9, 2);
			miscLabel.Size = new Size(200, 15);
			miscPanel.Controls.Add(miscLabel);
			miscPanel.Dock = DockStyle.Top;
			miscPanel.Size = new Size(220, 19);

			miscCloseButton.FlatStyle = FlatStyle.Flat;
			miscCloseButton.Size = new Size(15, 15);
			miscCloseButton.Text = "x";
			miscCloseButton.Click += new EventHandler(HandleCloseClick);
			miscGroupBox.Controls.Add(miscCloseButton);
			miscGroupBox.Dock = DockStyle.Fill;

			Controls.Add(miscGroupBox);
			Controls.Add(miscPanel);
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
			miscPanel.ResumeLayout(false);
			miscGroupBox.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>Looks up the property descriptors the editor writes through; called before the values load.</summary>
		internal virtual void BindProperties(RibbonPropertyAccessor props)
		{
		}

		/// <summary>Fills the editor's controls from the component's current values.</summary>
		protected virtual void LoadValues()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			BindProperties(new RibbonPropertyAccessor());
			LoadValues();
			base.OnLoad(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				Close();
			base.OnKeyDown(e);
		}

		private void HandleCloseClick(object sender, EventArgs e)
		{
			Close();
		}
	}

	/// <summary>
	/// Finds the properties of the components that the floatie editors change, so that each change goes through the
	/// property descriptor (and so through the designer's change service, which records it for undo), and the
	/// services of the designer that sites the component last looked up.
	/// </summary>
	internal static class ComponentPropertyAccessor
	{
		private static ISite _site;

		/// <summary>Gets the named property of the component (null when it has none).</summary>
		internal static PropertyDescriptor GetProperty(object component, string name)
		{
			IComponent c = component as IComponent;
			if (c != null && c.Site != null)
				_site = c.Site;
			return TypeDescriptor.GetProperties(component)[name];
		}

		/// <summary>Gets the designer's user interface service, which shows the errors of a rejected change.</summary>
		internal static System.Windows.Forms.Design.IUIService GetService()
		{
			return _site == null ? null : (System.Windows.Forms.Design.IUIService)_site.GetService(typeof(System.Windows.Forms.Design.IUIService));
		}
	}

	/// <summary>The property lookup handed to a floatie editor while it binds its properties.</summary>
	internal class RibbonPropertyAccessor
	{
		/// <summary>Gets the named property of the component (null when it has none).</summary>
		internal PropertyDescriptor Find(object component, string name)
		{
			return ComponentPropertyAccessor.GetProperty(component, name);
		}
	}
}
