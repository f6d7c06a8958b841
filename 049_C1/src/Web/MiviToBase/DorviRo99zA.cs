/*
 * Supports a web chart control and its design-time editing. MappedFile resolves a URL, with a
 * fallback folder and file name, to a physical path through the page, and manages file timestamps:
 * a creation time later than the last write time acts as an expiry mark that DeleteIfStale
 * honours. LicenseHolder, IisWebHelper and VisualStudioLocator wrap license loading, IIS metabase
 * queries and a running-object-table search for the Visual Studio instance hosting this process.
 * MiviToDesigner adds verbs, rewrites the DataSource property and discovers data fields. It also
 * installs a mouse hook that shifts native mouse input by an offset computed during painting and
 * feeds it to a DesignerAdorner. DorviRoWebDesignerActionList exposes the same actions as
 * smart-tag items.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Licensing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;

using System.DirectoryServices;
namespace C1.Web.MiviToBase
{
#region ** class MappedFile

	/// <summary>
	/// Both paths are resolved once in the constructor and are set together or not at all, so check
	/// HasPhysicalPath before relying on the file helpers.
	/// </summary>
	internal class MappedFile
	{
		/// <summary>
		/// Physical path from Page.MapPath; stays null when both mapping attempts in the
		/// constructor fail.
		/// </summary>
		private string m_fn;
		/// <summary>
		/// Virtual path that MapPath accepted; assigned only after m_fn succeeds.
		/// </summary>
		private string m_url;

		/// <summary>
		/// Returns the directory part including its trailing separator, e.g. "img/a.png" gives
		/// "img/" and "img/" is returned as is. With no separator the default is used, given a
		/// separator if it lacks one ("charts" gives "charts/"). With no separator and an empty
		/// default the result is "".
		/// </summary>
		private static string GetDirName(string path, string def, Char separator)
		{
			int p = path.LastIndexOf(separator);

			if(p<0)
			{
				if(def.EndsWith(separator.ToString()))
				{
					return def;
				}

				if(def!=null && def.Length>0) return def + separator;
			}
			
			if(p==path.Length-1)
				return path;
			return path.Substring(0, p+1);
		}

		/// <summary>
		/// Returns the text after the last separator, e.g. "img/a.png" gives "a.png". A null or
		/// empty path, or one ending in the separator, yields def. A path without a separator is
		/// returned whole.
		/// </summary>
		private static string ParseFileName(string path, string def, Char separator)
		{
			if(path==null || path.Length==0) 
				return def;

			int p = path.LastIndexOf(separator);
			if(p<0) return path;
			if(p==path.Length-1) return def;
			return path.Substring(p+1);
		}

		/// <summary>
		/// URL variants split on '/' with caller-supplied defaults.
		/// </summary>
		private static string GetUrlDirName(string path, string def)
		{
			return GetDirName(path, def, '/');
		}
		private static string ParseUrlFileName(string path, string def)
		{
			return ParseFileName(path, def, '/');
		}
		/// <summary>
		/// File-system variants split on '\\' with empty defaults.
		/// </summary>
		private static string GetFileDirName(string path)
		{
			return GetDirName(path, "", '\\');
		}
		private static string ParseFileFileName(string path)
		{
			return ParseFileName(path, "", '\\');
		}

		//////////////////////////////////

		public MappedFile(Page page, string url, string subFolder, string fn)
		{
			// Takes url's directory (or subFolder when url has none) and url's file name (or fn
			// when url has none or ends in '/'). Example: url "x.png", subFolder "~/tmp", fn
			// "c.png" gives "~/tmp/" + "x.png" = "~/tmp/x.png".
			string path = GetUrlDirName(url, subFolder) + ParseUrlFileName(url, fn);

			try
			{
				// If MapPath throws, the catch leaves both fields null, which triggers the second
				// attempt below.
				m_fn = page.MapPath(path);
				m_url = path;
			}
			catch
			{
			}
			if (m_fn == null)
				try
				{
					UriBuilder uri = new UriBuilder(url);
					
					path = uri.Path;
					path = GetUrlDirName(path, subFolder) + ParseUrlFileName(path, fn);
					m_fn = page.MapPath(path);
					m_url = path;
				}
				catch {}
				
		}

		internal bool HasPhysicalPath()
		{
			return m_fn != null;
		}

		internal bool PhysicalFileExists()
		{
			return HasPhysicalPath() && File.Exists(m_fn);
		}

		/// <summary>
		/// Sets the last write time to now. Any exception, including a null path or a missing file,
		/// gives false instead of propagating.
		/// </summary>
		internal bool TouchFile()
		{
			bool ret = false;
			try
			{
				FileInfo fi = new FileInfo(m_fn);
				fi.LastWriteTime = DateTime.Now;
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		internal bool SetCreationTime(DateTime t)
		{
			bool ret = false;
			try
			{
				FileInfo fi = new FileInfo(m_fn);
				fi.CreationTime = t;
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Sets the creation time t after the last write time, marking the file for DeleteIfStale.
		/// Example: written 10:00, t = 30 min, so the creation time is 10:30 and the file counts as
		/// stale once 10:30 has passed.
		/// </summary>
		internal bool OffsetCreationTime(TimeSpan t)
		{
			bool ret = false;
			try
			{
				FileInfo fi = new FileInfo(m_fn);
				fi.CreationTime = fi.LastWriteTime.Add(t);
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Same marking relative to now. One captured now is used for both times, so the gap is
		/// exactly t.
		/// </summary>
		internal bool TouchWithCreationOffset(TimeSpan t)
		{
			bool ret = false;
			try
			{
				FileInfo fi = new FileInfo(m_fn);
				DateTime now = DateTime.Now;
				fi.LastWriteTime = now;
				fi.CreationTime = now.Add(t);
				ret = true;
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Deletes only when the creation time is after the last write time and already in the
		/// past. A file with creation time at or before its last write time is never deleted.
		/// Returns true only when Delete ran; errors give false.
		/// </summary>
		static internal bool DeleteIfStale(FileInfo fi)
		{
			bool ret = false;
			try
			{
				DateTime dtM = fi.LastWriteTime;
				DateTime dtC = fi.CreationTime;
				
				if(dtC.CompareTo(dtM)>0 && dtC.CompareTo(DateTime.Now)<0)
				{
					fi.Delete();
					ret = true;
				}
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Returns the last '/' segment of path, or deffn when there is none.
		/// </summary>
		static internal string GetUrlSegment(string path, string deffn)
		{
			return ParseUrlFileName(path, deffn);
		}


		/// <summary>
		/// Tries every file matching mask in the physical directory and keeps scanning after a
		/// deletion. Returns true if at least one file was deleted.
		/// </summary>
		public bool DeleteStaleFiles(string mask)
		{
			bool ret = false;
			DirectoryInfo di = new DirectoryInfo(GetPhysicalDirectory());
			foreach(FileInfo fi in di.GetFiles(mask))
			{
				if(DeleteIfStale(fi))
				{
					if(ret == false)
						ret = true;
				}
			}
			return ret;
		}

		// return true if file was deleted
		public bool DeleteStaleFile()
		{
			// FileInfo is built outside any try here, so a null physical path raises
			// ArgumentNullException rather than returning false.
			return DeleteIfStale(new FileInfo(m_fn));
		}

		/// <summary>
		/// Returns true when the directory already exists, when it was created, or when the
		/// physical path has no directory part. Returns false only when CreateDirectory throws.
		/// </summary>
		public bool EnsureDirectory()
		{
			string dir = GetPhysicalDirectory();
			if(dir.Length>0 && !System.IO.Directory.Exists(dir))
			{
				try
				{
					System.IO.Directory.CreateDirectory(dir);
					return true;
				}
				catch {}
			}
			else return true;
			return false;
		}


		internal string GetPhysicalPath()
		{
			return m_fn;
		}

		/// <summary>
		/// Directory with a trailing backslash, or "" when the path contains no backslash.
		/// </summary>
		internal string GetPhysicalDirectory()
		{
			return GetFileDirName(m_fn);
		}

		public string GetPhysicalFileName()
		{
			return ParseFileFileName(m_fn);
		}

		internal string GetVirtualPath()
		{
			return m_url;
		}

		/// <summary>
		/// Virtual directory with a trailing '/', or "" when m_url has none.
		/// </summary>
		public string GetVirtualDirectory()
		{
			return GetUrlDirName(m_url, "");
		}

		public string GetVirtualFileName()
		{
			return ParseUrlFileName(m_url, "");
		}

	}

#endregion // ** class MappedFile

#region ** class LicenseHolder

  /// <summary>
  /// m_ok starts true, so IsLicensed reports true until LoadLicense finds an expirable license that
  /// is no longer valid.
  /// </summary>
  internal class LicenseHolder
  {
    private C1.Util.Licensing.License m_license;

    /// <summary>
    /// Label returned by GetLicenseKind; "none" unless the provider constructor sets it.
    /// </summary>
    private string m_provider = "none";

    private bool m_ok = true;

    internal bool IsLicensed()
    {
        return m_ok;
    }

	/// <summary>
	/// Requires LoadLicense to have run first, since m_license is null until then.
	/// </summary>
	internal void SaveLicense(bool force)
	{
		if(m_license.IsSelfAuthenticatedProdCtl())
			C1.Util.Licensing.LicenseManager.SaveLicense(m_license.LicenseKey, m_license, force);
	}

    internal void LoadLicense(Type type, object owner)
    {
		// A saved license counts as licensed when it doesn't expire or is still valid. With none
		// saved, a new Tier3 license is created and the holder counts as licensed.
		C1.Util.Licensing.License l = C1.Util.Licensing.LicenseManager.LoadSavedLicense(type, owner, false);
		if(l!=null)
		{
			m_license = l;
			m_ok = (l.IsExpirable == false || l.IsValid);
		}
		else
		{
			m_ok = true;

			m_license = new C1.Util.Licensing.License(type, C1.Util.Licensing.LicenseTier.Tier3);
        }
    }

    internal string GetLicenseKind()
    {
        return m_provider;
    }

    // default ctor
    internal LicenseHolder()
    {
    }

    // ctor
    internal LicenseHolder(string provider)
    {
        m_provider = provider;
    }
	internal void Release()
	{
	}
  }

  #endregion // ** class LicenseHolder

#region ** class BackImageUrlEditor

  // Image Url editor gui for WebBackground componenta
  internal class BackImageUrlEditor : ImageUrlEditor
  {
    /// <summary>
    /// NoAbsolute keeps the URL builder dialog from producing absolute URLs for the background
    /// image.
    /// </summary>
    protected override UrlBuilderOptions Options 
    {
      get
      {
				return UrlBuilderOptions.NoAbsolute;
      }
    }
     
  }
  #endregion // ** class BackImageUrlEditor

#region ** class IisWebHelper
	internal class IisWebHelper
	{
		/// <summary>
		/// Recurses through parent entries until one of schema class IIsWebVirtualDir, then appends
		/// each child name. Example: "images" under a virtual directory with Path "C:\site" gives
		/// "C:\site\images".
		/// </summary>
		public static string GetVirtualDirectoryPath(DirectoryEntry de)
		{
			if (de.SchemaClassName == "IIsWebVirtualDir")
				return de.Properties["Path"].Value.ToString();

			return Path.Combine(GetVirtualDirectoryPath(de.Parent), de.Name);
		}

		public static string[] GetWebSiteNames()
		{
			return GetWebSiteNames("localhost");
		}

		public static string[] GetWebSiteNames(string serverName)
		{
			// Lists children of the W3SVC node on the given server; only entries of schema class
			// IIsWebServer are kept and their entry names returned.
			DirectoryEntry de = new DirectoryEntry(string.Format("IIS://{0}/W3SVC", serverName));
			DirectoryEntries children = de.Children;
			StringCollection sites = new StringCollection();

			foreach (DirectoryEntry child in children)
			{
				if (child.SchemaClassName == "IIsWebServer")
					sites.Add(child.Name);
			}

			string[] res = new string[sites.Count];
			sites.CopyTo(res, 0);

			return res;
		}

		public IisWebHelper()
		{
		}
	}

	#endregion

#region ** class VisualStudioLocator
	/// <summary>
	/// Constructing an instance searches the COM running object table once and caches the active
	/// document path; later calls just return that cached value.
	/// </summary>
	internal class VisualStudioLocator
	{
		/// <summary>
		/// Late-bound automation object, reached only through reflection; null when no match was
		/// found.
		/// </summary>
		private object m_dte;

		[DllImport("ole32.dll", EntryPoint = "GetRunningObjectTable")]
		private static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable rot);

		[DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
		private static extern int CreateBindCtx(int reserved, out IBindCtx ctx);

		/// <summary>
		/// Stays "" when no matching instance or no active document exists.
		/// </summary>
		private string m_documentPath = "";

		public VisualStudioLocator()
		{
			Load();
		}

		~VisualStudioLocator()
		{
			m_dte = null;
		}

		/// <summary>
		/// Enumerates monikers one at a time with a fresh bind context for each. The first display
		/// name that starts with prefix and ends with suffix is bound and stored in m_dte. If none
		/// matches, m_dte is left unchanged. The loop ends when Next stops returning 0.
		/// </summary>
		private void FindRunningObject(string prefix, string suffix)
		{
			IRunningObjectTable rot;
			GetRunningObjectTable(0, out rot);
			IEnumMoniker monikers;
			rot.EnumRunning(out monikers);
			monikers.Reset();
			IBindCtx ctx;
			string displayName;
			object obj;
			IMoniker[] moniker = new IMoniker[1];
			IntPtr fetched = IntPtr.Zero;
			while (monikers.Next(1, moniker, fetched) == 0)
			{
				CreateBindCtx(0, out ctx);
				moniker[0].GetDisplayName(ctx, null, out displayName);
				if (displayName.StartsWith(prefix) && displayName.EndsWith(suffix))
				{
					rot.GetObject(moniker[0], out obj);
					m_dte = obj;
					return;
				}
			}
		}

		private void Load()
		{
			// Matches a DTE moniker whose name ends in this process ID, e.g. ID 4120 requires a
			// name starting "!VisualStudio.DTE." and ending "4120".
			FindRunningObject("!VisualStudio.DTE.", Process.GetCurrentProcess().Id.ToString());
			if (m_dte != null)
			{
				// ActiveDocument and its Path are read through reflection rather than a typed
				// interface.
				object doc = m_dte.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty, null, m_dte, null);
				if (doc != null)
				{
					m_documentPath = (string)doc.GetType().InvokeMember("Path", BindingFlags.GetProperty, null, doc, null);
				}
			}
		}

		public string GetActiveDocumentPath()
		{
			return m_documentPath;
		}
	}
	#endregion
}

namespace C1.Web.MiviTo.Designer
{
	#region ** class MiviToDesigner

	/// <summary>
	/// Summary description for MiviToDesigner.
	/// </summary>
	public class MiviToDesigner : C1.Web.MiviToBase.baseChartDesigner, 
		C1.Win.DorviRo.Designer.IDataFieldProvider
	{
		/// <summary>
		/// Component cast to MiviTo; null for any other component type, which most members check
		/// before use.
		/// </summary>
		private MiviTo m_chart;
		/// <summary>
		/// Adorner created lazily on the first click while the smart designer is enabled.
		/// </summary>
		private DesignerAdorner _ui;
		/// <summary>
		/// Last button state seen by the mouse hook, used to turn polled button state into down/up
		/// transitions.
		/// </summary>
		private MouseButtons btnstate;

		protected override string Filter 
		{
			get
			{
				return C1.Util.Localization.LocalizedText.GetString("Chart2D xml files(*.chart2dxml)|*.chart2dxml|All files (*.*)|*.*");
			}
		}
		public MiviToDesigner()
		{
		}

		/// <summary>
		/// Inserts newVerb right after the first verb whose text starts with searchFor, otherwise
		/// appends it. After an insert, Count has grown past index, so the final check doesn't
		/// append a second copy. Example: [Wizard, Load Chart..., Save Chart...] gets the new verb
		/// at index 2.
		/// </summary>
		private void AddDesignerVerb(string searchFor, DesignerVerb newVerb)
		{
			int index =-1;
			index = 0;
			while (index < this.Verbs.Count)  // find Load Chart...
			{
				if (Verbs[index].Text.StartsWith(searchFor))
				{
					this.Verbs.Insert(index + 1, newVerb);
					break;
				}
				index++;
			}
			if (index == this.Verbs.Count)
				this.Verbs.Add(newVerb);
		}
		
		/// <summary>
		/// base.Initialize runs first so the base verbs exist for AddDesignerVerb to find.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			AddDesignerVerb(C1.Util.Localization.LocalizedText.GetString("Load Chart... "), new DesignerVerb(C1.Util.Localization.LocalizedText.GetString("Load Chart and Images... "),
																							new System.EventHandler(doLoad)));
			AddDesignerVerb(C1.Util.Localization.LocalizedText.GetString("Save Chart... "), new DesignerVerb(C1.Util.Localization.LocalizedText.GetString("Save Chart and Images... "),
																							new System.EventHandler(doSave)));
			this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizedText.GetString("Visual Effects") + "...", new System.EventHandler(this.ShowSmartPainter)));
			this.Verbs.Add(new DesignerVerb(C1.Util.Localization.LocalizedText.GetString("Add ChartType Sample Data") + "... ", new System.EventHandler(AddSampleData)));

			m_chart = component as MiviTo;
			if (m_chart != null)
			{
				// With a MiviTo component the chart gets default data, the designer subscribes to
				// ChartChanged, and the designer is handed to the chart through State.
				m_chart._setDefaultData();
				m_chart.WinChart.ChartChanged +=new EventHandler(ChartChanged);
				m_chart.State(this);
			}
		}

		protected override void loadFromFile(string fn, bool withImages)
		{
			if(m_chart!=null)
			{
				if (withImages)
					m_chart.Chart2D.LoadChartAndImagesFromFile(fn);
				else
					m_chart.Chart2D.LoadChartFromFile(fn);
			}
		}

		protected override void saveToFile(string fn, bool withImages)
		{
			if(m_chart!=null)
			{

				if (withImages)
					m_chart.Chart2D.SaveChartAndImagesToFile(fn);
				else
					m_chart.Chart2D.SaveChartToFile(fn);

			}
		}

		protected override void showWizard()
		{
			if (m_chart != null)
				m_chart.Chart2D.ShowWizard(this);
		}

		protected override void showProperties()
		{

			if (m_chart != null)
				m_chart.Chart2D.ShowProperties(this);
		}
		
		/// <summary>
		/// Replaces the DataSource descriptor with a string property on this designer. The existing
		/// attributes are kept and DataSourceConverter is appended, so the grid offers data source
		/// control IDs and edits go through DataSource below. A design-only EnableUI property is
		/// added as well.
		/// </summary>
		protected override void PreFilterProperties(IDictionary properties) 
		{

			base.PreFilterProperties(properties);
			
			PropertyDescriptor prop = (PropertyDescriptor)properties["DataSource"];
			
			System.ComponentModel.AttributeCollection attrs = prop.Attributes;
			Attribute[] newAttrs = new Attribute[attrs.Count + 1];
			attrs.CopyTo(newAttrs, 0);
			
			newAttrs[attrs.Count] = new TypeConverterAttribute(typeof(System.Web.UI.Design.DataSourceConverter));
			
			prop = TypeDescriptor.CreateProperty(this.GetType(), "DataSource", typeof(string), newAttrs);
			properties["DataSource"] = prop;

			properties["EnableUI"] = TypeDescriptor.CreateProperty(typeof(MiviToDesigner), "EnableUI",
				typeof(bool),
				new Attribute[] { CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true), new DescriptionAttribute(C1.Util.Localization.LocalizedText.GetString("Enables Smart Designer"))});
		}
	
		private object GetDataSourceObject(IComponent rootComponent)
		{
			return ((MiviTo)rootComponent).DataSource;
		}

		/// <summary>
		/// The getter reads the ID property of the chart's data source object through reflection,
		/// and gives "" when there is no source, no ID property or a null ID. The setter stores the
		/// ID and then pushes the resolved object into Chart2D.
		/// </summary>
		public string DataSource
		{
			get
			{
				string sID = String.Empty;
				if (m_chart != null)
				{
					object dataSource = this.GetDataSourceObject(m_chart);
					if (dataSource != null)
					{
						PropertyInfo pi = dataSource.GetType().GetProperty("ID");
						if (pi != null)
						{
							sID = pi.GetValue(dataSource, null) as string;
							if (sID == null)
								sID = String.Empty;
						}
					}
				}
				return sID;
			}

			set
			{
				if (value == null || value.Length == 0)
				{
					m_chart.DataSourceID = "";
				}
				else
				{
					m_chart.DataSourceID = value;
				}
				if(m_chart!=null)
				{
					m_chart.Chart2D.DataSource = GetDataSourceObject(m_chart);
				}
			}
		}

		public override string GetDesignTimeHtml() 
		{
			if(m_chart!=null)
			{
				// Chart2D gets the current data source object before the base renders design-time
				// HTML.
				m_chart.Chart2D.DataSource = GetDataSourceObject(m_chart);
			}
			return base.GetDesignTimeHtml();
		}

		public override void OnComponentChanged(object sender, System.ComponentModel.Design.ComponentChangedEventArgs ce)
		{
			base.OnComponentChanged (sender, ce);
		}

		protected override DesignerActionList CreateActionList() 
		{
			return new DorviRoWebDesignerActionList(this);
		}

		#region ** IDataFieldProvider Members
		void C1.Win.DorviRo.Designer.IDataFieldProvider.FieldNamesChanged()
		{

		}

		/// <summary>
		/// Uses the given component, or the chart's own data source when none is given, and asks
		/// its IDataSourceDesigner for the default view. The schema is refreshed once if none is
		/// available yet. Only float, double, decimal, DateTime, string and Int16/32/64 fields are
		/// returned. The result is null, not an empty array, when nothing qualifies or any step is
		/// missing.
		/// </summary>
		string[] C1.Win.DorviRo.Designer.IDataFieldProvider.GetFieldNames(object dataSource) 
		{
			string[] fieldNames = null;
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null) 
			{

				IComponent c = null;

				if(dataSource!=null) c = dataSource as IComponent;
				else c = (IComponent)GetDataSourceObject(this.Component);

				if (c != null) 
				{
					IDataSourceDesigner designer = host.GetDesigner(c) as IDataSourceDesigner;
					if (designer != null) 
					{
						DesignerDataSourceView view = designer.GetView("");
						if (view != null && view.Schema == null && designer.CanRefreshSchema) 
						{
							designer.RefreshSchema(true);
							view = designer.GetView("");
						}
						if (view != null) 
						{
							IDataSourceViewSchema vschema = view.Schema;
							if (vschema != null) 
							{
								IDataSourceFieldSchema[] fields = vschema.GetFields();
								if (fields != null) 
								{
									ArrayList arrList = new ArrayList();
									for (int i = 0; i < fields.Length; i++) 
									{
										if (fields[i].DataType == typeof(float) ||
											fields[i].DataType == typeof(double) ||
											fields[i].DataType == typeof(DateTime) ||
											fields[i].DataType == typeof(Int16) ||
											fields[i].DataType == typeof(Int32) ||
											fields[i].DataType == typeof(Int64) ||
											fields[i].DataType == typeof(string) ||
											fields[i].DataType == typeof(decimal))
										{
											arrList.Add(fields[i].Name);
										}
									}
									if (arrList.Count > 0)
									{
										fieldNames = (string[])arrList.ToArray(typeof(string));
									}
								}
							}
						}
					}
				}
			}
			return fieldNames;
		}
		#endregion


		internal void ShowSmartPainter(object sender, EventArgs e)
		{
			C1.Win.DorviRo.SmartPainterEditor.ShowDialog(this, m_chart.Chart2D);
		}

		/// <summary>
		/// Sample data is built only when CheckWithUser returns true.
		/// </summary>
		internal void AddSampleData(object sender, EventArgs e)
		{
			if (CheckWithUser())
				m_chart.BuildClientContext();
		}

		#region *** mouse & paint stuff

		/// <summary>
		/// When HasUI is false, hooks, window handle and adorner are cleared so the next click
		/// starts fresh. Otherwise the offset is the negated element position, taken from
		/// BoundingViewRectangle when extender features exist or from offsetLeft/offsetTop
		/// otherwise. Any failure resets it to zero. Example: element at (120,40) gives offset
		/// (-120,-40).
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			if(!HasUI)
			{
				RemoveHooks();
				_hwnd = IntPtr.Zero;
				_ui = null;
				return;
			}


			if(_enableUI && _ui != null&& C1.Web.MiviToBase.Win32Bridge.IsNativeAvailable())
			{
				if (CheckExtenderFeatures(this))
				{
					try
					{
						Type et = Tag.GetType().GetInterface("Microsoft.Web.Design.IElementDesignerView");

						if(et!=null)
						{
							PropertyInfo pi = et.GetProperty("BoundingViewRectangle");
							if(pi!=null)
							{
								object obj = pi.GetValue(Tag, null);
								if(obj!=null)
								{
									Rectangle r = (Rectangle)obj;
									offset.X = -r.X;
									offset.Y = -r.Y;
							
								}
							}
						}
					}
					catch
					{
						offset = Point.Empty;
					}
				}
				else
				{
					try
					{
						string ofl = Tag.GetAttribute("offsetLeft");
						string oft = Tag.GetAttribute("offsetTop");

						offset.X = -int.Parse(ofl);
						offset.Y = -int.Parse(oft);

					}
					catch
					{
						offset = Point.Empty;
					}

				}

				// The adorner needs the current offset before painting, since its coordinate
				// conversions and CreateGraphics use it.
				_ui.offset = offset;

				_ui.PaintSelection(e.Graphics);
				_ui.PaintAdornments(e);
			}
		}

		/// <summary>
		/// A click in the already hooked focus window is passed to the adorner as a chart click. A
		/// click in a different window moves the hooks there instead, raises change notifications,
		/// and isn't itself forwarded.
		/// </summary>
		protected override void OnClick(DesignerRegionMouseEventArgs e)
		{
			base.OnClick (e);

			if(!HasUI)
				return;
			if(_enableUI)
			{
				if(_ui==null)
				{
					_ui = new DesignerAdorner(this);
				}
				
				IntPtr wnd = C1.Web.MiviToBase.Win32Bridge.GetFocusWindow();

				if (_hwnd != wnd)
				{
					RemoveHooks();
					_hwnd = wnd;

					if (_hwnd != IntPtr.Zero)
					{
						SetHooks();
						NotifyComponentChanging();
						NotifyComponentChanged();
					}
				}
				else
					_ui.HandleClick();
			}
		}

		protected override bool HasUI 
		{
			// Requires base support plus either extender features or the chart sitting directly on
			// the page; the object casts make this a reference comparison.
			get { return base.HasUI && (CheckExtenderFeatures(this) || (object)m_chart.Page == (object)m_chart.Parent); }
		}

		/// <summary>
		/// Negative nCode is passed straight on. Otherwise input is handled when the hook data's
		/// Width field equals the hooked window or a drag is in progress. The point is converted
		/// and shifted by offset. Moves are reported only when it changes. Button changes are found
		/// by polling: Left gives Mouse_Down, any other change gives Mouse_Up. Returning 1 while
		/// dragging keeps the message from the target window.
		/// </summary>
		protected override int MouseHookProc(int nCode, IntPtr  wParam, IntPtr  lParam)
		{
			C1.Web.MiviToBase.Win32Bridge.NativeHookDetails mouseInfo = 
				(C1.Web.MiviToBase.Win32Bridge.NativeHookDetails) 
				C1.Web.MiviToBase.Win32Bridge.PtrToStructure(
				lParam, typeof(C1.Web.MiviToBase.Win32Bridge.NativeHookDetails));

			if (nCode < 0)
				return C1.Web.MiviToBase.Win32Bridge.CallNextHook (hHook, nCode, wParam, lParam);

			if(mouseInfo.Width.ToInt64() == ((IntPtr)_hwnd).ToInt64() || _ui.Dragging)
			{
				Point mouseSurfacePoint = Point.Empty;
				mouseSurfacePoint.X = mouseInfo.Location.x;
				mouseSurfacePoint.Y = mouseInfo.Location.y;

				mouseSurfacePoint = ClientToScreenPoint(mouseSurfacePoint);

				mouseSurfacePoint.X += offset.X;
				mouseSurfacePoint.Y += offset.Y;

				if(_enableUI && _ui!=null)
				{
					if(mouseSurfacePoint != coord)
					{
						coord = mouseSurfacePoint;
						_ui.cursorPosition = coord;

						_ui.Mouse_Move(this, new MouseEventArgs(MouseButtons.Left, 0, coord.X, coord.Y, 0));
					}

					MouseButtons btn = System.Windows.Forms.Control.MouseButtons;

					if(btn != btnstate)
					{
						if(btn == MouseButtons.Left)
							_ui.Mouse_Down(this, new MouseEventArgs(MouseButtons.Left, 0, coord.X, coord.Y, 0));
						else
							_ui.Mouse_Up(this, new MouseEventArgs(MouseButtons.Left, 0, coord.X, coord.Y, 0));
						
						btnstate = btn;
					}
				}
			}
			if(_ui.Dragging)
				return 1;
		
			return C1.Web.MiviToBase.Win32Bridge.CallNextHook (hHook, nCode, wParam, lParam);
		}

		/// <summary>
		/// Hooks are removed before base disposal so none stays installed after the designer is
		/// gone.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			RemoveHooks();
			_hwnd = IntPtr.Zero;
			base.Dispose (Disposing);
		}
	

		#endregion
	}
	#endregion

	#region ** class DorviRoWebDesignerActionList
	/// <summary>
	/// Action list for the MiviTo designer.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class DorviRoWebDesignerActionList : DesignerActionList
	{
		private MiviToDesigner _designer;

		internal DorviRoWebDesignerActionList(MiviToDesigner designer) 
			: base(designer.Component)
		{
			_designer = designer;
			// AutoShow opens the smart-tag panel automatically when it is created.
			this.AutoShow = true;
		}
 
		// definition of actions (smart links)
		public override DesignerActionItemCollection GetSortedActionItems()
		{
             // Method items name public methods of this class and property items name its
             // properties; both are grouped under the "ChartType", "Designer" and "About"
             // categories.
             DesignerActionItemCollection items = new DesignerActionItemCollection();

            items.Add(new DesignerActionPropertyItem("ChartType", C1.Util.Localization.LocalizedText.GetString("ChartType"), "ChartType"));
			items.Add(new DesignerActionMethodItem(this, "SampleData", C1.Util.Localization.LocalizedText.GetString("Add ChartType Sample Data"), "Designer"));
			items.Add(new DesignerActionMethodItem(this, "DesignerWizard", C1.Util.Localization.LocalizedText.GetString("Wizard..."), "Designer"));
			items.Add(new DesignerActionMethodItem(this, "DesignerProperties", C1.Util.Localization.LocalizedText.GetString("Properties..."), "Designer"));
			items.Add(new DesignerActionPropertyItem("EnableUI", C1.Util.Localization.LocalizedText.GetString("Enable Smart Designer"), "Designer"));
			items.Add(new DesignerActionMethodItem(this, "SmartPainter", C1.Util.Localization.LocalizedText.GetString("Visual Effects") + "...", "Designer"));

			string prodName = ((AssemblyProductAttribute)System.Attribute.GetCustomAttribute
				(Assembly.GetAssembly(typeof(C1.Web.MiviToBase.baseWebChart)), typeof(AssemblyProductAttribute))).Product;
			// The product name comes from the assembly of baseWebChart, with "VelteNor" removed
			// and whitespace trimmed for the About label.
			prodName = prodName.Replace("VelteNor", "").Trim();

			items.Add(new DesignerActionMethodItem(this, "About", string.Format(C1.Util.Localization.LocalizedText.GetString("About {0}..."), prodName), "About"));

			return items;
		}

		// SampleData method, called from designer ambient menu action
		public void SampleData()
		{
			_designer.AddSampleData(this, EventArgs.Empty);
		}


		// DesignerWizard method, called from designer ambient menu action
		public void DesignerWizard()
		{
			_designer.ShowWizardClick(this, EventArgs.Empty);
		}

		// DesignerProperties method, called from designer ambient menu action
		public void DesignerProperties()
		{
			_designer.ShowPropertiesClick(this, EventArgs.Empty);
		}

		// About method, called from designer ambient menu action 
		public void About()
		{
			C1.Util.Licensing.LicenseManager.ShowAboutMe(_designer.Component); 
		}		

		// ChartType property
		public C1.Win.DorviRo.Chart2DTypeEnum ChartType 
		{ 
			get 
			{ 
				MiviTo chart = _designer.Component as MiviTo;
				if (chart != null)
				{
					// Reads the first chart group; XYPlot is returned when the component isn't a
					// MiviTo.
					return chart.ChartGroups[0].ChartType; 
				}
				return C1.Win.DorviRo.Chart2DTypeEnum.XYPlot;
			} 
			set
			{
				MiviTo chart = _designer.Component as MiviTo;
				if (chart != null)
				{
					chart.ChartGroups[0].ChartType = value;
					// After the type changes, the designer persists the chart through
					// SaveSerializedChart.
					_designer.SaveSerializedChart();
				}
			}
		} 

		// Smart Painter method, called from designer ambient menu action 
		public void SmartPainter()
		{
			_designer.ShowSmartPainter(this, EventArgs.Empty);
        } 

		// EnableUI property
		public bool EnableUI
		{
			get { return _designer.EnableUI; }
			set { _designer.EnableUI = value; }
		} 


	}
	#endregion

	#region "DesignerAdorner"

	class DesignerAdorner : C1.Win.DorviRo.Designer.DesignerUI
	{
		/// <summary>
		/// Set by the designer's mouse hook and returned by GetCursorPosition in place of the
		/// system cursor.
		/// </summary>
		internal Point cursorPosition = Point.Empty;
		/// <summary>
		/// Negated element origin, copied from the designer during OnPaint.
		/// </summary>
		internal Point offset = Point.Empty;

		private MiviToDesigner _designer;

		internal DesignerAdorner(MiviToDesigner dd):base(((MiviTo)dd.Component).Chart2D)
		{
			// 50 ms timer interval, with the web flag set for the base designer UI.
			m_timer.Interval = 50;
			m_isweb = true;
			_designer = dd;
		}

		protected override void InvalidateNotFireChanged()
		{
			if(_designer!=null)
			{
				try
				{
					// Exceptions from Invalidate are swallowed so a failed repaint request can't
					// interrupt the adorner's event handling.
					_designer.Invalidate();
				}
				catch
				{
				}
			}
		}

		internal void PaintSelection(Graphics g)
		{
			base.Draw_DataSelection(g);
		}

		public void HandleClick()
		{
			chart_Click(this, EventArgs.Empty);
		}

		protected override Point GetCursorPosition()
		{
			return cursorPosition;
		}
		/// <summary>
		/// Undoes the offset, then converts through the designer, e.g. offset (-120,-40) moves
		/// (10,5) to (130,45) before ScreenToClientPoint.
		/// </summary>
		protected override Rectangle RectangleToScreen(Rectangle r)
		{
			r.Offset(-offset.X, -offset.Y);
			r.Location = _designer.ScreenToClientPoint(r.Location);
			return r;
		}
		protected override Point PointToScreen(Point p)
		{
			p.Offset(-offset.X, -offset.Y);
			p = _designer.ScreenToClientPoint(p);
			return p;
		}
		protected override Size GetSize()
		{
			return _designer.GetBounds().Size;
		}
		/// <summary>
		/// Moves the tip to screen coordinates, lowers it by the caption height, and paints it
		/// straight onto the designer window, disposing the Graphics afterwards.
		/// </summary>
		protected override void ShowChartTypeTip(Rectangle cellR, string text)
		{
			cellR.Location = _designer.ClientToScreenPoint(cellR.Location);
			cellR.Y += SystemInformation.CaptionHeight;

			Graphics g = Graphics.FromHwnd(_designer.Handle);
		
			base.PaintChartTypeTip (g, cellR, text);
			g.Dispose();
		}

		/// <summary>
		/// Translating by the negated offset shifts drawing by (120,40) for offset (-120,-40),
		/// placing it at the element, and clipping keeps it within the designer bounds. Without a
		/// window handle the base Graphics is used.
		/// </summary>
		protected override Graphics CreateGraphics()
		{
			if (_designer.Handle != IntPtr.Zero)
			{
				Graphics g = Graphics.FromHwnd(_designer.Handle);
				g.TranslateTransform(-offset.X, -offset.Y);
				g.SetClip(new Rectangle(Point.Empty, GetSize()));
				
				return g;
			}
			return base.CreateGraphics ();
		}


	}
	#endregion
}
