/*
 * Design-time support for web chart controls: it registers verbs that load, save, reset and edit a
 * chart, draws the chart on the design surface, and keeps the project's web.config registering the
 * chart's HTTP handler. The update flag gates ChartChanged, so edits made by the designer itself
 * (loading, resetting, rendering) raise no extra change notifications, and each such block sets it
 * back to true afterward. GetDesignTimeHtml runs the chart's first-time initialization. When
 * images render through an HTTP handler and the serializer has not loaded, it offers once to
 * register the handler, first through the configuration API and then by editing the file's XML for
 * the integrated pipeline. Derived designers supply file loading and saving, the wizard, the
 * property pages and the mouse hook procedure. SetHooks and RemoveHooks only act once _hwnd holds
 * a window handle.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;

namespace C1.Web.MiviToBase
{
	using C1.Util.Localization;
	using C1.Util.Licensing;

	/// <summary>
	/// Abstract base shared by the chart designers; the abstract members are the points where
	/// derived designers plug in chart-specific dialogs, file formats and mouse handling.
	/// </summary>
	public abstract class baseChartDesigner : DataBoundControlDesigner
	{
		/// <summary>
		/// When false, ChartChanged raises no change notification. It is cleared around
		/// designer-driven edits and rendering and restored afterward, and Dispose leaves it false.
		/// </summary>
		private bool update = true;
		/// <summary>
		/// Cleared the first time AddHttpHandlerToWebConfigDlg runs, so the web.config prompt
		/// appears at most once per designer instance.
		/// </summary>
		private bool showHttpHandlerDlg = true;
		/// <summary>
		/// The designed component as a baseWebChart, bound in Initialize; it stays null when the
		/// component is another type.
		/// </summary>
		private baseWebChart webchart;

		/// <summary>
		/// Prefix for ids built by getId, filled from the current tick count on first use and then
		/// kept.
		/// </summary>
		private string _id = string.Empty;
		/// <summary>
		/// Upper bound for _imgid before getId wraps it back to zero.
		/// </summary>
		private int _maximages = 20;
		/// <summary>
		/// Set by GetDesignTimeHtml on the render that completed the chart's initialization; HasUI
		/// then reports false, which suppresses the hint box for that paint.
		/// </summary>
		private bool _useNoUI = false;
		/// <summary>
		/// Suffix counter for getId; it runs 0 through _maximages inclusive, which gives 21
		/// distinct values with the default of 20.
		/// </summary>
		private int _imgid = 0;
		/// <summary>
		/// Cached result of CreateActionList, filled on the first ActionLists read that gets a
		/// non-null list.
		/// </summary>
		private DesignerActionList _actionList;

		// mouse hooks
		protected bool _enableUI = true;
		/// <summary>
		/// Window the hooks and coordinate conversions work against; while it is zero, SetHooks and
		/// RemoveHooks do nothing and ClientToScreen and ScreenToClient return points unchanged.
		/// </summary>
		protected IntPtr _hwnd = IntPtr.Zero;
		/// <summary>
		/// Point tested against GetBounds in CallWndHookProc to decide whether to force the arrow
		/// cursor.
		/// </summary>
		protected Point coord = Point.Empty;
		protected Point offset = Point.Empty;

		/// <summary>
		/// Delegates kept in fields so they stay referenced while the native hooks installed by
		/// SetHooks call them; if the garbage collector reclaimed them, the hooks would call into
		/// freed code.
		/// </summary>
		internal Win32.HookProc MouseHookProcedure;
		internal Win32.HookProc CallWndHookProcedure;
		/// <summary>
		/// Handles returned by SetWindowsHookCurrentThreadEx; zero means not installed, and
		/// RemoveHooks relies on that.
		/// </summary>
		protected int hHook = 0;
		protected int hCallWndHook = 0;

		#region Constructor

		public baseChartDesigner()
			: base()
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Filter shared by the open and save dialogs in doLoad and doSave; it is empty here, and
		/// derived designers can override it to list chart file types.
		/// </summary>
		protected virtual string Filter
		{
			get
			{
				return string.Empty;
			}
		}

		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		[Obsolete("The recommended alternative is SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true). http://go.microsoft.com/fwlink/?linkid=14202")]
		public override bool DesignTimeHtmlRequiresLoadComplete
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The setter discards assignments, so the property always reads true.
		/// </summary>
		[Obsolete("Use of this property is not recommended because code serialization is not supported. http://go.microsoft.com/fwlink/?linkid=14202")]
		public override bool ShouldCodeSerialize
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// Renders with update off so that changes made during rendering raise no component-changed
		/// events. If the base rendering throws, the placeholder from GetEmptyDesignTimeHtml is
		/// returned, and the finally block restores update either way.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			_useNoUI = false;
			// Setting m_initCompleted makes this block run once per chart; _useNoUI then hides the
			// hint box for this render.
			if (webchart != null && !webchart.m_initCompleted)
			{
				webchart.m_initCompleted = true;
				webchart.UpdateChartInternal();
				_useNoUI = true;
			}
			// The prompt is offered only when the chart renders images through an HTTP handler,
			// its serializer has not loaded, and the prompt has not been shown before.
			if (webchart != null && !webchart._serializer.Loaded && showHttpHandlerDlg && webchart._rendermethod == ImageRenderMethodEnum.HttpHandler)
			{
				AddHttpHandlerToWebConfigDlg();
			}
			update = false;
			try
			{
				return base.GetDesignTimeHtml();
			}
			catch
			{
				return GetEmptyDesignTimeHtml();
			}
			finally
			{
				update = true;
			}
		}

		/// <summary>
		/// Also returned by GetDesignTimeHtml when the base rendering throws.
		/// </summary>
		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("MiviTo control");
		}

		/// <summary>
		/// The exception is not shown; the placeholder always carries the same localized message.
		/// </summary>
		protected override string GetErrorDesignTimeHtml(System.Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml(C1Localizer.GetString("There was an error rendering the control.<br>Check to make sure all properties are valid."));
		}

		#endregion

		#region Public (internal) Methods

		/// <summary>
		/// Lets chart code report a change without sender or arguments; the same update and m_init
		/// gates apply as in ChartChanged.
		/// </summary>
		internal void OnChartChanged()
		{
			ChartChanged(null, null);
		}

		/// <summary>
		/// Raises ComponentChanged only when update is true and the component is a baseWebChart
		/// outside its m_init phase, so edits made during designer operations or chart
		/// initialization add no notification.
		/// </summary>
		protected void ChartChanged(object sender, System.EventArgs e)
		{
			if (update && this.Component is baseWebChart && !((baseWebChart)this.Component).m_init)
			{
				TryRaiseComponentChanged();
			}
		}

		#endregion

		#region Handlers

		private void doAbout(object sender, System.EventArgs e)
		{
			ProviderInfo.ShowAboutBox(this);
		}

		// Opens The File dialog and lets the user select a chart file
		// then loads the chart from the selected file.
		protected internal void doLoad(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = Filter;
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
			dlg.Title = C1Localizer.GetString("Load chart description from file");

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Changing is raised before the load and Changed in finally, so the pair stays
				// balanced even when loadFromFile throws; meanwhile update is false, so
				// ChartChanged adds none of its own.
				TryRaiseComponentChanging();
				update = false;
				try
				{
					string loadImages = C1Localizer.GetString("Load Chart and Images... ");
					// The images variant is told apart by the text of the sending verb, so sender
					// must be a DesignerVerb; text without the localized 'Load Chart and Images...
					// ' string loads the chart without images.
					bool withImages = ((DesignerVerb)sender).Text.Contains(loadImages);
					loadFromFile(dlg.FileName, withImages);
				}
				finally
				{
					update = true;
					TryRaiseComponentChanged();
				}
			}
		}

		// Opens The File dialog and lets the user select a file
		// to save the chart into.
		protected internal void doSave(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = Filter;
			dlg.FilterIndex = 1;
			dlg.RestoreDirectory = true;
			dlg.Title = C1Localizer.GetString("Save chart description to file");

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				string saveImages = C1Localizer.GetString("Save Chart and Images... ");
				// The same verb-text test as in doLoad decides whether images are saved as well;
				// saving raises no component change events.
				bool withImages = ((DesignerVerb)sender).Text.Contains(saveImages);
				saveToFile(dlg.FileName, withImages);
			}
		}

		// shows the UI for checking with the user if they
		// really want to do something that will remove current data
		// from the chart.
		protected internal bool CheckWithUser()
		{
			// Modal Yes/No prompt; the result is true only for Yes.
			DialogResult res = System.Windows.Forms.MessageBox.Show(
				C1Localizer.GetString("Current data will be lost. Continue?"),
				C1Localizer.GetString("Warning"),
				MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
			return (res == System.Windows.Forms.DialogResult.Yes);
		}

		/// <summary>
		/// Shared body of both reset verbs. It does nothing without a chart or when the user
		/// declines; otherwise it clears the chart, optionally fills it with default data, and
		/// forces it visible and enabled. Changing and Changed wrap the whole edit, and update is
		/// false during Reset, so ChartChanged adds no notifications of its own.
		/// </summary>
		private void _doReset(object sender, System.EventArgs e, bool withDefaults)
		{
			if (webchart == null)
				return;

			if (CheckWithUser())
			{
				TryRaiseComponentChanging();
				update = false;
				webchart.Reset();
				if (withDefaults)
					webchart._setDefaultData();
				update = true;
				webchart.Visible = true;
				webchart.Enabled = true;
				TryRaiseComponentChanged();
			}
		}

		private void doReset(object sender, System.EventArgs e)
		{
			_doReset(sender, e, false);
		}

		private void doResetToDefault(object sender, System.EventArgs e)
		{
			_doReset(sender, e, true);
		}

		#endregion

		#region HttpHandler handling

		/// <summary>
		/// Describes one handler 'add' entry and merges it directly into a web.config XML file.
		/// Under system.webServer/handlers the entry carries name and preCondition, and under
		/// system.web/httpHandlers only path, verb and type. The defaults are preCondition
		/// integratedMode and verb *.
		/// </summary>
		internal class handlerInfoForIIS7x
		{
			public handlerInfoForIIS7x()
			{
				PreConditionAtt = "integratedMode";
				VerbAtt = "*";
			}
			public string NameAtt { get; set; }
			public string PathAtt { get; set; }
			public string VerbAtt { get; set; }
			public string TypeAtt { get; set; }
			public string PreConditionAtt { get; set; }

			/// <summary>
			/// Builds the type attribute from the full type name plus the assembly's simple name;
			/// for an assembly full name 'Lib, Version=..., Culture=..., PublicKeyToken=...' and
			/// type A.B.H it gives 'A.B.H, Lib', so version and key are dropped.
			/// </summary>
			public void SetType(Type type)
			{
				string fn = type.Assembly.FullName;
				fn = type.FullName + ", " + fn.Substring(0, fn.IndexOf(','));
				TypeAtt = fn;
			}

			// cache this info to save some cycles
			int _iisVersion = 0;
			string _iisPath = null;
			/// <summary>
			/// Reads the IIS major version and install path from the InetStp key under LocalMachine
			/// once. A value of 0 means not read yet and -1 means the key is missing or reading
			/// failed, so later calls skip the registry. A key without MajorVersion yields 1, and a
			/// value that fails the int cast is caught and treated as missing.
			/// </summary>
			void GetIISInfo()
			{
				if (_iisVersion == 0)
				{
					try
					{
						using (Microsoft.Win32.RegistryKey keyInstalledFeature = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
						{
							if (keyInstalledFeature != null)
							{
								_iisVersion = (int)keyInstalledFeature.GetValue("MajorVersion", 1);
								_iisPath = keyInstalledFeature.GetValue("InstallPath", null) as string;
							}
						}
					}
					catch
					{
						_iisVersion = -1;
						_iisPath = null;
					}
					if (_iisVersion == 0) // no IIS installed
						_iisVersion = -1;
				}
			}
			/// <summary>
			/// True when the installed IIS major version is 7 or higher; false when IIS is absent
			/// or the read failed (-1).
			/// </summary>
			public bool IsIIS7x
			{
				get
				{
					GetIISInfo();
					return _iisVersion >= 7;
				}
			}

			/// <summary>
			/// Fills name and path from aspxName, then merges the entry into webConfigPath. A null
			/// path, or any exception from loading, editing or saving, gives false. Otherwise the
			/// result is AddToConfigFile's, which is true once a configuration root was found, even
			/// if nothing changed.
			/// </summary>
			public static bool ProcessIIS7(string webConfigPath, string aspxName, string verb, string handlerType)
			{
				handlerInfoForIIS7x hndInfo7x1 = new handlerInfoForIIS7x();
				hndInfo7x1.PathAtt = hndInfo7x1.NameAtt = aspxName;
				hndInfo7x1.VerbAtt = verb;
				hndInfo7x1.TypeAtt = handlerType;
				bool changedConfigFile = false;
				// write to config file
				if (webConfigPath != null)
				{
					try
					{
						changedConfigFile = hndInfo7x1.AddToConfigFile(webConfigPath);
					}
					catch
					{
					}
				}
				return changedConfigFile;
			}

			System.Xml.XmlAttribute MakeAttribute(System.Xml.XmlDocument xdoc, string attributeName, string attributeValue)
			{
				System.Xml.XmlAttribute xa = xdoc.CreateAttribute(attributeName);
				xa.Value = attributeValue;
				return xa;
			}

			/// <summary>
			/// Returns null when xeHandlers already holds a matching 'add' element; otherwise it
			/// returns a new detached element that the caller must append. Matching compares path
			/// and verb, plus name and preCondition when addIIS7 is set; type is never compared.
			/// Example: with addIIS7 false, an existing add with path x.aspx, verb * and a
			/// different type makes this return null for x.aspx and *.
			/// </summary>
			public System.Xml.XmlElement CreateAddElement(System.Xml.XmlDocument xdoc, System.Xml.XmlElement xeHandlers, bool addIIS7)
			{
				// loop over all of "system.webServer/handlers" and if the "add" element
				// with a particular "path" already exists, return null
				if (xeHandlers.HasChildNodes)
				{
					foreach (System.Xml.XmlNode xn in xeHandlers.ChildNodes)
					{
						if (xn.LocalName == "add" && xn.NodeType == System.Xml.XmlNodeType.Element)
						{
							System.Xml.XmlAttributeCollection atts = xn.Attributes;
							if (addIIS7)
							{
								// for IIS7, require the name to match
								if (atts["name"] == null || atts["name"].Value != NameAtt)
									continue;
							}
							if (atts["path"] == null || atts["path"].Value != PathAtt)
								continue;
							if (atts["verb"] == null || atts["verb"].Value != VerbAtt)
								continue;
							if (addIIS7)
							{
								// for IIS7, require the preCondition to match
								if (atts["preCondition"] == null || atts["preCondition"].Value != PreConditionAtt)
									continue;
							}
							return null;
						}
					}
				}
				System.Xml.XmlElement xe = xdoc.CreateElement("add");
				if (addIIS7)
				{
					xe.Attributes.Append(MakeAttribute(xdoc, "name", NameAtt));
				}
				xe.Attributes.Append(MakeAttribute(xdoc, "path", PathAtt));
				xe.Attributes.Append(MakeAttribute(xdoc, "verb", VerbAtt));
				xe.Attributes.Append(MakeAttribute(xdoc, "type", TypeAtt));
				if (addIIS7)
				{
					xe.Attributes.Append(MakeAttribute(xdoc, "preCondition", PreConditionAtt));
				}
				return xe;
			}

			/// <summary>
			/// Returns null if any child of xeWebServer has local name 'validation'; otherwise a
			/// detached validation element with validateIntegratedModeConfiguration set to false. A
			/// null xeWebServer always gets a new element.
			/// </summary>
			System.Xml.XmlElement CreateValidationElement(System.Xml.XmlDocument xdoc, System.Xml.XmlElement xeWebServer)
			{
				// if a "validation" element already exists, return null
				if (xeWebServer != null && xeWebServer.HasChildNodes)
				{
					foreach (System.Xml.XmlNode xn in xeWebServer.ChildNodes)
					{
						if (xn.LocalName == "validation")
							return null;
					}
				}
				System.Xml.XmlElement xe = xdoc.CreateElement("validation");
				xe.Attributes.Append(MakeAttribute(xdoc, "validateIntegratedModeConfiguration", "false"));
				return xe;
			}

			/// <summary>
			/// Finds the first child element named handlerName or creates it, appending it when
			/// append is true and inserting it as first child otherwise. On an empty parent
			/// FirstChild is null and InsertBefore adds at the end, so the result is always
			/// attached to xeHandlerParent.
			/// </summary>
			public System.Xml.XmlElement CreateHandlerElement(System.Xml.XmlDocument xdoc, System.Xml.XmlElement xeHandlerParent, string handlerName, bool append)
			{
				// system.webServer/handlers or system.web/httpHandlers node, creating it if necessary
				System.Xml.XmlElement xeHandler = null;
				if (xeHandlerParent.HasChildNodes)
				{
					foreach (System.Xml.XmlNode xn in xeHandlerParent.ChildNodes)
					{
						if (xn.LocalName == handlerName && xn.NodeType == System.Xml.XmlNodeType.Element)
						{
							xeHandler = xn as System.Xml.XmlElement;
							break;
						}
					}
				}
				if (xeHandler == null)
				{
					xeHandler = xdoc.CreateElement(handlerName);
					if (append)
						xeHandlerParent.AppendChild(xeHandler);
					else
						xeHandlerParent.InsertBefore(xeHandler, xeHandlerParent.FirstChild);
				}
				return xeHandler;
			}

			/// <summary>
			/// Loads the file, takes the first configuration element in the document, and makes
			/// sure system.webServer and system.web exist as its direct children. It then adds the
			/// handler entry to each and a validation element to system.webServer. The file is
			/// saved only when something was added. The result is true whenever a configuration
			/// element was found, and Load or Save exceptions reach the caller.
			/// </summary>
			public bool AddToConfigFile(string configFile)
			{
				bool fResult = false;
				bool fChanged = false;
				System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
				xdoc.Load(configFile);
				System.Xml.XmlNodeList xnlConfigList = xdoc.GetElementsByTagName("configuration");
				if (xnlConfigList == null || xnlConfigList.Count == 0)
					return false; // should never happen
				System.Xml.XmlNode xn = xnlConfigList[0];
				System.Xml.XmlElement wwwsvr = null;
				System.Xml.XmlElement httpHndrs = null;
				// Only direct children are searched; if a name occurs twice, the last one wins.
				foreach (System.Xml.XmlNode xnChild in xn.ChildNodes)
				{
					switch (xnChild.LocalName)
					{
						case "system.webServer":
							wwwsvr = xnChild as System.Xml.XmlElement;
							break;
						case "system.web":
							httpHndrs = xnChild as System.Xml.XmlElement;
							break;
					}
				}
				// Create <system.webServer>
				if (wwwsvr == null)
				{
					// A new system.webServer gets modules and validation at once, so the later
					// CreateValidationElement call finds validation and adds no second one.
					System.Xml.XmlElement xeModules = xdoc.CreateElement("modules");
					xeModules.Attributes.Append(MakeAttribute(xdoc, "runAllManagedModulesForAllRequests", "true"));
					System.Xml.XmlElement xeValidation = CreateValidationElement(xdoc, null);

					wwwsvr = xdoc.CreateElement("system.webServer");
					wwwsvr.AppendChild(xeModules);
					wwwsvr.AppendChild(xeValidation);
					xn.AppendChild(wwwsvr);
					fChanged = true;
				}
				// create <system.web>
				if (httpHndrs == null)
				{
					httpHndrs = xdoc.CreateElement("system.web");
					xn.AppendChild(httpHndrs);
					fChanged = true;
				}

				// Never null at this point after the block above. handlers goes after any existing
				// children of system.webServer, while httpHandlers below becomes the first child
				// of system.web.
				if (wwwsvr != null)
				{
					// Create <system.webServer><handlers>
					System.Xml.XmlElement httpHndrsSub = CreateHandlerElement(xdoc, wwwsvr, "handlers", true);
					System.Xml.XmlElement wwwsvrSub = CreateAddElement(xdoc, httpHndrsSub, true);
					if (wwwsvrSub != null)
					{
						fChanged = true;
						httpHndrsSub.AppendChild(wwwsvrSub);
					}

					System.Xml.XmlElement vld = CreateValidationElement(xdoc, wwwsvr);
					if (vld != null)
					{
						fChanged = true;
						wwwsvr.AppendChild(vld);
					}
					fResult = true; // signal success
				}
				if (httpHndrs != null)
				{
					// Create <system.web><httpHandlers>
					System.Xml.XmlElement wwwsvrSub = CreateHandlerElement(xdoc, httpHndrs, "httpHandlers", false);
					System.Xml.XmlElement httpHndrsSub = CreateAddElement(xdoc, wwwsvrSub, false);
					if (httpHndrsSub != null)
					{
						fChanged = true;
						wwwsvrSub.AppendChild(httpHndrsSub);
					}
					fResult = true; // signal success
				}

				// only update the file if changed
				if (fChanged)
					xdoc.Save(configFile);
				return fResult;
			}
		}

		/// <summary>
		/// Clearing the flag before the lookup also means that, once the handler is found
		/// registered, later renders skip both the lookup and the prompt.
		/// </summary>
		private void AddHttpHandlerToWebConfigDlg()
		{
			// prevent infinite loop and removes overhead due to VS 2005 beta calling GetHTML more than once
			showHttpHandlerDlg = false;
			// if an http handler is not in the current project's web.config, ask the user whether to add it
			if (!HasHttpHandlerInWebConfig())
			{
				DialogResult res = System.Windows.Forms.MessageBox.Show(
					C1Localizer.GetString("Do you want to add HttpHandler to web.config?"),
					C1Localizer.GetString("Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
				// add http handler to web.config
				if (res == System.Windows.Forms.DialogResult.Yes)
				{
					AddHttpHandlerToWebConfig();
				}
			}
		}

		/// <summary>
		/// Opens the project's web configuration read-only through IWebApplication and looks for
		/// the chart's handler action in system.web/httpHandlers only. A missing service,
		/// configuration or section gives false. It is called only from GetDesignTimeHtml, where
		/// webchart is set.
		/// </summary>
		private bool HasHttpHandlerInWebConfig()
		{
			IWebApplication webApp = (IWebApplication)GetService(typeof(IWebApplication));
			if (webApp != null)
			{
				System.Configuration.Configuration config = webApp.OpenWebConfiguration(true);
				if (config != null)
				{
					System.Web.Configuration.HttpHandlersSection section
						= (System.Web.Configuration.HttpHandlersSection)config.GetSection("system.web/httpHandlers");
					if (section != null && section.Handlers.IndexOf(webchart.getHttpHandlerAction()) >= 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Opens the configuration writable, creates the system.web group and the httpHandlers
		/// section if missing, adds the chart's handler action if absent, and saves in Minimal
		/// mode. It then edits the saved file's XML through handlerInfoForIIS7x to add the
		/// system.webServer entry, skipped when the file is missing or read-only. The action comes
		/// from webchart, so a chart must be bound.
		/// </summary>
		private void AddHttpHandlerToWebConfig()
		{
			IWebApplication webApp = (IWebApplication)GetService(typeof(IWebApplication));
			if (webApp != null)
			{
				System.Configuration.Configuration config = webApp.OpenWebConfiguration(false);
				System.Web.Configuration.HttpHandlerAction action = webchart.getHttpHandlerAction();

				if (config != null)
				{
					System.Web.Configuration.HttpHandlersSection section
						= (System.Web.Configuration.HttpHandlersSection)config.GetSection("system.web/httpHandlers");
					if (section == null)
					{
						section = new System.Web.Configuration.HttpHandlersSection();
						System.Configuration.ConfigurationSectionGroup secgroup = config.GetSectionGroup("system.web");
						if (secgroup == null)
						{
							secgroup = new System.Configuration.ConfigurationSectionGroup();
							config.SectionGroups.Add("system.web", secgroup);
						}
						secgroup.Sections.Add("httpHandlers", section);
					}
					// IndexOf keeps repeated runs of the verb from writing the file again when the
					// entry already exists.
					if (section.Handlers.IndexOf(action) < 0)
					{
						section.Handlers.Add(action);
						config.Save(System.Configuration.ConfigurationSaveMode.Minimal);
					}
					// next, make sure that a copy of the web.config has the appropriate settings for IIS7x
					// true also implies the web site is not read-only
					if (config.FilePath != null)
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(config.FilePath);
						if (fi.Exists && (fi.Attributes & System.IO.FileAttributes.ReadOnly) == 0)
						{
							// The merge reads the file just saved, so CreateAddElement finds the
							// system.web entry written above (same path and verb) and adds only
							// the system.webServer entry.
							handlerInfoForIIS7x.ProcessIIS7(config.FilePath, action.Path, action.Verb, action.Type);
						}
					}
				}
			}
		}

		private void doHttpHandlerToWebConfig(object sender, System.EventArgs e)
		{
			AddHttpHandlerToWebConfig();
		}
		#endregion

		#region Abstract methods
		protected abstract void loadFromFile(string fn, bool withImages);

		protected abstract void saveToFile(string fn, bool withImages);

		protected abstract void showWizard();

		protected abstract void showProperties();

		/// <summary>
		/// Receives the WH_MOUSE hook callbacks installed by SetHooks; its return value goes back
		/// to Windows.
		/// </summary>
		protected abstract int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam);
		#endregion

		#region Dialogs handlers

		/// <summary>
		/// The Changing and Changed pair is raised before the dialog opens, not around it.
		/// </summary>
		internal void doWizard(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();
			TryRaiseComponentChanged();
			showWizard();
		}

		// show the standard property grid with chart's properties
		internal void doPropPages(object sender, System.EventArgs e)
		{
			TryRaiseComponentChanging();
			TryRaiseComponentChanged();
			this.showProperties();
		}

		#endregion

		#region Id generation

		/// <summary>
		/// Returns ids built from the tick-stamped prefix and a counter suffix. The prefix is fixed
		/// on the first call, so ids repeat once the counter wraps. Example: calls 1 to 21 give
		/// suffixes 0 to 20, and on call 22 _imgid is 21, above 20, so the suffix is 0 again.
		/// </summary>
		private string getId()
		{
			if (_id == string.Empty)
				_id = string.Format("{0}_{1:x}", "c1cd_", DateTime.Now.Ticks);

			if (_imgid > _maximages)
				_imgid = 0;

			string result = string.Format("{0}_{1}", this._id, this._imgid);
			this._imgid++;
			return result;
		}
		#endregion

		#region IDesigner overrides

		/// <summary>
		/// Clearing update first keeps ChartChanged from raising notifications while the designer
		/// is being torn down.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			this.update = false;
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Registers the designer verbs in menu order, enables custom painting, restores EnableUI
		/// from DesignerState and binds webchart when the component is a baseWebChart. The About
		/// verb's text uses the chart assembly's product name with a fixed word removed and the
		/// result trimmed, so that assembly must carry an AssemblyProductAttribute.
		/// </summary>
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			String s = ((System.Reflection.AssemblyProductAttribute)System.Attribute.GetCustomAttribute(
				System.Reflection.Assembly.GetAssembly(typeof(baseWebChart)),
				typeof(System.Reflection.AssemblyProductAttribute))).Product;
			s = s.Replace("VelteNor", "").Trim();
			this.Verbs.Add(new DesignerVerb(String.Format(C1Localizer.GetString("About {0}..."), s), new EventHandler(doAbout)));
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Chart Wizard... "), new EventHandler(doWizard)));
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Load Chart... "), new EventHandler(doLoad)));
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Save Chart... "), new EventHandler(doSave)));
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Chart Properties... "), new EventHandler(doPropPages)));

			this.SetViewFlags(ViewFlags.CustomPaint, true);
			this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
			// Read here as well as in the EnableUI getter, so OnPaint, which reads the field, sees
			// the stored value before the property is first used.
			object o1 = this.DesignerState["EnableUI"];
			if (o1 != null)
				_enableUI = (bool)o1;

			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Add HttpHandler to web.config"), new EventHandler(doHttpHandlerToWebConfig)));
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Reset Chart..."), new EventHandler(doReset)));
			this.Verbs.Add(new DesignerVerb(C1Localizer.GetString("Reset To Default Chart..."), new EventHandler(doResetToDefault)));
			this.webchart = null;
			if (this.Component is baseWebChart)
			{
				webchart = (baseWebChart)this.Component;
				webchart.designerNag();
			}
		}

		/// <summary>
		/// Strips empty area elements and refreshes the serializer before the base class writes the
		/// markup, then restores the default elements, so the live chart keeps them but the markup
		/// does not. The first TagPrefixAttribute on the chart's assembly drives a rewrite of
		/// namespace-qualified MapArea names, e.g. namespace N with prefix p turns 'N.MapArea' into
		/// 'p:MapArea'.
		/// </summary>
		public override string GetPersistenceContent()
		{
			if (this.webchart != null)
			{
				this.webchart._areas.removeEmptyElements();
				this.webchart.UpdateSerializer();
			}

			// auto-replacing map areas for nested object to fix Namespace issue
			string designSource = base.GetPersistenceContent();
			if (designSource != null)
			{
				object[] attrs = webchart.GetType().Assembly.GetCustomAttributes(typeof(System.Web.UI.TagPrefixAttribute), true);
				if (attrs != null && attrs.Length > 0)
				{
					System.Web.UI.TagPrefixAttribute t = (System.Web.UI.TagPrefixAttribute)attrs[0];
					if (designSource.IndexOf(t.NamespaceName + ".MapArea") >= 0)
					{
						designSource = designSource.Replace(t.NamespaceName + ".MapArea", t.TagPrefix + ":MapArea");
					}
				}
			}
			if (this.webchart != null)
			{
				this.webchart._areas.initDefaultElements();
			}
			return designSource;
		}

		/// <summary>
		/// Raises ComponentChanged with no member or values and swallows any exception, so callers
		/// can notify unconditionally; a failed notification goes unreported.
		/// </summary>
		internal void TryRaiseComponentChanged()
		{
			// bugfix 5074: forbidden changing component in VB.NET Framework 1.x
			try
			{
				RaiseComponentChanged(null, null, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Raises ComponentChanging for the whole component and swallows any exception, like
		/// TryRaiseComponentChanged.
		/// </summary>
		internal void TryRaiseComponentChanging()
		{
			// bugfix 5074: forbidden changing component in VB.NET Framework 1.x
			try
			{
				RaiseComponentChanging(null);
			}
			catch
			{
			}
		}


		/// <summary>
		/// Called from ActionLists; a non-null result is cached in _actionList, while a null result
		/// is requested again on each read.
		/// </summary>
		protected virtual DesignerActionList CreateActionList()
		{
			return null;
		}


		/// <summary>
		/// Builds a new collection on every read: the base lists first, then this designer's list.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection list = new DesignerActionListCollection();
				list.AddRange(base.ActionLists);
				if (_actionList == null)
					_actionList = this.CreateActionList();
				list.Add(_actionList);
				return list;
			}
		}

		/// <summary>
		/// Backed by DesignerState. The getter resynchronizes _enableUI from it, and the setter
		/// always stores the value but repaints only when it differs from the current field.
		/// </summary>
		internal bool EnableUI
		{
			get
			{
				object temp = this.DesignerState["EnableUI"];
				if (temp != null)
					_enableUI = (bool)temp;
				return _enableUI;
			}
			set
			{
				this.DesignerState["EnableUI"] = value;
				if (_enableUI != value)
				{
					_enableUI = value;
					this.Invalidate();
				}
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Stores the chart serialized to a string under DesignerState key 'Serializer', then
		/// raises a Changing/Changed pair; webchart must be bound.
		/// </summary>
		internal void UpdateChartDesignerState()
		{
			string state = webchart.SaveChartToString(true);
			this.DesignerState["Serializer"] = state;
			TryRaiseComponentChanging();
			TryRaiseComponentChanged();
		}
		#endregion

		#region hook impl

		internal IntPtr Handle
		{
			get
			{
				return _hwnd;
			}
		}

		/// <summary>
		/// Converts through _hwnd. The copy keeps pt unchanged if the native call fails, so without
		/// a handle or on failure the input comes back as is, e.g. (5,5) stays (5,5).
		/// </summary>
		internal Point ClientToScreen(Point pt)
		{
			if (_hwnd != IntPtr.Zero)
			{
				Point temppt = pt;
				bool result = Win32.ClientToScreen(_hwnd, ref temppt);
				if (result == true)
					pt = temppt;
			}
			return pt;
		}

		/// <summary>
		/// Inverse of ClientToScreen, with the same fallback of returning the input point
		/// unchanged.
		/// </summary>
		internal Point ScreenToClient(Point pt)
		{
			if (_hwnd != IntPtr.Zero)
			{
				Point temppt = pt;
				bool result = Win32.ScreenToClient(_hwnd, ref temppt);
				if (result == true)
					pt = temppt;
			}
			return pt;
		}

		/// <summary>
		/// Runs after each window procedure on this thread (WH_CALLWNDPROCRET). For WM_SETCURSOR
		/// sent to _hwnd while the UI is enabled, it sets the arrow cursor when coord lies inside
		/// the designer bounds. Every path ends in CallNextHookEx, so other hooks in the chain
		/// still run.
		/// </summary>
		protected int CallWndHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			// nCode must be >= 0 (this is required in the MSDN documentation for hook procedures)

			Win32.CWPRETSTRUCT msg = (Win32.CWPRETSTRUCT)(Win32.PtrToStructure(lParam,
				typeof(Win32.CWPRETSTRUCT)));
			if (nCode < 0)
			{
				// Just call the next hook
				//
				return Win32.CallNextHookEx(hCallWndHook, nCode, wParam, lParam);
			}

			// Win32 don't support event when mouse moves outer the
			// specified window, so hook is used instead
			if (this._enableUI && (IntPtr)msg.hwnd == _hwnd && msg.message == Win32.WM_SETCURSOR)
			{
				if (GetBounds().Contains(coord))
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
				}
			}
			return Win32.CallNextHookEx(hCallWndHook, nCode, wParam, lParam);
		}

		/// <summary>
		/// Does nothing without _hwnd. The call-window-return hook is installed only after the
		/// mouse hook succeeded, and each call replaces the handles stored in hHook and
		/// hCallWndHook.
		/// </summary>
		protected void SetHooks()
		{
			if (_hwnd != IntPtr.Zero)
			{
				MouseHookProcedure = new Win32.HookProc(this.MouseHookProc);
				hHook = Win32.SetWindowsHookCurrentThreadEx(
					Win32.WH_MOUSE, MouseHookProcedure);
				if (hHook == 0)
				{
					return;
				}
				CallWndHookProcedure = new Win32.HookProc(this.CallWndHookProc);
				hCallWndHook = Win32.SetWindowsHookCurrentThreadEx(
					Win32.WH_CALLWNDPROCRET, CallWndHookProcedure);
				if (hCallWndHook == 0)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Unhooks whichever hooks have nonzero handles and zeroes them, so a second call does
		/// nothing. If _hwnd is zero, nothing is removed.
		/// </summary>
		protected void RemoveHooks()
		{
			if (_hwnd != IntPtr.Zero)
			{
				if (hHook != 0)
				{
					Win32.UnhookWindowsHookEx(hHook);
					hHook = 0;
				}
				if (hCallWndHook != 0)
				{
					Win32.UnhookWindowsHookEx(hCallWndHook);
					hCallWndHook = 0;
				}
			}
		}

		/// <summary>
		/// Returns the case-insensitive position of the chart's ClientID in pageText, or -1 when
		/// absent; webchart must be bound.
		/// </summary>
		private int findControlTag(string pageText)
		{
			System.Web.UI.Control c = this.Component as System.Web.UI.Control;

			return pageText.IndexOf(this.webchart.ClientID,
				StringComparison.OrdinalIgnoreCase);
		}

		#endregion

		/// <summary>
		/// Draws the chart through WinChart into the designer bounds, then lets the base paint. It
		/// then overlays a rounded info-colored hint box at (10,10), sized to the measured message,
		/// when the UI is enabled, no hook window exists yet, Win32 reports Loaded and HasUI allows
		/// it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// update, clip and draw chart
			// treat the empty content of the webchart as not UI mode
			if (webchart != null && webchart.WinChart != null)
			{
				Rectangle rt = GetBounds();
				webchart.WinChart.Draw(e.Graphics, rt); // the chart base paints through Draw
			}

			base.OnPaint(e);

			if (_enableUI && _hwnd == IntPtr.Zero && Win32.Loaded && HasUI)
			{
				Graphics gr = e.Graphics;
				String message = C1Localizer.GetString("Click on chart\nto run SmartDesigner");
				SizeF size = gr.MeasureString(message, SystemFonts.DefaultFont);

				RectangleF msgRect = new RectangleF(10, 10, size.Width, size.Height);
				Utils.DrawRoundRectangle(gr, SystemBrushes.Info, SystemPens.InfoText, msgRect, 3);

				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					gr.DrawString(message, SystemFonts.DefaultFont, SystemBrushes.InfoText, msgRect, sf);
				}
			}
		}

		/// <summary>
		/// False right after first-time initialization. When IsVs2008Designer is false, it is also
		/// false if the design-time HTML element sits inside a td, table or panel element, found by
		/// loading the mshtml interop assembly by reflection and walking parentElement to the root.
		/// Otherwise true.
		/// </summary>
		protected virtual bool HasUI
		{
			get
			{
				if (_useNoUI)
					return false;

				if (!IsVs2008Designer(this))
				{
					object obj = Behavior.DesignTimeElement;
					if (obj != null)
					{
						// Load mshtml.IHTMLElement type
						System.Reflection.Assembly assembly = System.Reflection.Assembly.Load("Microsoft.mshtml");
						if (assembly != null)
						{
							String[] objType = new String[] { "td", "table", "panel" };

							// Get interface properties
							Type htmlElementType = assembly.GetType("mshtml.IHTMLElement");
							System.Reflection.PropertyInfo piParentElement = htmlElementType.GetProperty("parentElement");
							System.Reflection.PropertyInfo piTagName = htmlElementType.GetProperty("tagName");

							// The walk starts at the parent, so the element's own tag is never
							// tested. Tag names are lowercased before comparison, so 'TD' matches
							// td.
							obj = piParentElement.GetValue(obj, null);	// start with the parent element;
							while (obj != null)
							{
								String tagName = piTagName.GetValue(obj, null) as String;
								if (tagName != null)
								{
									tagName = tagName.ToLower();

									foreach (String s in objType)
									{
										if (tagName == s)
											return false;
									}
								}

								obj = piParentElement.GetValue(obj, null);
							}
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Reads the root component's IDictionaryService entry ExtenderControlFeaturesPresent. Only
		/// a true bool is cached in _isVs2008Designer, which lets later calls skip the lookups; a
		/// false or missing value is checked again on each call. A missing component, site, host,
		/// root or service gives false.
		/// </summary>
		internal static bool IsVs2008Designer(ControlDesigner designer)
		{
			bool isVs2008 = false;
			if (designer != null && designer.Component != null)
			{
				// check VS2008 designer state (VS2008 implements its own check):
				if (designer is baseChartDesigner && ((baseChartDesigner)designer)._isVs2008Designer)
				{
					isVs2008 = true;
				}
				else
				{
					ISite site = designer.Component.Site;
					if (site != null)
					{
						IDesignerHost dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
						if (dh != null)
						{
							IComponent rootComponent = dh.RootComponent;
							if (rootComponent != null)
							{
								ISite rootSite = rootComponent.Site;
								if (rootSite != null)
								{
									IDictionaryService dictService = (IDictionaryService)
										rootSite.GetService(typeof(IDictionaryService));
									if (dictService != null)
									{
										object value = dictService.GetValue("ExtenderControlFeaturesPresent");
										if (value != null && value is bool)
										{
											isVs2008 = (bool)value;
											if (isVs2008 && designer is baseChartDesigner)
											{
												((baseChartDesigner)designer)._isVs2008Designer = true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return isVs2008;
		}

		/// <summary>
		/// Set only by IsVs2008Designer, after the dictionary check has returned true.
		/// </summary>
		private bool _isVs2008Designer = false;
	}
}
