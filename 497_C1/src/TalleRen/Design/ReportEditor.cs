namespace C1.TalleRen.Design
{
	using System;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Diagnostics;
	using System.Collections;
	using System.IO;
	using Microsoft.Win32;
	using System.Resources;
	using System.Drawing.Design;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Data;
	using System.Globalization;

	/// <summary>
	/// Runs the external designer on a temporary copy of the report and loads the result back into
	/// the same report object.
	/// </summary>
	internal class ReportEditor : UITypeEditor
	{
		private const string _regKey = @"Software\VelteNor\ElteRo.2";
		private const string _designerExeName = "ElteRo.exe";
		/// <summary>
		/// Blocks a second designer run while one is active. While it is set, GetEditStyle falls
		/// back to the base style.
		/// </summary>
		private static bool _isBusy = false;

		#region ** UITypeEditor stuff

		[System.Runtime.InteropServices.DllImport("User32", EntryPoint = "MsgWaitForMultipleObjects")]
		private static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask);

		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			if (ctx == null || ctx.Instance == null || ctx.PropertyDescriptor == null || _isBusy)
				return base.GetEditStyle(ctx);
			return UITypeEditorEditStyle.Modal;
		}
		/// <summary>
		/// OnComponentChanged is raised only when the run reports OK. The report is edited in
		/// place, so the incoming value is returned unchanged.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			if (ctx == null || ctx.Instance == null) 
				return value;
			var report = ctx.Instance as TalleRen;
			if (report == null || report.Site == null) 
				return value;

			// Bracket this call in OnComponentChanging/OnComponentChanged
			ctx.OnComponentChanging();
			if (ShowReportEditor(report) == DialogResult.OK)
				ctx.OnComponentChanged();
			return value;
		}

		#endregion

		#region ** static

		/// <summary>
		/// Any exception during the run is swallowed and reported as Cancel. _isBusy is reset after
		/// the catch, so a failed run does not block later ones.
		/// </summary>
		internal static DialogResult ShowReportEditor(TalleRen report)
		{
			DialogResult result = DialogResult.Cancel;

			if (_isBusy) return result;
			_isBusy = true;

			try
			{
				result = ShowReportEditorInternal(report);
			}
			catch { } // we don't care if anything goes wrong, really...
			_isBusy = false;
			return result;
		}
		/// <summary>
		/// Looks in the registry first, then beside this assembly. Returns null when no file exists
		/// there or its file version is below the minimum; versions are compared as text, ignoring
		/// case.
		/// </summary>
		internal static string GetEditorPath()
		{
			string exePath = null;

			// first see if we have the path stored in the registry
			using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(_regKey))
			{
				if (rk != null)
				{
					exePath = (string)rk.GetValue("ApplicationPath");
				}
			}

			// no path in registry, use pathr of this executing file
			if (exePath == null || exePath.Length == 0 || !File.Exists(exePath))
			{
				// start from the path of the executing assembly
				string codebase = Assembly.GetExecutingAssembly().CodeBase;
				codebase = Path.GetDirectoryName(codebase);
				if (codebase.StartsWith(@"file:\"))
				{
					// build full edtor path
					exePath = codebase.Substring(6) + @"\" + _designerExeName;
				}
			}

			// validate path
			if (exePath == null || exePath.Length == 0 || !File.Exists(exePath))
				return null;
			FileVersionInfo exeInfo = FileVersionInfo.GetVersionInfo(exePath);
			if (string.Compare(exeInfo.FileVersion, "1.1.20032.81", true, CultureInfo.InvariantCulture) < 0)
				return null;

			return exePath;
		}

		static DialogResult ShowReportEditorInternal(TalleRen report)
		{
			// get location of editor, prompt if not found
			string exePath = GetEditorPath();
			if (string.IsNullOrEmpty(exePath))
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.DefaultExt = "exe";
					dlg.Filter = string.Format(
					  C1.FenleVel.Design.DesignStrings.TalleRen.SelectDesignerExeDialogFilter,
                      Path.GetFileNameWithoutExtension(_designerExeName), _designerExeName);
					dlg.Title = string.Format(
					  C1.FenleVel.Design.DesignStrings.TalleRen.SelectDesignerExeDialogTitle, _designerExeName);
					dlg.CheckFileExists = true;
					if (dlg.ShowDialog() != DialogResult.OK)
						return DialogResult.Cancel;
					exePath = dlg.FileName;
					// The chosen path is remembered for later runs, and registry errors are
					// ignored.
					try
					{
						// save for future use (ignore errors...)
						using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(_regKey))
						{
							if (rk != null)
								rk.SetValue("ApplicationPath", exePath);
						}
					}
					catch { }
				}
			}

			// save the report
			if (report.ReportName == null || report.ReportName.Length == 0)
				report.ReportName = "New Report";

			string filenameIn = Path.GetTempFileName();
			report.Save(filenameIn, true);

			// get schema for available data sources (as a table of tables)
			var schema = GetDataSchema(report.Site);
			string schemaFile = null;

			// The schema file is written only when at least one data source was found. Otherwise
			// the -schema argument is passed empty.
			if (schema != null && schema.Count > 0)
			{
				schemaFile = Path.GetTempFileName();
				FileStream stream = new FileStream(schemaFile, FileMode.Create);
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(stream, schema);
				stream.Close();
			}

			// edit report
			string args = string.Format("-design:\"{0}\"" + " " + "-schema:\"{1}\"", filenameIn, schemaFile);
			Process P = System.Diagnostics.Process.Start(new ProcessStartInfo(exePath, args));
			// Blocks until the designer exits. It waits up to 5 ms at a time and pumps messages so
			// the IDE keeps repainting.
			while (!P.HasExited)
			{
				MsgWaitForMultipleObjects(1, IntPtr.Zero, 0, 5, 255);
				Application.DoEvents();
			}

			if (schemaFile != null && File.Exists(schemaFile))
			{
				File.Delete(schemaFile);
			}

			// make sure editor saved the file
			if (!File.Exists(filenameIn))
				return DialogResult.Cancel;

			// try using this file, modified by the designer
			try
			{
				LoadReport(report, filenameIn);
			}
			catch (Exception ex)
			{
				// keep the edited layout file on disk so the changes are not lost
				MessageBox.Show(ex.Message + "\r\n" + filenameIn, _designerExeName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return DialogResult.Cancel;
			}

			// delete temp file
			File.Delete(filenameIn);

			// update recordsource (data source)
			bool found = false;
			// The connection string is matched exactly and case-sensitively against component site
			// names. The first match becomes the data object, and no match clears it. An empty
			// connection string leaves the data object untouched.
			string source = report.DataSource.ConnectionString;
			if (source != null && source.Length > 0)
			{
				foreach (System.ComponentModel.IComponent comp in report.Site.Container.Components)
				{
					if (comp.Site.Name == source)
					{
						report.DataSource.DataObject = comp;
						found = true;
						break;
					}
				}
				if (!found)
				{
					report.DataSource.DataObject = null;
				}
			}

			// done
			return DialogResult.OK;
		}
		/// <summary>
		/// With several reports in the file, the one named like the current report is loaded.
		/// Otherwise any report used as a subreport is dropped and the first remaining name is
		/// loaded. A file with no reports loads nothing.
		/// </summary>
		static void LoadReport(TalleRen report, string fName)
		{
			// gets names of valid reports
			string[] names = report.GetReportInfo(fName);
			if (names == null || names.Length == 0)
			{ // no reports in file?
				return;
			}

			// handle multiple reports in one file
			if (names.Length == 1)
			{ // single report, easy
				report.Load(fName, names[0]);
			}
			else
			{ // multiple, we need some tricks
				var listNames = new ArrayList(names);

				// try loading report using the original name
				if (listNames.Contains(report.ReportName))
				{
					report.Load(fName, report.ReportName);
				}
				else
				{ // original report not there
				  // discard names of subreports to avoid loading them
					TalleRen temp = new TalleRen();
					foreach (string reportName in names)
					{
						temp.Load(fName, reportName);
						foreach (Field f in temp.Fields)
						{
							if (f.Subreport != null && listNames.Contains(f.Subreport.ReportName))
							{
								listNames.Remove(f.Subreport.ReportName);
							}
						}
					}

					// use first name, if any
					if (listNames.Count > 0)
					{
						report.Load(fName, (string)listNames[0]);
					}
				}
			}
		}
		/// <summary>
		/// Builds one DataSet per container component whose list is an ITypedList, keyed by site
		/// name. Each child list becomes one table, with columns typed from its item properties.
		/// Components that yield no tables are left out.
		/// </summary>
		static Hashtable GetDataSchema(System.ComponentModel.ISite site)
		{
			Hashtable schemata = new Hashtable();
			BindingContext bc = new BindingContext();
			foreach (System.ComponentModel.IComponent item in site.Container.Components)
			{
				System.ComponentModel.IListSource ls = item as System.ComponentModel.IListSource;
				if (ls != null)
				{
					System.ComponentModel.ITypedList tll = ls.GetList() as System.ComponentModel.ITypedList;
					if (tll != null)
					{
						string baseName = item.Site.Name;
						DataSet setName = new DataSet(baseName);
						foreach (System.ComponentModel.PropertyDescriptor pd in tll.GetItemProperties(null))
						{
							CurrencyManager cm = bc[tll, pd.Name] as CurrencyManager;
							if (cm != null)
							{
								System.ComponentModel.ITypedList tl = cm.List as System.ComponentModel.ITypedList;
								if (tl != null)
								{
									DataTable dt = setName.Tables.Add(tl.GetListName(null));
									foreach (System.ComponentModel.PropertyDescriptor pd2 in tl.GetItemProperties(null))
									{
										dt.Columns.Add(pd2.Name, pd2.PropertyType);
									}
								}
							}
						}
						if (setName.Tables.Count > 0)
						{
							schemata.Add(baseName, setName);
						}
					}
				}
			}
			return schemata;
		}

		#endregion
	}
}
