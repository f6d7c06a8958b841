namespace C1.Web.Wijmo.Controls.Design
{
	using System;
	using System.ComponentModel.Design;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI.Design;
	using System.Reflection;
	using C1.Web.Wijmo.Controls.Design.UITypeEditors;
	using C1.Web.Wijmo.Controls.Design.C1ThemeRoller;

	/// <summary>
	/// Provides a base implementation of the <see cref="T:System.ComponentModel.Design.DesignerActionList"/> class for the Wijmo control designers.
	/// </summary>
	public abstract class DesignerActionListBase : DesignerActionList
	{
		/// <summary>
		/// Owner of the component whose properties the smart-tag items read and write.
		/// </summary>
		private ControlDesigner _designer;
		private MethodInfo _about;

		/// <summary>
		/// Worked out once from Theme and cached; setting Theme later does not reset it within this
		/// list.
		/// </summary>
		private C1ThemeRoller.C1Theme _currentTheme = null;

		private WebConfigUtil _webconfigUtil;

		/// <summary>
		/// Intialize an instance of DesignerActionListBase
		/// </summary>
		/// <param name="designer"></param>
		public DesignerActionListBase(ControlDesigner designer)
			: base(designer.Component)
		{
			_designer = designer;

			// The returned value is not used here.
			DisplayThemeSupport();
		}

		/// <summary>
		/// Gets the designer that is acting as the "parent" for this action list.
		/// </summary>
		protected ControlDesigner Designer
		{
			get
			{
				return _designer;
			}
		}
		
		private C1ThemeRoller.C1Theme CurrentTheme
		{
			get
			{
				if (_currentTheme == null)
				{
					// Reads the Theme property on first use, so the designer's component must
					// already expose it.
					_currentTheme = C1ThemeRoller.ThemeProcesser.GetThemeFromName(Theme);
				}
				return _currentTheme;
			}
		}

		/// <summary>
		/// Gets or sets value to Theme.
		/// </summary>
		[Editor("C1.Web.Wijmo.Controls.Design.UITypeEditors.WijmoControlThemeEditor, C1.Web.Wijmo.Controls.Design.3", typeof(UITypeEditor))]
		public string Theme
		{
			get
			{
				// Every property here is found by name through TypeDescriptor; a component without
				// that property gives a null descriptor, which fails on use.
				PropertyDescriptor propDesc = GetProperty(_designer.Component, "Theme");
				return (string)propDesc.GetValue(_designer.Component);
			}
			set
			{
				SetProperty("Theme", value);
			}
		}

		/// <summary>
		/// Gets or sets value to determine whether using content delivery network(CDN) to load scripts.
		/// </summary>
		public bool UseCDN
		{
			get
			{
				return (bool)GetProperty(_designer.Component, "UseCDN").GetValue(_designer.Component);
			}

			set
			{
				SetProperty("UseCDN", value);
			}
		}

		/// <summary>
		/// Use Bootstrap
		/// </summary>
		public bool UseBootStrap
		{
			get
			{
				string cssAdapter = (string)GetProperty(_designer.Component, "WijmoCssAdapter").GetValue(_designer.Component);
				// Only the exact, case-sensitive value "bootstrap" counts; any other adapter reads
				// as false.
				return string.Equals(cssAdapter, "bootstrap");
			}

			set
			{
				if (value)
					SetProperty("WijmoCssAdapter", "bootstrap");
				else
					SetProperty("WijmoCssAdapter", "jquery-ui");
			}
		}

		/// <summary>
		/// Gets or sets value to determine whether current wijmo control render the jQuery mobile markup.
		/// </summary>
		public bool MobileMode
		{
			get
			{
				return ((WijmoControlMode)GetProperty(_designer.Component, "WijmoControlMode").GetValue(_designer.Component)) == WijmoControlMode.Mobile;
			}

			set
			{
				if (value)
					SetProperty("WijmoControlMode", WijmoControlMode.Mobile);
				else
					SetProperty("WijmoControlMode", WijmoControlMode.Web);
			}
		}

		/// <summary>
		/// Gets or sets the path of Content Delivery Network(CDN) to provide the Wijmo static resources.
		/// </summary>
		public string CDNPath
		{
			get
			{
				return (string)GetProperty(_designer.Component, "CDNPath").GetValue(_designer.Component);
			}

			set
			{
				SetProperty("CDNPath", value);
			}
		}

		/// <summary>
		/// Gets or sets value to determine whether render scripts as a combined line instead of individual lines.
		/// </summary>
		public bool EnableCombinedJavaScripts
		{
			get
			{
				return (bool)GetProperty(_designer.Component, "EnableCombinedJavaScripts").GetValue(_designer.Component);
			}

			set
			{
				SetProperty("EnableCombinedJavaScripts", value);
			}
		}

		/// <summary>
		/// Gets or sets value to determine whether adding script and css dependencies conditionally.
		/// </summary>
		public bool EnableConditionalDependencies
		{
			get
			{
				return (bool)GetProperty(_designer.Component, "EnableConditionalDependencies").GetValue(_designer.Component);
			}

			set
			{
				SetProperty("EnableConditionalDependencies", value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicating whether the control should render the script or css dependencies conditionally.
		/// </summary>
		protected virtual bool SupportConditionalDependencies
		{
			// Off by default; subclasses that override it get the EnableConditionalDependencies
			// item.
			get { return false; }
		}

		/// <summary>
		/// Gets or sets value which determine whether display theme smart tag item in designer.
		/// </summary>
		/// <returns></returns>
		internal virtual bool DisplayThemeSupport()
		{
			return true;
		}

		/// <summary>
		/// Gets or sets value which determine whether the control support bootstrap theme.
		/// </summary>
		/// <returns></returns>
		protected internal virtual bool SupportBootstrap()
		{
			return true;
		}

		/// <summary>
		/// Gets or sets value which determine whether display theme swatch smart tag item in designer.
		/// </summary>
		/// <returns></returns>
		internal virtual bool DisplayThemeSwatch()
		{
			// Off by default; the swatch item is shown only when a subclass turns this on and
			// MobileMode is also true.
			return false;
		}

		/// <summary>
		/// Gets or sets value to determine whether this control should support the CDN.
		/// </summary>
		internal virtual bool SupportCDN
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets value to determine whether this control should support the WijmoControlMode.
		/// </summary>
		internal virtual bool SupportWijmoControlMode
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets value to theme swatch of mobile.
		/// </summary>
		public string ThemeSwatch
		{
			get
			{
				PropertyDescriptor propDesc = GetProperty(_designer.Component, "ThemeSwatch");
				return (string)propDesc.GetValue(_designer.Component);
			}
			set
			{
				this.SetProperty("ThemeSwatch", value);
			}
		}

		/// <summary>
		/// Gets PropertyDescriptor instance based on the specified object and property name.
		/// </summary>
		/// <param name="obj">Object for getting PropertyDescriptor.</param>
		/// <param name="propname">Property name</param>
		/// <returns></returns>
		protected PropertyDescriptor GetProperty(object obj, string propname)
		{
			PropertyDescriptor propDesc = TypeDescriptor.GetProperties(obj)[propname];
			return propDesc;
		}

		/// <summary>
		/// Gets property by the property name.
		/// </summary>
		/// <param name="propname">Name of property which will be</param>
		/// <returns></returns>
		protected object GetProperty(string propname)
		{
			return GetProperty(_designer.Component, propname).GetValue(_designer.Component);
		}

		/// <summary>
		/// Sets the specified property's value of Designer.Componfent.
		/// </summary>
		/// <param name="propname"></param>
		/// <param name="val"></param>
		protected virtual void SetProperty(string propname, object val)
		{
			SetProperty(_designer.Component, propname, val);
		}

		/// <summary>
		/// Sets the specified property's value of specified object.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="propname"></param>
		/// <param name="val"></param>
		protected void SetProperty(object obj, string propname, object val)
		{
			// Sets the value through its PropertyDescriptor rather than assigning the property
			// directly.
			GetProperty(obj, propname).SetValue(obj, val);
		}

		/// <summary>
		/// This function Opens an about box.
		/// </summary>
		protected virtual void About()
		{
			if (_about == null)
			{
				// Reached by reflection and cached after the first call; the method must take one
				// object parameter.
				Type clicenseProviderInfo = typeof(C1TargetControlBase).Assembly.GetType("C1.Util.Licensing.ProviderInfo");
				_about = clicenseProviderInfo.GetMethod("ShowAboutBox",
					BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
					new Type[] { typeof(object) }, null);

			}
			_about.Invoke(Component, new object[] { Component });
		}

		/// <summary>
		/// Launches the theme editor to customize a theme.
		/// </summary>
		protected void CustomizeTheme()
		{
			// Only custom themes can be edited; other kinds return at once.
			if (CurrentTheme.Kind != ThemeType.Custom)
			{
				return;
			}
			// The current process id is passed to the theme editor and used to pick the active
			// project's custom themes.
			int processId = System.Diagnostics.Process.GetCurrentProcess().Id;

			try
			{
				using (ThemeEditor editor = new ThemeEditor(this, processId, C1ThemeRoller.ThemeProcesser.EmbeddedThemes, C1ThemeRoller.ThemeProcesser.WijmoScriptsAccessor))
				{
					CustomThemesAccessor customThememAccessor = C1ThemeRoller.Utilites.GetActiveProjectCustomThemesAccessor(processId, C1ThemeRoller.Utilites.GetRootProjectItem(Component));
					ThemeMapper themeMap = customThememAccessor.GetThemeMapperByHostName(CurrentTheme.DisplayName);

					// The theme name may no longer map to a stored custom theme; the user is told
					// and nothing changes.
					if (themeMap == null)
					{
						C1ThemeRoller.Utilites.ShowErrorMessage(string.Format(C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("ThemeRoller.UI.ThemeNotExist", "The theme named \"{0}\" doesn't exist."), CurrentTheme.DisplayName));
						return;
					}
					string[] selectedThemes = editor.EditCustomTheme((string)themeMap.Host, true);
					// An empty result means nothing was chosen; otherwise the last returned name
					// becomes the current theme.
					if (selectedThemes.Length < 1)
					{
						return;
					}
					CurrentTheme.Kind = ThemeType.Custom;
					CurrentTheme.DisplayName = selectedThemes[selectedThemes.Length - 1];
				}
			}
			catch (Exception ex)
			{
				C1ThemeRoller.Utilites.ShowErrorMessage(ex.Message);
			}
		}

		/// <summary>
		/// Launches the theme editor to create a new theme.
		/// </summary>
		protected void CreateNewTheme()
		{
			try
			{
				using (NewThemeForm frm = new NewThemeForm(this, CurrentTheme, C1ThemeRoller.ThemeProcesser.WijmoScriptsAccessor))
				{
					frm.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				C1ThemeRoller.Utilites.ShowErrorMessage(ex.Message);
			}
		}

		/// <summary>
		/// Gets the collection of DesignerActionItem objects contained in the list.
		/// </summary>
		/// <returns></returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			AddBaseSortedActionItems(items);

			return items;
		}

		/// <summary>
		/// Helper function which returns base smart tag items.
		/// </summary>
		/// <param name="items"></param>
		protected void AddBaseSortedActionItems(DesignerActionItemCollection items)
		{
				// Shared items are shown only for the Wijmo control base types; any other
				// component gets just the About item.
				if (_designer.Component is C1.Web.Wijmo.Controls.Base.C1TargetCompositeControlBase
					|| _designer.Component is C1.Web.Wijmo.Controls.Base.C1TargetCompositeDataBoundControlBase
					|| _designer.Component is C1TargetControlBase
					|| _designer.Component is C1.Web.Wijmo.Controls.Base.C1TargetDataBoundControlBase
					|| _designer.Component is C1.Web.Wijmo.Controls.Base.C1TargetHierarchicalDataBoundControlBase)
				{
                    // Theme items are hidden under Bootstrap, where the jQuery UI theme does not
                    // apply.
                    if (DisplayThemeSupport() && !UseBootStrap)
                    {
                        // Theme smart tag
                        items.Add(
                            new DesignerActionPropertyItem(
                                "Theme",
                                C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.Theme", "Theme"),
                                "Theme",
                                C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.ThemeDescription")
                            )
                        );

                        // Customize appears only for custom themes, which matches the check inside
                        // CustomizeTheme.
                        if (CurrentTheme.Kind == ThemeType.Custom)
                        {
                            items.Add(new DesignerActionMethodItem(this, "CustomizeTheme",
                                C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.CustomizeTheme", "Customize theme..."),
                                "Theme"));

                        }
                        items.Add(new DesignerActionMethodItem(this, "CreateNewTheme",
                            C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.CreateNewTheme", "Create new theme..."),
                            "Theme"));
                    }

				    // UseCDN property SmartTag
					if (SupportCDN)
					{
						items.Add(
							new DesignerActionPropertyItem(
								"UseCDN",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.UseCDN", "UseCDN"),
								"CDN",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.UseCDNDescription")));

						// CDNPath property SmartTag
						items.Add(
							new DesignerActionPropertyItem(
								"CDNPath",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.CDNPath", "CDNPath"),
								"CDN",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.CDNPathDescription")));
					}

					// UseBootStrap property SmartTag
					if (SupportBootstrap())
					{
						items.Add(
							new DesignerActionPropertyItem(
								"UseBootStrap",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.UseBootStrap", "UseBootStrap"),
								"BootStrap",
                                C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.UseBootStrapDescription")));
					}

					if (SupportWijmoControlMode)
					{
						// MobileMode property SmartTag
						items.Add(
							new DesignerActionPropertyItem(
								"MobileMode",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.MobileMode", "MobileMode"),
								"MobileMode",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.MobileModeDescription")));
					}

					// EnableCombinedJavaScripts property SmartTag
					items.Add(
						new DesignerActionPropertyItem(
							"EnableCombinedJavaScripts",
							C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.EnableCombinedJavaScripts", "EnableCombinedJavaScripts"),
							"EnableCombinedJavaScripts",
							C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.EnableCombinedJavaScriptsDescription")));

					// EnableConditionalDependencies property SmartTag
					if (SupportConditionalDependencies)
					{
						items.Add(
							new DesignerActionPropertyItem(
								"EnableConditionalDependencies",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.EnableConditionalDependencies", "EnableConditionalDependencies"),
								"EnableConditionalDependencies",
								C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.EnableConditionalDependenciesDescription")));
					}

					// ThemeSwatch property SmartTag
					if (MobileMode && DisplayThemeSwatch())
					{
						items.Add(
							new DesignerActionPropertyItem(
							"ThemeSwatch",
							C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.ThemeSwatch", "ThemeSwatch"),
							"ThemeSwatch",
							C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.ThemeSwatchDescription")));
					}
				}

			// About method SmartTag
			items.Add(
				new DesignerActionMethodItem(
					this,
					"About",
					C1.Web.Wijmo.Controls.Design.Localization.C1Localizer.GetString("Base.SmartTag.AboutBox", "About"),
					"About"));
		}
	}
}
