using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System.Data;
using Microsoft.Win32;
using C1.Util.Localization;
using C1.Win.TalleRen;

namespace C1.Win.TalleRen.Design
{
	/// <summary>Editor for picture files, provides a list of connected an drop down
	/// list, and resorts to OpenFileDialog if required.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PictureHolderEditor : UITypeEditor
	{
		private static IWindowsFormsEditorService _editor;
		/// <summary>
		/// Shared by every editor instance; handlers are attached once, so _editor must be
		/// refreshed per edit before the list is shown.
		/// </summary>
		static ListBox _listBox;

		/// <summary>Initializes an instance of the <see cref="PictureHolderEditor"/> class.</summary>
		public PictureHolderEditor()
		{
			if (_listBox == null)
			{
				_listBox = new ListBox();
				_listBox.BorderStyle = BorderStyle.None;
				_listBox.Click += new EventHandler(_listBox_Click);
				_listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
			}
		}

		/// <summary>Returns the editor style.</summary>
		/// <param name="ctx">Provides contextual information.</param>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			TalleRen report = C1.Win.TalleRen.Design.Utils.FindReport(ctx);
			if (report == null)
				return UITypeEditorEditStyle.None;

			// retrieve db fields (from report above us)
			string[] flds = report.DataSource.GetDBFieldList(false);
			// The list is rebuilt on every call because EditValue calls GetEditStyle again, so
			// index 0 is always "(Open...)" and fields start at index 1.
			_listBox.Items.Clear();
			_listBox.Items.Add("(Open...)");
			if (flds != null && flds.Length > 0)
				foreach (string f in flds)
					_listBox.Items.Add(f);

			// no db fields: go straight to the file dialog
			if (flds == null || flds.Length <= 0)
				return UITypeEditorEditStyle.Modal;

			// show dropdown when db fields are there
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>Edits the value and returns it back.</summary>
		/// <param name="ctx">Provides contextual information.</param>
		/// <param name="provider">Gets a service from the service provider.</param>
		/// <param name="value">Value to edit.</param>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (ctx == null || ctx.Instance == null || provider == null)
				return value;
			UITypeEditorEditStyle editStyle = GetEditStyle(ctx);
			switch (editStyle)
			{
				case UITypeEditorEditStyle.Modal:
					// modal style editor - show file dialog
					string picFile = GetPictureFileName();
					if (picFile == null)
						return value;
					return picFile;

				case UITypeEditorEditStyle.DropDown:
					// get drop down service
					_editor = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (_editor == null)
						return value;

					// show drop down
					_editor.DropDownControl(_listBox);

					// update value
					if (_listBox.SelectedIndex == 0) // '(Open...)' item selected
					{
						picFile = GetPictureFileName();
						if (picFile == null)
							return value;
						return picFile;
					}
					else if (_listBox.SelectedIndex > 0) // db field is selected
						return _listBox.Text;

					// return old value if we don't know it
					return value;

				default:
					return value;
			}
		}

		private string GetPictureFileName()
		{
			using (OpenFileDialog ofd = new OpenFileDialog())
			{   // guard against many aliases to same file
				ofd.DereferenceLinks = true;
				ofd.Title = C1Localizer.GetString("Select Unbound Image");
				ofd.Filter = C1Localizer.GetString("All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*");
				return (ofd.ShowDialog() == DialogResult.OK) ? ofd.FileName : null;
			}
		}

		private void _listBox_Click(object sender, EventArgs e)
		{
			if (_editor != null)
				_editor.CloseDropDown();
		}
		
