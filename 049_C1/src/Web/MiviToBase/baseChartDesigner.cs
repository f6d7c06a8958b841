/*
 * Provides design-time behaviour for chart controls derived from baseWebChart. It adds designer
 * verbs, renders the design-time preview and writes the chart state into page markup. The
 * allowDesignerLoad flag is cleared around rendering, loading, resetting and disposal, so chart
 * change events raised during those steps do not cause extra component-changed notifications. When
 * the chart renders through an HTTP handler, web.config is checked once and the user is offered
 * registration, done through the configuration API and then by editing the file's XML with the
 * nested HandlerConfigurator. Derived designers supply file loading and saving, the wizard, the
 * property editor and the mouse hook procedure.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.Configuration;
using System.Configuration;
using System.IO;
using Microsoft.Win32;
using C1.Util.Localization;
using C1.Util.Licensing;

namespace C1.Web.MiviToBase
{
	/// <summary>
	/// Abstract base designer; most members return or do nothing useful when the designed component
	/// is not a baseWebChart, because m_component then stays null.
	/// </summary>
	public abstract class baseChartDesigner : DataBoundControlDesigner
	{
		#region Fields
		/// <summary>
		/// Standard Win32 hook identifiers passed to SetWindowsHook by SetHooks.
		/// </summary>
		private const int WH_MOUSE = 7;
		private const int WH_CALLWNDPROCRET = 12;
		/// <summary>
		/// Standard Win32 message number that CallWndHookProc compares against the hooked message's
		/// flags.
		/// </summary>
		private const uint WM_SETCURSOR = 0x0020;

		/// <summary>
		/// The designed chart, or null when the component is not a baseWebChart; most methods check
		/// it before use.
		/// </summary>
		private baseWebChart m_component;
		/// <summary>
		/// Set only by the GetDesignTimeHtml call that restored chart state; HasUI reads it to
		/// suppress the designer hint for that render.
		/// </summary>
		private bool stateJustRestored;
		/// <summary>
		/// Lazily filled from CreateActionList by the ActionLists getter and then reused.
		/// </summary>
		private DesignerActionList m_lists;

		/// <summary>
		/// The hook delegates are held in fields so they stay reachable for as long as the native
		/// hooks may call them.
		/// </summary>
		internal Win32Bridge.HookProc mouseHookDelegate;
		internal Win32Bridge.HookProc callWndHookDelegate;

		/// <summary>
		/// While false, ChartChanged ignores chart events; it is cleared during rendering, file
		/// loading, reset and disposal.
		/// </summary>
		bool allowDesignerLoad = true;
		/// <summary>
		/// Cleared by CheckRequiredHttpHandlers, so the web.config question is asked at most once
		/// per designer instance.
		/// </summary>
		bool checkWebUsed = true;

		protected bool _enableUI = true;
		/// <summary>
		/// Window handle; while it is zero, hooks are not installed, point conversion returns its
		/// input and OnPaint may draw the hint.
		/// </summary>
		protected IntPtr _hwnd = IntPtr.Zero;

		/// <summary>
		/// Point tested against GetBounds by CallWndHookProc before it forces the arrow cursor.
		/// </summary>
		protected Point coord = Point.Empty;
		protected Point offset = Point.Empty;
		/// <summary>
		/// Native hook handles; zero means the hook is not installed.
		/// </summary>
		protected int hHook;
		protected int hCallWndHook;

		/// <summary>
		/// Once CheckExtenderFeatures sets this to true it stays true, and later checks return at
		/// once without querying services.
		/// </summary>
		private bool isExtenderControlInUse;
		#endregion

		#region Virtual Methods
		protected abstract void loadFromFile(string fn, bool withImages);
		protected abstract void saveToFile(string fn, bool withImages);
		protected abstract void showWizard();
		protected abstract void showProperties();
		protected abstract int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// File dialog filter used by doLoad and doSave; the base version returns an empty filter.
		/// </summary>
		protected virtual string Filter
		{
			get { return String.Empty; }
		}
		#endregion

		#region Constructor
		public baseChartDesigner()
		{
		}
		#endregion

		#region Disable Controls Methods
		/// <summary>
		/// chart can be resized
		/// </summary>
		public override bool AllowResize
		{
			get { return true; }
		}

		/// <summary>
		/// need loaded state to draw the preview
		/// </summary>
		[Obsolete("The recommended alternative is SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true). http://go.microsoft.com/fwlink/?linkid=14202")]
		public override bool DesignTimeHtmlRequiresLoadComplete
		{
			get { return true; }
		}

		/// <summary>
		/// no need to save properties in HTML
		/// </summary>
		[Obsolete("Use of this property is not recommended because code serialization is not supported. http://go.microsoft.com/fwlink/?linkid=14202")]
		public override bool ShouldCodeSerialize
		{
			get { return true; }
            set { }
		}
		#endregion

		#region GetDesignTimeHtml
		public override string GetDesignTimeHtml()
		{
			// Reset on every render, so the hint is hidden only for the render that restored
			// state.
			stateJustRestored = false;

			// restore the chart state once before the first rendering
			if (m_component != null && m_component.Initialized == false)
			{
				// Initialized is set before RestoreState, so the restore runs only once per chart.
				m_component.Initialized = true;
				m_component.RestoreState();
				stateJustRestored = true;
			}

			// The handler check runs only when the serializer does not use built-in storage, the
			// one-time flag is still set and the chart renders through HttpHandler.
			if (m_component != null && m_component.Serializer2.IsBuiltinStorage == false
				&& checkWebUsed && this.m_component.RenderMethod == ImageRenderMethodEnum.HttpHandler)
			{
				CheckRequiredHttpHandlers();
			}

			// Chart events raised during base rendering are ignored; any rendering exception
			// yields the placeholder markup, and the finally block re-enables events in both
			// cases.
			allowDesignerLoad = false;
			try {
				return base.GetDesignTimeHtml();
			}
			catch
			{
				return GetEmptyDesignTimeHtml();
			}
			finally
			{
				allowDesignerLoad = true;
			}
		}

		/// <summary>
		/// Returns the placeholder displayed when the control cannot be rendered.
		/// </summary>
		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("MiviTo control");
		}

		/// <summary>
		/// Override this function to return a chunk of HTML markup that should be displayed by the control designer if the control cannot be rendered for design under normal circumstances, including exception.
		/// </summary>
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml(LocalizedText.Get("There was an error rendering the control.<br>Check to make sure all properties are valid."));
		}
		#endregion

		#region RefreshChart
		internal void RefreshChart()
		{
			// Passes through ChartChanged, so the same suppression and initializing checks apply
			// to explicit refreshes.
			ChartChanged(null, null);
		}
		#endregion

		#region Event -> Method
		protected void ChartChanged(object sender, EventArgs e)
		{
			// Notification happens only when events are allowed and the chart is not in its
			// Initializing phase.
			if (allowDesignerLoad && this.Component is baseWebChart)
			{
				if (!((baseWebChart)Component).Initializing)
					NotifyComponentChanged();
			}
		}

		void OnAbout(object sender, EventArgs e)
		{
			// show about box
			C1.Util.Licensing.LicenseManager.ShowAboutBox(this);
		}

		protected internal void doLoad(object sender, System.EventArgs e)
		{
			// The dialog reuses the Filter property; FilterIndex 1 selects its first entry.
			OpenFileDialog fdlg = new OpenFileDialog();
			fdlg.Filter = Filter;
			fdlg.FilterIndex = 1;
			fdlg.RestoreDirectory = true;
			fdlg.Title = LocalizedText.Get("Load chart description from file");
			if (fdlg.ShowDialog() == DialogResult.OK)
			{
				// Loading is bracketed by changing and changed notifications with chart events
				// suppressed; the finally block raises changed and re-enables events even if
				// loading throws.
				NotifyComponentChanging();
				allowDesignerLoad = false;
				try
				{
					// Reading the title of the menu item to verify whether
					// the 'Load Chart and Images' option was used
					string loadImagesVerbTitle = LocalizedText.Get("Load Chart and Images... ");
					// The verb's caption decides whether images are loaded: the "Load Chart... "
					// verb text does not contain the images caption, so withImages is false for
					// it.
					bool withImages = ((DesignerVerb)sender).Text.Contains(loadImagesVerbTitle);

					loadFromFile(fdlg.FileName, withImages);
				}
				finally
				{
					allowDesignerLoad = true;
					NotifyComponentChanged();
				}
			}
		}

		/// <summary>
		/// Save chart to file
		/// </summary>
		protected internal void doSave(object sender, EventArgs e)
		{
			// Saving does not modify the chart, so no change notifications are raised here.
			SaveFileDialog fdlg = new SaveFileDialog();
			fdlg.Filter = Filter;
			fdlg.FilterIndex = 1;
			fdlg.RestoreDirectory = true;
			fdlg.Title = LocalizedText.Get("Save chart description to file");
			if (fdlg.ShowDialog() == DialogResult.OK)
			{
				// Reading the title of the menu item to verify whether
				// the 'Save Chart and Images' option was used
				string saveImagesVerbTitle = LocalizedText.Get("Save Chart and Images... ");
				// Same caption test as doLoad, using the save captions.
				bool withImages = ((DesignerVerb)sender).Text.Contains(saveImagesVerbTitle);
				saveToFile(fdlg.FileName, withImages);
			}
		}

		protected internal bool CheckWithUser()
		{
			// True only when the user answers Yes; closing the box any other way counts as No.
			return (MessageBox.Show(
					LocalizedText.Get("Current data will be lost. Continue?"),
					LocalizedText.Get("Warning"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation) == DialogResult.Yes);
		}

		// reset to default
		private void OnReset(object sender, EventArgs e, bool basic)
		{
			// Returns without change when no chart is attached or the user declines; otherwise it
			// resets the chart inside a changing/changed pair with chart events suppressed.
			if (m_component == null)
				return;

			if (!CheckWithUser())
				return;

			NotifyComponentChanging();
			allowDesignerLoad = false;
			// A plain reset clears the chart; the basic variant also reloads its default data.
			m_component.Reset();
			if (basic)
			{
				// reset to default Data, Customizes..., and etc.
				m_component._setDefaultData();
			}
			allowDesignerLoad = true;
			// Visibility and enabled state are forced on after either reset.
			m_component.Visible = true;
			m_component.Enabled = true;
				
			NotifyComponentChanged();
		}
		
		void OnResetChart(object sender, EventArgs e)
		{
			OnReset(sender, e, false);
		}
		
		void OnResetToDefaultChart(object sender, EventArgs e)
		{
			OnReset(sender, e, true);
		}

		private void CheckRequiredHttpHandlers()
		{
			// The flag is cleared before asking, so a No answer is not asked again during this
			// designer's lifetime.
			checkWebUsed = false;
			if (GetHttpHandlerPresent() == false
				&& MessageBox.Show(
					LocalizedText.Get("Do you want to add HttpHandler to web.config?"),
					LocalizedText.Get("Confirmation"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				RegisterHttpHandler();
			}
		}

		bool GetHttpHandlerPresent()
		{
			// Opens the configuration read-only and returns false whenever the service, the
			// configuration or the httpHandlers section is missing.
			IWebApplication webAppService = (IWebApplication)GetService(typeof(IWebApplication));
			if (webAppService != null)
			{
				Configuration config = webAppService.OpenWebConfiguration(true);
				if (config != null)
				{
					HttpHandlersSection hs = (HttpHandlersSection)config.GetSection("system.web/httpHandlers");
					if (hs != null)
					{
						// Looks up the handler action produced by the chart in the registered
						// handlers collection.
						if (hs.Handlers.IndexOf(m_component.CreateHttpHandlerAction()) >= 0)
							return true;
					}
				}
			}
			return false;
		}

		void RegisterHttpHandler()
		{
			// Opens the configuration writable, creating the system.web group and httpHandlers
			// section if absent, and saves only when the action was not already registered.
			IWebApplication webAppService = (IWebApplication)GetService(typeof(IWebApplication));
			if (webAppService != null)
			{
				Configuration config = webAppService.OpenWebConfiguration(false);
				HttpHandlerAction action = m_component.CreateHttpHandlerAction();
				if (config != null)
				{
					HttpHandlersSection hs = (HttpHandlersSection)config.GetSection("system.web/httpHandlers");
					if (hs == null)
					{
						hs = new HttpHandlersSection();
						ConfigurationSectionGroup csg = config.GetSectionGroup("system.web");
						if (csg == null)
						{
							csg = new ConfigurationSectionGroup();
							config.SectionGroups.Add("system.web", csg);
						}
						csg.Sections.Add("httpHandlers", hs);
					}
					if (hs.Handlers.IndexOf(action) < 0)
					{
						hs.Handlers.Add(action);
						config.Save(System.Configuration.ConfigurationSaveMode.Minimal);
					}
					if (config.FilePath != null)
					{
						// Sure, it is not good idea to hack config file
						// but we are in design mode and what is more, 
						// these strict requirements (allowDefinition, ...)
						// came from .NET 2.0 and there are no uniform solution 
						// for old and new architectrures

						FileInfo fi = new FileInfo(config.FilePath);
						// The direct XML edit runs only for an existing, writable file and also
						// covers the system.webServer section that the API path does not touch.
						if (fi.Exists && (fi.Attributes & FileAttributes.ReadOnly) == 0)
						{
							HandlerConfigurator.RegisterHandler(config.FilePath, action.Path, action.Verb, action.Type);
						}
					}
				}
			}
		}

		void OnAddHttpHandlerClicked(object sender, EventArgs e)
		{
			// Registers at once, without the presence check or confirmation used during rendering.
			RegisterHttpHandler();
		}
		#endregion

		#region UI Event Handlers
		/// <summary>
		/// launch the Chart Wizard
		/// </summary>
		internal void ShowWizardClick(object sender, EventArgs e)
		{
			// An empty change notification is raised before the wizard opens.
			NotifyComponentChanging();
			NotifyComponentChanged();

			showWizard();
		}

		/// <summary>
		/// show chart property editor
		/// </summary>
		internal void ShowPropertiesClick(object sender, EventArgs e)
		{
			NotifyComponentChanging();
			NotifyComponentChanged();

			showProperties();
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool Disposing)
		{
			// Events are never re-enabled after disposal, so late chart events do not notify a
			// disposed designer.
			allowDesignerLoad = false;
			base.Dispose(Disposing);
		}
		#endregion

		#region IDesigner Overrides
		/// <summary>
		/// Initialization code called at designer loading
		/// </summary>
		public override void Initialize(IComponent component)
		{
			// other initialization
			base.Initialize(component);

			// verbs: menu items which invoke actions
			string productTitle = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(
				System.Reflection.Assembly.GetAssembly(typeof(baseWebChart)),
				typeof(AssemblyProductAttribute))).Product;
			// Removes a fixed word from the product name and trims the rest, so the About verb
			// shows the shortened title.
			productTitle = productTitle.Replace("VelteNor", "").Trim();
			// Verbs appear in the order they are added here.
			Verbs.Add(new DesignerVerb(string.Format(LocalizedText.Get("About {0}..."), productTitle), new EventHandler(OnAbout)));
			Verbs.Add(new DesignerVerb(LocalizedText.Get("Chart Wizard... "), new EventHandler(ShowWizardClick)));
			Verbs.Add(new DesignerVerb(LocalizedText.Get("Load Chart... "), new EventHandler(doLoad)));
			Verbs.Add(new DesignerVerb(LocalizedText.Get("Save Chart... "), new EventHandler(doSave)));
			Verbs.Add(new DesignerVerb(LocalizedText.Get("Chart Properties... "), new EventHandler(ShowPropertiesClick)));
			SetViewFlags(ViewFlags.CustomPaint, true);
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);

			// A previously stored EnableUI value, if any, overrides the default of true.
			object o = DesignerState["EnableUI"];
			if (o != null)
				_enableUI = (bool)o;

			Verbs.Add(new DesignerVerb(LocalizedText.Get("Add HttpHandler to web.config"), new EventHandler(OnAddHttpHandlerClicked)));
			Verbs.Add(new DesignerVerb(LocalizedText.Get("Reset Chart..."), new EventHandler(OnResetChart)));
			Verbs.Add(new DesignerVerb(LocalizedText.Get("Reset To Default Chart..."), new EventHandler(OnResetToDefaultChart)));
            
			// m_component stays null for non-chart components, which disables the chart-specific
			// paths elsewhere.
			m_component = null;
			if (this.Component is baseWebChart)
			{
				m_component = (baseWebChart)this.Component;

				m_component.designerNag();
			}

		}

		/// <summary>
		/// serialize the design state, performed by the VS designer host
		/// </summary>
		public override string GetPersistenceContent()
		{
			if (m_component != null)
			{
				// BeginSave and PushStateToSerializer prepare the chart before base serialization;
				// EndSave is called afterwards.
				m_component.Areas.BeginSave();
				m_component.PushStateToSerializer();
			}

			string content = base.GetPersistenceContent();

			if (content != null)
			{
				// Uses the first TagPrefixAttribute of the chart assembly; for example, with
				// namespace "Ns" and prefix "pfx", every "Ns.MapArea" in the markup becomes
				// "pfx:MapArea".
				object[] attrs = m_component.GetType().Assembly.GetCustomAttributes(typeof(System.Web.UI.TagPrefixAttribute), true);
				if (attrs != null && attrs.Length > 0)
				{
					TagPrefixAttribute tagPrefix = (TagPrefixAttribute)attrs[0];
					if (content.IndexOf(tagPrefix.NamespaceName + ".MapArea") >= 0) 
						content = content.Replace(tagPrefix.NamespaceName + ".MapArea", tagPrefix.TagPrefix + ":MapArea");
				}
			}

			if (null != m_component)
				m_component.Areas.EndSave();

			return content;
		}
		#endregion

		#region Methods
		/// <summary>
		/// update control
		/// </summary>
		internal void NotifyComponentChanged()
		{
			try
			{
				// Null arguments report a change to the component as a whole; any exception from
				// the host is swallowed.
				RaiseComponentChanged(null, null, null);
			}
			catch
			{
			}
		}

		/// <summary>
		/// prepare to update control
		/// </summary>
		internal void NotifyComponentChanging()
		{
			try
			{
				// Any exception from the host is swallowed, so callers never fail on notification.
				RaiseComponentChanging(null);
			}
			catch
			{
			}
		}
		#endregion

		protected virtual DesignerActionList CreateActionList()
		{
			// Default returns null; ActionLists calls this again on each access until a non-null
			// list is returned.
			return null;
		}

		internal bool EnableUI
		{
			get
			{
				// Reads the stored value on every access so the field follows DesignerState.
				object o = DesignerState["EnableUI"];
				if (o != null)
					_enableUI = (bool)o;
				return _enableUI;
			}
			set
			{
				// The value is always stored, but the designer is invalidated only when it
				// actually changes.
				DesignerState["EnableUI"] = value;
				if (_enableUI != value)
				{
					_enableUI = value;
					Invalidate();
				}
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection lists = new DesignerActionListCollection();
				lists.AddRange(base.ActionLists);
				if (m_lists == null)
					m_lists = CreateActionList();
				lists.Add(m_lists);
				return lists;
			}
		}

		internal void SaveSerializedChart()
		{
			// The chart's serialized string is kept in DesignerState under "Serializer", followed
			// by a change notification pair.
			string value = this.m_component.SaveChartToString(true);
			DesignerState["Serializer"] = value;

			NotifyComponentChanging();
			NotifyComponentChanged();
		}

		internal IntPtr Handle
		{
			get { return _hwnd; }
		}

		internal Point ScreenToClientPoint(Point pt)
		{
			// Returns the input point unchanged when no handle is set or the native call fails.
			if (_hwnd != IntPtr.Zero)
			{
				Point clientPt = pt;
				if (Win32Bridge.ClientToScreenPoint(_hwnd, ref clientPt))
					pt = clientPt;
			}
			return pt;
		}

		internal Point ClientToScreenPoint(Point pt)
		{
			// Returns the input point unchanged when no handle is set or the native call fails.
			if (_hwnd != IntPtr.Zero)
			{
				Point scrnPt = pt;
				if (Win32Bridge.ScreenToClientPoint(_hwnd, ref scrnPt))
					pt = scrnPt;
			}
			return pt;
		}

		protected int CallWndHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
			Win32Bridge.NativeHookInfo msg = (Win32Bridge.NativeHookInfo)Win32Bridge.PtrToStructure(lParam, typeof(Win32Bridge.NativeHookInfo));

			// Negative codes go straight to the next hook without processing.
			if (nCode < 0)
				return Win32Bridge.CallNextHook(hCallWndHook, nCode, wParam, lParam);

			// The arrow cursor is forced only when UI is enabled, the message refers to this
			// window, it matches WM_SETCURSOR and coord lies inside the control bounds; the call
			// is always chained on.
			if (_enableUI && (IntPtr)msg.ExtraInfo == _hwnd && msg.Flags == WM_SETCURSOR)
			{
				if (GetBounds().Contains(coord))
					System.Windows.Forms.Cursor.Current = Cursors.Arrow;
			}

			return Win32Bridge.CallNextHook(hCallWndHook, nCode, wParam, lParam);
		}

		protected void SetHooks()
		{
			// Nothing is installed without a window handle; if the mouse hook fails (handle 0),
			// the call-window hook is not installed either.
			if (_hwnd != IntPtr.Zero)
			{
				mouseHookDelegate = new Win32Bridge.HookProc(MouseHookProc);
				hHook = Win32Bridge.SetWindowsHook(WH_MOUSE, mouseHookDelegate);
				if (hHook == 0)
					return;

				callWndHookDelegate = new Win32Bridge.HookProc(this.CallWndHookProc);
				hCallWndHook = Win32Bridge.SetWindowsHook(WH_CALLWNDPROCRET, callWndHookDelegate);
			}
		}

		protected void RemoveHooks()
		{
			if (_hwnd != IntPtr.Zero)
			{
				// Handles are reset to zero, so repeated calls do not unhook twice.
				if (hHook != 0)
				{
					Win32Bridge.UnhookWindowsHook(hHook);
					hHook = 0;
				}
				if (hCallWndHook != 0)
				{
					Win32Bridge.UnhookWindowsHook(hCallWndHook);
					hCallWndHook = 0;
				}
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			//protection from fail in WinChart.Action.DoOnPaint
			if ((m_component != null) && (m_component.WinChart != null))
			{
				// The chart paints itself into the designer bounds before base painting.
				Rectangle bounds = GetBounds();
				m_component.WinChart.DoOnPaint(e, bounds);
			}
			
			base.OnPaint(e);
			// The hint box is drawn only while UI is enabled, no window handle exists yet, native
			// calls are available and HasUI allows it.
			if (_enableUI && _hwnd == IntPtr.Zero && Win32Bridge.IsNativeAvailable() && HasUI)
			{
				Graphics g = e.Graphics;
				string s = LocalizedText.Get("Click on chart\nto run SmartDesigner");
				SizeF sf = g.MeasureString(s, SystemFonts.DefaultFont);
				// The box sits at (10,10), sized to the measured text, with corner radius 3.
				RectangleF rf = new RectangleF(10, 10, sf.Width, sf.Height);

				DrawingHelper.DrawRoundedRectangle(g, SystemBrushes.Info, SystemPens.InfoText, rf, 3);

				using (StringFormat format = new StringFormat())
				{
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					g.DrawString(s, SystemFonts.DefaultFont, SystemBrushes.InfoText, rf, format);
				}
			}
		}

		/// <summary>
		/// return true if we can draw Smart Designer UI (RedRectangle and text about designer)
		/// </summary>
		protected virtual bool HasUI
		{
			get
			{
				// designer rectangle should not be drawn right after the state was restored
				if (stateJustRestored)
				{
					return false;
				}
				// Without extender features, the MSHTML parent chain of the design-time element is
				// walked through reflection; any ancestor tag matching td, table or panel,
				// case-insensitively, returns false. For example, a chart inside a TD cell gets no
				// hint. Any other case returns true.
				if (!CheckExtenderFeatures((ControlDesigner)this))
				{
					object de = this.Behavior.DesignTimeElement;
					if (de != null)
					{
						// MSHTML is checked
						Assembly p = Assembly.Load(new AssemblyName("Microsoft.mshtml"));
						if (p != null)
						{
							string[] s = {"td", "table", "panel"};
							Type m_IHTMLElement = p.GetType("mshtml.IHTMLElement");
							PropertyInfo parentElement = m_IHTMLElement.GetProperty("parentElement");
							PropertyInfo tagName = m_IHTMLElement.GetProperty("tagName");
							de = parentElement.GetValue(de, null);
							while (de != null)
							{
								string tName = tagName.GetValue(de, null) as string;
								if (tName != null)
								{
									tName = tName.ToLower();
									foreach (string t in s)
									{
										if (tName == t)
											return false;
									}
								}
								de = parentElement.GetValue(de, null);
							}
						}
					}
				}
				return true;
			}
		}

		static internal bool CheckExtenderFeatures(System.Web.UI.Design.ControlDesigner designer)
		{
			bool isExtenderControlActive = false;

			// Reads the Boolean "ExtenderControlFeaturesPresent" from the root component's
			// dictionary service; a missing service, component, site or non-Boolean value gives
			// false.
			if (designer != null && designer.Component != null)
			{
				if (designer is baseChartDesigner && ((baseChartDesigner)designer).isExtenderControlInUse)
					return true;

				ISite site = designer.Component.Site;
				if (site != null)
				{
					IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
					if (host != null)
					{
						IComponent comp = host.RootComponent;
						if (comp != null)
						{
							ISite compSite = comp.Site;
							if (compSite != null)
							{
								IDictionaryService dictService = (IDictionaryService)compSite.GetService(typeof(IDictionaryService));
								if (dictService != null)
								{
									Object value = dictService.GetValue("ExtenderControlFeaturesPresent");
									if (value != null && value is Boolean)
									{
										isExtenderControlActive = (Boolean)value;
										// A true result is cached on the designer, so later calls
										// return immediately.
										if (isExtenderControlActive && designer is baseChartDesigner)
											((baseChartDesigner)designer).isExtenderControlInUse = true;
									}
								}
							}
						}
					}
				}
			}

			return isExtenderControlActive;
		}

		// Helper class to register the handler in the web.config file
		internal class HandlerConfigurator
		{
			/// <summary>
			/// Zero means not yet read; -1 marks an unreadable or missing installation key.
			/// </summary>
			private int m_IISVersion;
			private string m_InstallRoot;
			private string m_name;
			private string m_path;
			private string m_verb;
			private string m_type;
			private string m_preCondition;

			#region Constructor
			public HandlerConfigurator()
			{
				// Defaults used unless RegisterHandler overrides them: integratedMode precondition
				// and all verbs.
				SetPreCondition(@"integratedMode");
				SetVerb(@"*");
			}
			#endregion

			#region Properties
			public string GetName()
			{
				return m_name;
			}

			public void SetName(string value)
			{
				m_name = value;
			}

			public string GetPath()
			{
				return m_path;
			}

			public void SetPath(string value)
			{
				m_path = value;
			}

			public string GetVerb()
			{
				return m_verb;
			}

			public void SetVerb(string value)
			{
				m_verb = value;
			}

			public string GetHandlerType()
			{
				return m_type;
			}

			public void SetHandlerType(string value)
			{
				m_type = value;
			}

			public string GetPreCondition()
			{
				return m_preCondition;
			}

			public void SetPreCondition(string value)
			{
				m_preCondition = value;
			}

			public void SetHandlerTypeFrom(Type type)
			{
				// Keeps only the simple assembly name; for example, type "A.B.Handler" in assembly
				// "A.B, Version=..." gives "A.B.Handler, A.B".
				string typeName = type.Assembly.FullName;
				typeName = type.FullName + ", " + typeName.Substring(0, typeName.IndexOf(','));
				SetHandlerType(typeName);
			}
			#endregion

			//===[HELPER METHODS]=================================

			#region Private Methods
			private void EnsureVersionAndRoot()
			{
				// Reads the registry once; a missing MajorVersion value gives 1, while a missing
				// key or any exception leaves -1.
				if (m_IISVersion == 0)
				{
					try
					{
						using (RegistryKey installKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
						{
							if (installKey != null)
							{
								m_IISVersion = (int)installKey.GetValue("MajorVersion", 1);
								m_InstallRoot = installKey.GetValue("InstallPath", null) as string;
							}
						}
					}
					catch
					{
						m_IISVersion = -1;		// invalid
						m_InstallRoot = null;
					}

					if (m_IISVersion == 0)
						m_IISVersion = -1;		// invalid
				}
			}
			#endregion

			// detect IIS versions that need additional fixups
			public bool IsIis7OrLater()
			{
				EnsureVersionAndRoot();
				return m_IISVersion >= 7;
			}

			//===[INTERFACE METHODS]=================================

			#region Public Methods
			public static bool RegisterHandler(string path, string requestPath, string verb, string typeName)
			{
				// Name and path are both set to the request path; a null file path or any
				// exception during the update returns false.
				HandlerConfigurator icc = new HandlerConfigurator();
				icc.SetName(requestPath);
				icc.SetPath(requestPath);
				icc.SetVerb(verb);
				icc.SetHandlerType(typeName);
				bool succeeded = false;
				if (path != null)
				{
					try
					{
						succeeded = icc.UpdateWebConfigFile(path);
					}
					catch
					{
					}
				}
				return succeeded;
			}

			XmlAttribute NewAttribute(XmlDocument doc, string name, string value)
			{
				XmlAttribute attr = doc.CreateAttribute(name);
				attr.Value = value;
				return attr;
			}

			/// <summary>
			/// With checkAttributes true (system.webServer handlers), an existing add entry must
			/// match name, path, verb and preCondition; with false (system.web httpHandlers), only
			/// path and verb. The type is never compared. A match returns null, so no duplicate is
			/// added; for example, an existing entry with the same path and verb "*" but another
			/// type blocks insertion.
			/// </summary>
			public XmlElement CreateAddElement(XmlDocument doc, XmlElement section, bool checkAttributes)
			{
				XmlElement elem;

				if (section.HasChildNodes)
				{
					foreach (XmlNode node in section.ChildNodes)
					{
						if (node.LocalName == "add" && node.NodeType == XmlNodeType.Element)
						{
							XmlAttributeCollection attrs = node.Attributes;
							if (!checkAttributes ||
								(attrs["name"] != null && attrs["name"].Value == this.GetName()))
							{
								if (attrs["path"] != null && attrs["path"].Value == this.GetPath() &&
									attrs["verb"] != null && attrs["verb"].Value == this.GetVerb())
								{
									if (!checkAttributes ||
										(attrs["preCondition"] != null && attrs["preCondition"].Value == this.GetPreCondition()))
									{
										return null;
									}
								}
							}
						}
					}
				}
				elem = doc.CreateElement("add");
				if (checkAttributes)
				{
					elem.Attributes.Append(NewAttribute(doc, "name", this.GetName()));
				}
				elem.Attributes.Append(NewAttribute(doc, "path", this.GetPath()));
				elem.Attributes.Append(NewAttribute(doc, "verb", this.GetVerb()));
				elem.Attributes.Append(NewAttribute(doc, "type", this.GetHandlerType()));
				if (checkAttributes)
				{
					elem.Attributes.Append(NewAttribute(doc, "preCondition", this.GetPreCondition()));
				}
				return elem;
			}

			private XmlElement GetIIS7Validation(XmlDocument doc, XmlElement webServerElem)
			{
				// Any existing child named validation counts, whatever its attributes; otherwise a
				// new element disabling integrated-mode configuration validation is returned.
				if (webServerElem != null && webServerElem.HasChildNodes)
				{
					foreach (XmlNode node in webServerElem.ChildNodes)
					{
						if (node.LocalName == "validation")
						{
							return null;
						}
					}
				}
				XmlElement elem = doc.CreateElement("validation");
				elem.Attributes.Append(NewAttribute(doc, "validateIntegratedModeConfiguration", "false"));
				return elem;
			}

			public XmlElement GetOrCreateChildElement(XmlDocument doc, XmlElement parentElem, string childTag, bool addToEnd)
			{
				XmlElement childSectionElem = null;

				// The first element with the tag is reused; a new one is appended at the end or
				// placed first, depending on addToEnd.
				if (parentElem.HasChildNodes)
				{
					foreach (XmlNode node in parentElem.ChildNodes)
					{
						if (node.LocalName == childTag && node.NodeType == XmlNodeType.Element)
						{
							childSectionElem = node as XmlElement;
							break;
						}
					}
				}

				if (childSectionElem == null)
				{
					childSectionElem = doc.CreateElement(childTag);
					if (addToEnd)
					{
						parentElem.AppendChild(childSectionElem);
					}
					else
					{
						parentElem.InsertBefore(childSectionElem, parentElem.FirstChild);
					}
				}
				return childSectionElem;
			}

			public bool UpdateWebConfigFile(string path)
			{
				bool foundHandler = false;
				bool docChanged = false;

				XmlDocument doc = new XmlDocument();
				// A null resolver stops the load from fetching external resources such as DTDs.
				doc.XmlResolver = null;
				doc.Load(path);

				XmlNodeList configNodeList = doc.GetElementsByTagName("configuration");
				if (configNodeList == null || configNodeList.Count == 0)
					return false;

				// Only the first configuration element is processed.
				XmlNode configNode = configNodeList[0];

				// search configuration/system.webserver and configuration/system.web

				XmlElement webServerElem = null;
				XmlElement webElem = null;

				// The confiration node may have multiple children
				// we're only interested in system.webServer and system.web
				foreach (XmlNode node in configNode.ChildNodes)
				{
					// If a section appears more than once, the last occurrence is used.
					switch (node.LocalName)
					{
						case "system.webServer":
							webServerElem = node as XmlElement;
							break;
						case "system.web":
							webElem = node as XmlElement;
							break;
					}
				}

				// create basic section if missing

				if (webServerElem == null)
				{
					// A new system.webServer section starts with modules running for all requests
					// plus the validation element.
					XmlElement modulesElem = doc.CreateElement("modules");
					modulesElem.Attributes.Append(NewAttribute(doc, "runAllManagedModulesForAllRequests", "true"));
					XmlElement validationElem = GetIIS7Validation(doc, null);

					webServerElem = doc.CreateElement("system.webServer");
					webServerElem.AppendChild(modulesElem);
					webServerElem.AppendChild(validationElem);

					configNode.AppendChild(webServerElem);
					docChanged = true;
				}

				if (webElem == null)
				{
					webElem = doc.CreateElement("system.web");
					configNode.AppendChild(webElem);
					docChanged = true;
				}

				// Insert IIS 7 Handler (under system.webServer)
				if (webServerElem != null)
				{
					// The integrated-mode handler is appended at the end of the handlers list.
					XmlElement handlersElem = GetOrCreateChildElement(doc, webServerElem, "handlers", true);
					XmlElement newElem = CreateAddElement(doc, handlersElem, true);
					if (newElem != null)
					{
						docChanged = true;
						handlersElem.AppendChild(newElem);
					}

					// Insert missing optional IIS 7 <validation/> element

					XmlElement iis7ValidationElem = GetIIS7Validation(doc, webServerElem);
					if (iis7ValidationElem != null)
					{
						docChanged = true;
						webServerElem.AppendChild(iis7ValidationElem);
					}

					foundHandler = true;
				}

				// Insert ASP.NET Handler (under system.web)
				if (webElem != null)
				{
					// The httpHandlers element is created as the first child of system.web when
					// absent.
					XmlElement httpHandlersElem = GetOrCreateChildElement(doc, webElem, "httpHandlers", false);
					XmlElement addElem = CreateAddElement(doc, httpHandlersElem, false);
					if (addElem != null)
					{
						docChanged = true;
						httpHandlersElem.AppendChild(addElem);
					}

					foundHandler = true;
				}

				// The file is written only when something was added, so a repeat run leaves it
				// untouched.
				if (docChanged)
				{
					doc.Save(path);
				}

				// Both sections exist by this point, so reaching here returns true.
				return foundHandler;
			}
			#endregion
		}
	}
}
