using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
	internal partial class ErrorListView : System.Windows.Forms.ListView
	{
		private IContainer container;

		protected override void Dispose(bool disposing)
		{
			if (disposing && container != null)
			{
				container.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.container = new Container();
			this._contextMenuStrip = new ContextMenuStrip(this.container);
			this._miGotoError = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this._miCopy = new ToolStripMenuItem();
			this._contextMenuStrip.SuspendLayout();
			base.SuspendLayout();
			this._contextMenuStrip.Items.AddRange(new ToolStripItem[]
			{
				this._miGotoError, 
				this.toolStripSeparator1, 
				this._miCopy
			});
			this._contextMenuStrip.Name = "_contextMenuStrip";
			this._contextMenuStrip.Size = new Size(164, 54);
			this._miGotoError.Name = "_miGotoError";
			this._miGotoError.Size = new Size(209, 22);
			this._miGotoError.Text = "&Go to error";
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(160, 6);
			this._miCopy.Image = Resources.Resources.copy;
			this._miCopy.Name = "_miCopy";
			this._miCopy.ShortcutKeys = (Keys.Control | Keys.C);
			this._miCopy.Size = new Size(163, 22);
			this._miCopy.Text = "&Copy";
			this.BorderStyle = BorderStyle.None;
			base.ContextMenuStrip = this._contextMenuStrip;
			this.FullRowSelect = true;
			this.GridLines = true;
			base.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.ShowItemToolTips = true;
			base.View = View.Details;
			this._contextMenuStrip.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private ContextMenuStrip _contextMenuStrip;

		private ToolStripMenuItem _miGotoError;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripMenuItem _miCopy;
	}
}