		private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			switch (e.KeyChar)
			{
			case (char)((int)Keys.Escape):
				// Clearing the selection makes EditValue return the old value, since index -1
				// matches neither branch.
				_listBox.SelectedIndex = -1;
				if (_editor != null)
					_editor.CloseDropDown();
				break;
			case (char)((int)Keys.Enter):
				if (_editor != null)
					_editor.CloseDropDown();
				break;
			}
		}
	}

	class ReportEditor : UITypeEditor
	{
		[System.Runtime.InteropServices.DllImport("User32",EntryPoint="MsgWaitForMultipleObjects")]
		private static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask) ;

		private const string RegName = "Software\\VelteNor\\ElteRo.2";
		/// <summary>Returns the editor style: EditValue.</summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			// While an external designer is open the property shows no edit button, which blocks a
			// second launch.
			if (ctx == null || ctx.Instance == null || ctx.PropertyDescriptor == null || isRunning)
				return base.GetEditStyle (ctx);

			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>Edits the value: Launch Report Designer for user input.</summary>
		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if ( ctx == null || ctx.Instance == null ) 
				return value;

			TalleRen report = ctx.Instance as TalleRen;
			if ( report == null || report.Site == null ) 
				return value;

			// Announces the change before the external edit so the designer can record undo state;
			// OnComponentChanged follows only on an OK result.
			ctx.OnComponentChanging();

			if (ShowReportEditor(report) == DialogResult.OK)
				ctx.OnComponentChanged();

			return value;
		}

		static bool isRunning;

		internal static DialogResult ShowReportEditor(TalleRen report)
		{
			DialogResult ret = DialogResult.Cancel;
			// Reentrancy guard: DoEvents in the wait loop lets the designer raise another edit
			// request while the first is still running.
			if (isRunning)
				return ret;
			isRunning = true;

			try
			{
				ret = ShowReportEditorInternal(report);
			}
			catch {} //be quiet.
			isRunning = false;

			return ret;
		}

		internal static string GetEditorPath()
		{
			//Get Application Path from registry
			string s = null;
			using (RegistryKey rKey = Registry.CurrentUser.OpenSubKey(RegName))
			{
				if (rKey != null)
					s = (string)rKey.GetValue("ApplicationPath");
			}
			if (s == null || s.Length == 0 || !File.Exists(s))
			{
				Assembly ass = Assembly.GetExecutingAssembly();
				String path = ass.CodeBase;
				path = Path.GetDirectoryName(path);
				// CodeBase is a file URI; after GetDirectoryName it begins with "file:\", and
				// stripping those six characters leaves a local directory. Other URI forms leave s
				// unset and the method returns null.
				if (path.StartsWith(@"file:\"))
					s = path.Substring(6) + @"\ElteRo.2.exe";
			}
			if (s == null || s.Length == 0 || !File.Exists(s))
				return null;

			//Check its version
			FileVersionInfo fv = FileVersionInfo.GetVersionInfo(s);
			// Case-insensitive string comparison, not numeric, so version parts of differing digit
			// counts may order unexpectedly.
			if (string.Compare(fv.FileVersion, "1.1.20032.81", true, CultureInfo.InvariantCulture) < 0)
				return null;

			return s;
		}

		private static DialogResult ShowReportEditorInternal(TalleRen report)
		{
			//Get Application Path from registry
			string s = GetEditorPath();
			if (s == null)
				return DialogResult.Cancel;

			//Save report to disk first
			if (report.ReportName == null || report.ReportName.Length == 0)
				report.ReportName = "New Report";
			string tmp1 = Path.GetTempFileName();
			report.Save(tmp1, true);

			//Construct the schema and save it to another file
			Hashtable schTable = GetDataSchema(report.Site);
			string tmp2 = null;
			// With no schema the argument is passed as -schema:"" because tmp2 stays null.
			if (schTable != null && schTable.Count > 0)
			{
				tmp2 = Path.GetTempFileName();
				FileStream fs = new FileStream(tmp2, FileMode.Create);
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Serialize(fs, schTable);
				fs.Close();
			} 

			//Launch app...
			ProcessStartInfo pi = new ProcessStartInfo(s, string.Format(
				"-design:\"{0}\" -schema:\"{1}\"", tmp1, tmp2));
			Process p = Process.Start(pi);

			//Wait for user to complete, while doing DoEvents
			while (!p.HasExited)
			{
				// Sleeps up to 5 ms or until input arrives, then pumps messages so the designer UI
				// stays responsive while the external process runs; without the wait the loop
				// would spin a CPU core.
				MsgWaitForMultipleObjects(1, IntPtr.Zero, 0, 5, 0xff);
				Application.DoEvents ();
			}

			//Delete schema file
			if (tmp2 != null && File.Exists(tmp2))
				File.Delete(tmp2);

			//Load modified report layout from disk
			if (!File.Exists(tmp1))
				return DialogResult.Cancel;

			try
			{
				LoadReport(report, tmp1);
			}
			catch (Exception ex)
			{
				// keep the edited layout file on disk so the changes are not lost
				MessageBox.Show(ex.Message + "\r\n" + tmp1, C1Localizer.GetString("Report Designer"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return DialogResult.Cancel;
			}

			//Delete temp file
			File.Delete(tmp1);

			//Data source connect.
			bool set = false;
			string name = report.DataSource.ConnectionString;
			// The layout stores the data source as a component site name; it is rebound to the
			// live component of that name, or cleared if none exists.
			if ( name != null && name.Length > 0 )
			{
				foreach ( IComponent c in report.Site.Container.Components )
				{
					if ( c.Site.Name == name )
					{
						report.DataSource.DataObject = c;
						set = true;
						break;
					}
				}
				if ( !set )
					report.DataSource.DataObject = null;
			}
			return DialogResult.OK;
		}

		static void LoadReport(TalleRen report, string fName)
		{
			string[] names = report.GetReportInfo (fName);
			if (names == null || names.Length == 0)
				return;
			if (names.Length == 1)
			{
				//Only 1 report inside, just load it
				report.Load (fName, names[0]);
				return;
			}

			//If multiple reports inside, 

			//check if a report has the same name
			ArrayList rptNames = new ArrayList(names);
			if (rptNames.Contains(report.ReportName))
			{
				//If so, just pick the report with the same name
				report.Load (fName, report.ReportName);
				return;
			}

			//Otherwise, we need to search for the main report
			TalleRen temp = new TalleRen();
			// Any report referenced as a subreport by another is dropped from the candidates; the
			// one left over is taken as the main report.
			foreach (string name in names)
			{
				temp.Load (fName, name);
				foreach (Field fld in temp.Fields)
				{
					if (fld.Subreport != null && rptNames.Contains(fld.Subreport.ReportName))
						rptNames.Remove(fld.Subreport.ReportName);
				}
			}
			// If zero candidates remain, rptNames[0] below throws; if several remain, the first is
			// used.
			if (rptNames.Count == 1)
			{
				report.Load (fName, (string)rptNames[0]);
				return;
			}
			//Failed to find the main report.  Just load the first report to report object
			report.Load (fName, (string)rptNames[0]);
		}

		static Hashtable GetDataSchema(ISite site)
		{
			Hashtable schTable = new Hashtable();
			// A fresh BindingContext is used only to resolve each member list of the source so its
			// table and columns can be read.
			BindingContext bc = new BindingContext();
			foreach (IComponent com in site.Container.Components)
			{
				IListSource ils = com as IListSource;
				if (ils == null) continue;

				ITypedList tl = ils.GetList() as ITypedList;
				if (tl == null) continue;

				string dbName = com.Site.Name;

				DataSet ds = new DataSet(dbName);
				PropertyDescriptorCollection pdCol = tl.GetItemProperties(null);
				foreach (PropertyDescriptor pd in pdCol)
				{
					// Members that are not lists, such as plain properties, yield no
					// CurrencyManager or ITypedList and are skipped.
					CurrencyManager bmb = bc[tl, pd.Name] as CurrencyManager;
					if (bmb == null) continue;

					ITypedList tl2 = bmb.List as ITypedList;
					if (tl2 == null) continue;

					DataTable dt = ds.Tables.Add(tl2.GetListName(null));
					PropertyDescriptorCollection pdCol2 = tl2.GetItemProperties(null);
					foreach (PropertyDescriptor pd2 in pdCol2)
						dt.Columns.Add(pd2.Name, pd2.PropertyType);
				}

				// Only sources that expose at least one table are sent to the designer, keyed by
				// component site name.
				if (ds.Tables.Count > 0)
					schTable.Add(dbName, ds);
			}
			return schTable;
		}
	}
}
