/*
 * Lets a designer pick an image source for a property, either from the report's data-source field
 * names or from a file on disk. GetEditStyle fills a shared drop-down list whose first entry opens
 * a file dialog and whose other entries are field names. When there are no fields, it picks a
 * modal file dialog instead. EditValue calls GetEditStyle again, so the list is rebuilt on each
 * edit, and then shows it through the editor service. The click and key handlers close the list
 * and leave the selected index for EditValue to read.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.TalleRen.Design;
using C1.FenleVel.Design;

namespace C1.TalleRen.Design
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class PictureHolderEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// This field is static so the click and key handlers can close the drop-down that
		/// EditValue opened. It is assigned just before each drop-down is shown.
		/// </summary>
		private static IWindowsFormsEditorService _edSvc;
		private static ListBox _listBox;

		public PictureHolderEditor()
		{
			// Every instance shares one list box, built by the first constructor, so its handlers
			// are wired only once.
			if (_listBox == null)
			{
				_listBox = new ListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.Click += new EventHandler(_listBox_Click);
				_listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
			}
		}
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			TalleRen rpt = Util.GetReport(ctx);
			if (rpt == null)
				return System.Drawing.Design.UITypeEditorEditStyle.None;
			var fields = rpt._dataSource.GetDBFieldList(false);

			_listBox.Items.Clear();
			_listBox.Items.Add("(Open...)");
			if (fields != null && fields.Length > 0)
			{
				foreach (var item in fields)
					_listBox.Items.Add(item);
			}

			// With no fields the list would hold only the Open entry, so the file dialog is shown
			// directly instead of a one-item list.
			if (fields == null || fields.Length == 0)
				return System.Drawing.Design.UITypeEditorEditStyle.Modal;
			return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (ctx == null || ctx.Instance == null || provider == null)
				return value;

			switch (GetEditStyle(ctx))
			{
				case System.Drawing.Design.UITypeEditorEditStyle.Modal:
					string path = GetPictureFileName();
					if (path == null)
						return value;
					return path;

				case System.Drawing.Design.UITypeEditorEditStyle.DropDown:
					_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (_edSvc == null)
						return value;

					//pop down list and store selection into value (keep the index updated)
					_edSvc.DropDownControl(_listBox);
					// Index 0 is the Open entry. Index -1 means nothing was chosen or Escape was
					// pressed, which keeps the old value.
					if (_listBox.SelectedIndex == 0)
					{
						path = GetPictureFileName();
						if (path == null)
							return value;
						return path;
					}
					else if (_listBox.SelectedIndex > 0)
					{
						return _listBox.Text;
					}
					return value;

				default:
					return value;
			}
		}

		private string GetPictureFileName()
		{
			using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
			{
				dlg.DereferenceLinks = true;
				dlg.Title = C1.FenleVel.Design.DesignStrings.TalleRen.PictureHolderEditor.Title;
				dlg.Filter = C1.FenleVel.Design.DesignStrings.TalleRen.PictureHolderEditor.OpenImageFilter;
				// Returns null when the dialog is cancelled, and callers then keep the current
				// value.
				return (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dlg.FileName : null);
			}
		}

		private void _listBox_Click(object sender, EventArgs e)
		{
			// pop down list when clicked
			if (_edSvc != null)
				_edSvc.CloseDropDown();
		}
		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
				case (char)13: // pop down list when enter is pressed
					if (_edSvc != null)
						_edSvc.CloseDropDown();
					break;

				case (char)27: // cancel selection when escape is pressed
					_listBox.SelectedIndex = -1;
					if (_edSvc != null)
						_edSvc.CloseDropDown();
					break;
			}
		}

	}
}
