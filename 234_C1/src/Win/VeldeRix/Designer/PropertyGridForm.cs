/*
 * Shows a topmost dialog holding a docked PropertyGrid without its toolbar. Callers set
 * SelectedObject and call RunDialog, and CanClose refuses to close while the base's HasFocus
 * returns true.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.VeldeRix.Designer
{
	class PropertyGridForm : DialogFormBase
	{
		PropertyGrid pg;

		// public and protected members
		public object SelectedObject
		{
			get { return pg.SelectedObject; }
			set { pg.SelectedObject = value; }
		}

		public PropertyGridForm() : base(null)
		{
			this.pg = new PropertyGrid();
			this.pg.Dock = DockStyle.Fill;
			this.pg.ToolbarVisible = false;
			this.Controls.Add(this.pg);

			TopMost = true;
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		public DialogResult RunDialog()
		{
			InteractiveEditEnd();
			return DialogResult;
		}

		protected override bool CanClose()
		{
			return !HasFocus();
		}
	}
}
