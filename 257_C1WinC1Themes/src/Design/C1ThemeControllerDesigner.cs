/*
 * Supplies design-time behavior for the theme controller component. Initialize subscribes to the
 * designer services and, through the development environment's automation object, finds the
 * startup project, registers its .c1theme and .c1themez content files as project themes and checks
 * the C1ApplicationTheme app setting of its first config file. While a designer transaction is
 * open, each themeable component added to the form gets the "(default)" theme, and removed
 * components have their theme cleared until the form's root designer is disposed. A design-only
 * ApplicationTheme property, added in PreFilterProperties, writes that app setting back, creating
 * App.config from an embedded template when the project has none. The smart-tag action list edits,
 * adds and reloads themes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Design;
using System.Security;
using System.Configuration;
using System.Collections.Generic;
using C1.Design;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using C1.Win.Localization;
using Microsoft.Win32;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Design
{
    /// <summary>
    /// Provides design-time support for the
    /// <see cref="C1.Win.C1Themes.C1ThemeController"/> class.
    /// </summary>
    public class C1ThemeControllerDesigner : ComponentDesigner
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeControllerDesigner"/> class.
        /// </summary>
        public C1ThemeControllerDesigner()
        {
        }

        #endregion

        #region Private

        /// <summary>
        /// File name used when the project has no config file and one is created from the embedded
        /// template.
        /// </summary>
        private const string _appConfigFile = "App.config";
        /// <summary>
        /// Registry paths passed as the name argument to QuestionForm.Question for the two
        /// confirmation prompts in the ApplicationTheme setter.
        /// </summary>
        private const string _disableAddAppConfigRegValue = @"Software\VelteNor\C1Themes\DisableAddAppConfigQuestion";
        private const string _disableAddAppSettingRegValue = @"Software\VelteNor\C1Themes\DisableAddApplicationThemeSettingQuestion";
        /// <summary>
        /// Name of the top-level project folder that AddTheme looks up case-insensitively, or
        /// creates, to hold copied theme files.
        /// </summary>
        internal const string _themesFolder = "Themes";

        /// <summary>
        /// True between the host's TransactionOpened and TransactionClosed events; only then does
        /// OnComponentAdded assign the default theme.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Set once the designer whose root matches this host's root is disposed; after that
        /// OnComponentRemoved stops clearing themes, so components removed while the form is torn
        /// down keep their theme settings.
        /// </summary>
        private bool _inFormDesignerLoad;
        private IDesignerHost _designerHost;
        private IComponentChangeService _changeService;
        private IDesignerEventService _eventService;
        private DesignerActionListCollection _actionLists;

        /// <summary>
        /// Clears the theme of a removed themeable component by passing null to SetTheme, unless
        /// the root designer has already been disposed or there is no controller.
        /// </summary>
        private void OnComponentRemoved(object sender, ComponentEventArgs e)
        {
            if (!_inFormDesignerLoad && ThemeController != null && C1ThemeController.IsObjectThemeable(e.Component))
            {
                ThemeController.SetTheme(e.Component, null);
            }
        }

        /// <summary>
        /// Gives a newly added themeable component the "(default)" theme, but only while a host
        /// transaction is open; components added outside a transaction are left alone.
        /// </summary>
        private void OnComponentAdded(object sender, ComponentEventArgs e)
        {
            if (_loading)
            {
                if (!C1ThemeController.IsObjectThemeable(e.Component))
                    return;
                if (ThemeController != null)
                {
                    ThemeController.SetTheme(e.Component, "(default)");
                }
            }
        }

        private void OnTransactionClosed(object sender, DesignerTransactionCloseEventArgs e)
        {
            _loading = false;
        }

        /// <summary>
        /// Together with OnTransactionClosed this handler is the only place _loading changes.
        /// </summary>
        private void OnTransactionOpened(object sender, EventArgs e)
        {
            _loading = true;
        }

        private void OnDesignerDisposed(object sender, DesignerEventArgs e)
        {
            // Only the disposal of this form's own root designer counts; designers of other
            // documents closing in the same environment leave this instance unaffected.
            if (e.Designer.RootComponent == _designerHost.RootComponent)
            {
                _inFormDesignerLoad = true;
            }
        }

        private void OnDesignerCreated(object sender, DesignerEventArgs e)
        {
        }

        /// <summary>
        /// Looks up the three services through the component's site and subscribes to their events,
        /// skipping any service that is missing; the stored references are the ones Dispose later
        /// unsubscribes from.
        /// </summary>
        private void InitEvents()
        {
            _changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (_changeService != null)
            {
                _changeService.ComponentAdded += new ComponentEventHandler(this.OnComponentAdded);
                _changeService.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);
            }

            _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (_designerHost != null)
            {
                _designerHost.TransactionOpened += new EventHandler(OnTransactionOpened);
                _designerHost.TransactionClosed += new DesignerTransactionCloseEventHandler(OnTransactionClosed);
            }

            _eventService = GetService(typeof(IDesignerEventService)) as IDesignerEventService;
            if (_eventService != null)
            {
                _eventService.DesignerCreated += new DesignerEventHandler(OnDesignerCreated);
                _eventService.DesignerDisposed += new DesignerEventHandler(OnDesignerDisposed);
            }
        }

        /// <summary>
        /// Returns the user's answer from QuestionForm; the name argument is one of the registry
        /// paths declared above.
        /// </summary>
        private bool Question(string question, string name)
        {
            return QuestionForm.Question(question, name);
        }

        /// <summary>
        /// Depth-first search of the project tree for the first item whose name ends in ".config"
        /// in any case and whose build action is None; the automation collections are indexed from
        /// 1 to Count. Returns ProjectItem.Empty when nothing matches, so callers test IsValid
        /// rather than null.
        /// </summary>
        private ProjectItem GetConfigFile(ProjectItems items)
        {
            for (int i = 1, cnt = items.Count; i <= cnt; i++)
            {
                ProjectItem item = items[i];
                if (item.BuildAction == prjBuildAction.prjBuildActionNone &&
                    item.Name.ToLower().EndsWith(".config"))
                    return item;
                ProjectItems nested = item.ProjectItems;
                if (nested.IsValid)
                {
                    // A valid match in a nested folder ends the whole search; an empty result
                    // moves on to the next sibling.
                    ProjectItem prItem = GetConfigFile(nested);
                    if (prItem.IsValid)
                        return prItem;
                }
            }
            return ProjectItem.Empty;
        }
        private ProjectItem GetConfigFile(Project prj)
        {
            return GetConfigFile(prj.ProjectItems);
        }

        /// <summary>
        /// Returns SourceControl.Empty when the automation object cannot be obtained for this
        /// designer.
        /// </summary>
        internal SourceControl InitSourceControl()
        {
            DTE dte; if (!DTE.Initialize(this, out dte)) return SourceControl.Empty;
            return dte.SourceControl;
        }

        /// <summary>
        /// Returns Project.Empty when the automation object cannot be obtained; otherwise delegates
        /// to the static overload.
        /// </summary>
        internal Project GetStartupProject()
        {
            DTE dte; if (!DTE.Initialize(this, out dte)) return Project.Empty;
            return GetStartupProject(dte);
        }

        /// <summary>
        /// Collects all the theme files from the project items.
        /// </summary>
        /// <param name="items">Project items to process.</param>
        private static void FetchThemes(ProjectItems items, List<PrjTheme> themNames)
        {
            // An item qualifies when its extension is .c1theme or .c1themez in any case, the file
            // exists on disk and its build action is Content. Qualifying items are not searched
            // further; every other item, including invalid ones, is searched through its children.
            for (int i = 1; i <= items.Count; i++)
            {
                ProjectItem item = items[i];
                if (item.IsValid)
                {
                    if (((string.Compare(Path.GetExtension(item.FileName), ".c1theme", true) == 0) ||
                        (string.Compare(Path.GetExtension(item.FileName), ".c1themez", true) == 0)) &&
                        File.Exists(item.FileName) && item.BuildAction == prjBuildAction.prjBuildActionContent)
                    {
                        // The theme name is read from the file itself; a file for which it comes
                        // back null or empty is skipped and not recursed into.
                        string themeName = C1Theme.GetThemeName(item.FileName);
                        if (string.IsNullOrEmpty(themeName))
                            continue;
                        themNames.Add(new PrjTheme { PrjItem = item, ThemeName = themeName });
                        continue;
                    }
                }
                FetchThemes(item.ProjectItems, themNames);
            }
        }

        /// <summary>
        /// Linear, case-sensitive lookup by theme name; returns the first match or null.
        /// </summary>
        private static PrjTheme FindProjectTheme(List<PrjTheme> themes, string themeName)
        {
            foreach (PrjTheme theme in themes)
            {
                if (theme.ThemeName == themeName)
                    return theme;
            }
            return null;
        }

        /// <summary>
        /// Synchronizes the controller's global theme registry with the startup project under
        /// ThemesLock: project themes not yet registered are registered and flagged FromProject,
        /// then registered themes flagged FromProject whose name is no longer found in the project
        /// are unregistered and removed. Themes without the flag are never removed here.
        /// </summary>
        internal static void FetchThemes(Project prj)
        {
            List<PrjTheme> pThemes = new List<PrjTheme>();
            FetchThemes(prj.ProjectItems, pThemes);
            lock (C1ThemeController.ThemesLock)
            {
                foreach(PrjTheme t in pThemes)
                {
                    if (!C1ThemeController.IsThemeRegistered(t.ThemeName))
                    {
                        string tName;
                        try
                        {
                            // A theme that fails to register is ignored, so one bad file does not
                            // stop the others; the name returned by registration is used to find
                            // the entry to flag.
                            tName = C1ThemeController.RegisterTheme(t.PrjItem.FileName);
                            C1ThemeController.ThemeInfo regTheme;
                            if (C1ThemeController.Themes.TryGetThemeByLName(tName, out regTheme))
                            {
                                regTheme.FromProject = true;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Walks backwards so RemoveAt does not shift entries still to be visited; with 5
                // themes, removing index 3 leaves indexes 0 to 2 in place for the next steps.
                for (int i = C1ThemeController.Themes.Count - 1; i >= 0; i--)
                {
                    C1ThemeController.ThemeInfo p = C1ThemeController.Themes[i];
                    if (p.FromProject && FindProjectTheme(pThemes, p.Name) == null)
                    {
                        p.UnregisterResource();
                        C1ThemeController.Themes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Matches solution projects against the startup project names by UniqueName and returns
        /// the first match, skipping projects without an automation object, valid items or a unique
        /// name. Returns Project.Empty when the automation object is invalid, no startup project is
        /// set, or nothing matches.
        /// </summary>
        internal static Project GetStartupProject(DTE dte)
        {
            if (!dte.IsValid) return Project.Empty;

            Array startupPrjs = dte.Solution.SolutionBuild.StartupProjects as Array;
            if (startupPrjs.Length <= 0) return Project.Empty;

            Projects prjs = dte.Solution.Projects;
            for (int i = 1, prjcnt = prjs.Count; i <= prjcnt; i++)
            {
                Project prj = prjs[i];
                if (prj.IsValid)
                {
                    if (prj.Object == null) continue;
                    if (!prj.ProjectItems.IsValid) continue;
                    string uniqueName = prj.UniqueName;
                    if (string.IsNullOrEmpty(uniqueName)) continue;
                    foreach (string startupName in startupPrjs)
                    {
                        if (uniqueName == startupName)
                            return prj;
                    }
                }
            }
            return Project.Empty;
        }

        #endregion

        #region IComponentDesigner overrides

        /// <summary>
        /// Releases resources associated with the designer.
        /// </summary>
        /// <param name="disposing">A Boolean indicating that the designer is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Removes the handlers InitEvents attached, using the stored change service and host;
            // the event service is looked up again before its handlers are removed.
            if (disposing)
            {
                if (_changeService != null)
                {
                    _changeService.ComponentAdded -= new ComponentEventHandler(this.OnComponentAdded);
                    _changeService.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
                }
                if (_designerHost != null)
                {
                    _designerHost.TransactionOpened -= new EventHandler(OnTransactionOpened);
                    _designerHost.TransactionClosed -= new DesignerTransactionCloseEventHandler(OnTransactionClosed);
                }
                _eventService = GetService(typeof(IDesignerEventService)) as IDesignerEventService;
                if (_eventService != null)
                {
                    _eventService.DesignerCreated -= new DesignerEventHandler(OnDesignerCreated);
                    _eventService.DesignerDisposed -= new DesignerEventHandler(OnDesignerDisposed);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adjusts the set of properties the component exposes through a 
        /// <see cref="T:System.ComponentModel.TypeDescriptor"/>.
        /// </summary>
        /// <param name="properties">
        /// An <see cref="T:System.Collections.IDictionary"/> containing the properties for the class of the component.
        /// </param>
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);

            // Adds a design-only ApplicationTheme string property declared on the designer type,
            // so the property grid shows it for the controller, reads and writes it through the
            // designer's ApplicationTheme property and edits it with ThemePropertyEditor.
            properties["ApplicationTheme"] = TypeDescriptor.CreateProperty(typeof(C1ThemeControllerDesigner), 
                "ApplicationTheme",
                typeof(string),
                new Attribute[] { DesignOnlyAttribute.Yes,
                    new EditorAttribute(typeof(Design.ThemePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
                    new C1CategoryAttribute(typeof(Strings), "Themes"),
                    new C1DescriptionAttribute(typeof(DesignStrings), "C1ThemeControllerDesigner.ApplicationTheme", "Gets or sets the application-wide default theme name.")});
        }

        /// <summary>
        /// Initializes the designer for the specified component.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(IComponent component)
        {
            // base.Initialize must come first: it sets Component and the site that GetService in
            // InitEvents relies on.
            base.Initialize(component);

            InitEvents();

            // Without a startup project no project themes are registered and no config file is
            // checked.
            Project prj = GetStartupProject();
            if (!prj.IsValid) return;
            FetchThemes(prj);

            ProjectItem cfgFile = GetConfigFile(prj);
            if (cfgFile.IsValid)
            {
                // Errors from opening or reading the config file are swallowed, so a malformed
                // file does not stop the designer from initializing.
                try
                {
                    // Maps the project's config file as an exe configuration so its appSettings
                    // can be read even though it is not this process's own config.
                    ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
                    configMap.ExeConfigFilename = cfgFile.FileName;
                    Configuration cfgFileMapped = ConfigurationManager.OpenMappedExeConfiguration(
                        configMap, ConfigurationUserLevel.None);
                    if (cfgFileMapped != null)
                    {
                        KeyValueConfigurationElement setting = cfgFileMapped.AppSettings.Settings["C1ApplicationTheme"];
                        if (setting != null)
                        {
                            // The theme named in the setting is loaded now; a non-empty string
                            // from TryLoadTheme is shown in a warning, whose second argument is a
                            // registry path.
                            string invalid = C1ThemeController.TryLoadTheme(setting.Value, true, false);
                            if (!string.IsNullOrEmpty(invalid))
                            {
                                WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.ApplicationThemeInvalid,
                                    setting.Value, invalid), @"Software\VelteNor\C1Themes\ThemeCanNotBeUsedWarning");
                            }
                        }
                    }
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Called when we designer create new component.
        /// </summary>
        /// <param name="defaultValues"></param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // Opens the controller editor form as soon as a new controller is created on the form.
            C1ThemeControllerEditorForm.DoEdit(this);
        }
        #endregion

        /// <summary>
        /// Returns the list of themeable components on the form.
        /// </summary>
        /// <returns></returns>
        public List<object> GetListOfThemeableObjects()
        {
            // Returns null when the host, its root component, the root's site or the site's
            // container is missing; otherwise returns a possibly empty list of the container's
            // components that the controller reports as themeable, in container order.
            if (_designerHost == null 
                || (_designerHost.RootComponent == null || _designerHost.RootComponent.Site == null)
                || _designerHost.RootComponent.Site.Container == null)
            {
                return null;
            }
            List<object> ret = new List<object>();
            IContainer container = _designerHost.RootComponent.Site.Container;
            for (int i = 0; i < container.Components.Count; i++)
            {
                if (C1ThemeController.IsObjectThemeable(container.Components[i]))
                    ret.Add(container.Components[i]);
            }
            return ret;
        }

        /// <summary>
        /// Reloads themes in the C1ThemeController associated with this designer.
        /// </summary>
        /// <returns>true if themes are reloaded, false otherwise.</returns>
        public bool ReloadDesignTimeThemes()
        {
            // Returns false when the automation object, the startup project or any project theme
            // file is missing; otherwise returns true, even if no theme matched or loaded.
            DTE dte; if (!DTE.Initialize(this, out dte)) return false;
            Project prj = GetStartupProject(dte);
            if (!prj.IsValid) return false;

            List<PrjTheme> prjThemes = new List<PrjTheme>();
            FetchThemes(prj.ProjectItems, prjThemes);
            if (prjThemes.Count <= 0) return false;

            lock (C1ThemeController.ThemesLock)
            {
                foreach (PrjTheme prjt in prjThemes)
                {
                    // Only themes already registered under the same name are refreshed; unlike
                    // FetchThemes, this does not register new project files.
                    C1Theme theme = C1ThemeController.GetThemeByName(prjt.ThemeName, false) as C1Theme;
                    if (theme != null)
                    {
                        // The file is loaded into a separate instance and copied into the
                        // registered one with AssignFrom, so the registered instance is updated in
                        // place; a file that fails to load is skipped and its theme keeps its old
                        // content.
                        C1Theme ldTheme = new C1Theme();
                        try
                        {
                            ldTheme.Load(prjt.PrjItem.FileName);
                        }
                        catch
                        {
                            continue;
                        }
                        theme.AssignFrom(ldTheme);
                    }
                }
            }
            // Called once after the loop, outside the lock, whether or not any theme changed.
            C1ThemeController.UpdateTimeStamp();
            return true;
        }

        /// <summary>
        /// Returns the designer host associated with the C1ThemeController component.
        /// </summary>
        public IDesignerHost DesignerHost
        {
            get { return _designerHost; }
        }

        /// <summary>
        /// Returns the change service associated with the C1ThemeController component.
        /// </summary>
        public IComponentChangeService ChangeService
        {
            get { return _changeService; }
        }

        /// <summary>
        /// Gets the collection of design-time action lists associated with this designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Created on first access and cached; holds the theme action list and an About
                // entry.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new C1ThemeControllerActionList(this));
                    _actionLists.Add(new C1.Util.Design.C1AboutActionList(this.Component, this.Component, DesignStrings.AboutFmt, ""));
                }
                return _actionLists;
            }
        }

        /// <summary>
        /// Gets the <see cref="C1ThemeController"/> associated with this designer.
        /// </summary>
        public C1ThemeController ThemeController
        {
            // Direct cast of the designed component, which is null until base.Initialize has run.
            get { return (C1ThemeController)Component; }
        }

        #region Global properties

        [
        C1Description(typeof(DesignStrings), 
            "C1ThemeControllerDesigner.ApplicationTheme", 
            "Gets or sets the name of default application theme."),
        ]
        public string ApplicationTheme
        {
            // Reads and writes the controller's static ApplicationTheme rather than a per-instance
            // value.
            get { return C1ThemeController.ApplicationTheme; }
            set
            {   
                // Setting the current value again returns at once, so no config file is touched.
                if (C1ThemeController.ApplicationTheme == value)
                    return;

                // The theme is loaded before any project work, so it takes effect at design time
                // even when the setting is never saved to a config file.
                C1ThemeController.TryLoadTheme(value, true, true);
                Project prj = GetStartupProject();
                if (!prj.IsValid) 
                    return;
                ProjectItem cfgFile = GetConfigFile(prj);
                bool added = false;
                string cfgFileName = null;
                // With no config file in the project, an App.config is created next to the project
                // file from the embedded resource whose name contains "AppConfigTemplate.xml",
                // after the user agrees; a missing template or a refusal ends the setter here. An
                // App.config already on disk is reused rather than overwritten, and either way the
                // file is added to the project.
                if (!cfgFile.IsValid)
                {
                    Type designerType = this.GetType();
                    string[] resNames = designerType.Assembly.GetManifestResourceNames();
                    string template = null;
                    foreach (string resName in resNames)
                    {
                        if (resName.Contains("AppConfigTemplate.xml"))
                        {
                            template = resName;
                            break;
                        }
                    }
                    if (template == null) return;
                    if (!Question(string.Format(DesignStrings.AddAppConfigQuestion, _appConfigFile, Path.GetFileName(prj.FileName)),
                        _disableAddAppConfigRegValue))
                        return;
                    cfgFileName = Path.GetDirectoryName(prj.FileName) + "\\" + _appConfigFile;
                    if (!File.Exists(cfgFileName))
                    {
                        using (Stream ifs = designerType.Assembly.GetManifestResourceStream(template))
                        {
                            using (FileStream ofs = new FileStream(cfgFileName, FileMode.Create))
                            {
                                byte[] buf = new byte[ifs.Length];
                                ifs.Read(buf, 0, buf.Length);
                                ofs.Write(buf, 0, buf.Length);
                            }
                        }
                    }
                    prj.ProjectItems.AddFromFileCopy(cfgFileName);
                    // Records that the user already agreed to create the file, so the app-setting
                    // question below is not asked as well.
                    added = true;
                }
                else
                {
                    // For an existing config file under source control that is not checked out, a
                    // checkout is attempted; any failure there is ignored.
                    SourceControl sCtrl = InitSourceControl();
                    if (sCtrl.IsValid)
                    {
                        try
                        {
                            if (sCtrl.IsItemUnderSCC(cfgFile.FileName) 
                                && !sCtrl.IsItemCheckedOut(cfgFile.FileName))
                                sCtrl.CheckOutItem(cfgFile.FileName);
                        }
                        catch
                        {
                        }
                    }
                    cfgFileName = cfgFile.FileName;
                }
                try
                {
                    ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
                    configMap.ExeConfigFilename = cfgFileName;
                    Configuration cfgFileMapped = ConfigurationManager.OpenMappedExeConfiguration(
                        configMap, ConfigurationUserLevel.None);
                    if (cfgFileMapped != null)
                    {
                        // Adds the C1ApplicationTheme setting when absent, asking first unless the
                        // file was just created, or overwrites its value, then saves the file.
                        KeyValueConfigurationElement setting = cfgFileMapped.AppSettings.Settings["C1ApplicationTheme"];
                        if (setting == null)
                        {
                            if (!added && !Question(string.Format(DesignStrings.AddApplicationThemeSettingQuestion, cfgFile.Name),
                                _disableAddAppSettingRegValue))
                            {
                                return;
                            }
                            cfgFileMapped.AppSettings.Settings.Add("C1ApplicationTheme", value);
                        }
                        else
                            setting.Value = value;
                        cfgFileMapped.Save();
                    }
                }
                catch(Exception ex)
                {
                    // Any failure to open, change or save the config file is reported in a message
                    // box instead of being thrown.
                    MessageBox.Show(string.Format(DesignStrings.CannotChangeValueInAppConfig, cfgFile.Name, ex.Message),
                        Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        /// <summary>
        /// Pairs a project theme file with the theme name read from it, as collected by
        /// FetchThemes.
        /// </summary>
        private class PrjTheme
        {
            public ProjectItem PrjItem;
            public string ThemeName;
        }
    }

    [SmartAssembly.Attributes.DoNotPruneType()]
    class C1ThemeControllerActionList : DesignerActionList
    {
        private C1ThemeControllerDesigner _designer;

        /// <summary>
        /// The list is attached to the controller component and keeps the designer for the methods
        /// it calls.
        /// </summary>
        public C1ThemeControllerActionList(C1ThemeControllerDesigner designer)
            : base(designer.ThemeController)
        {
            _designer = designer;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // DesignerActionMethodItem finds its target method by name through reflection, so
            // these strings must match the public methods Edit, AddTheme and ReloadThemes; the
            // final true also exposes each item as a designer verb.
            items.Add(new DesignerActionMethodItem(this, "Edit", 
                DesignStrings.Edit, "",
                DesignStrings.EditTooltip, true));

            items.Add(new DesignerActionMethodItem(this, "AddTheme", 
                DesignStrings.AddTheme, "",
                DesignStrings.AddThemeTooltip, true));

            items.Add(new DesignerActionMethodItem(this, "ReloadThemes", 
                DesignStrings.ReloadThemes, "",
                DesignStrings.ReloadThemesTooltip, true));
            return items;
        }

        public void Edit()
        {
            C1ThemeControllerEditorForm.DoEdit(_designer);
        }

        /// <summary>
        /// Lets the user pick a theme file, validates it by loading it and rejects it if its name
        /// is already registered; otherwise copies the file into the project's Themes folder, adds
        /// it as content and registers it.
        /// </summary>
        public void AddTheme()
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = DesignStrings.AddThemeDialogTitle;
                ofd.DefaultExt = "c1themez";
                ofd.Filter = string.Format(DesignStrings.ThemeDialogFilter, 
                    "c1theme",
                    "c1themez");
                ofd.CheckFileExists = true;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    C1Theme theme = new C1Theme();
                    try
                    {
                        theme.Load(ofd.FileName);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(string.Format(Strings.CanNotLoadTheme, ofd.FileName, exc.Message),
                            Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    DTE dte;
                    // Project themes are synchronized first so the duplicate-name check below sees
                    // the project's current files.
                    if (DTE.Initialize(_designer, out dte))
                    {
                        Project prjStartup = C1ThemeControllerDesigner.GetStartupProject(dte);
                        if (prjStartup.IsValid)
                            C1ThemeControllerDesigner.FetchThemes(prjStartup);

                    }
                    if (C1ThemeController.IsThemeRegistered(theme.Name))
                    {
                        MessageBox.Show(string.Format(Strings.C1ThemeController.ThemeAlreadyRegistered, theme.Name),
                            Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    Project pj = _designer.GetStartupProject();
                    if (!pj.IsValid)
                    {
                        MessageBox.Show(DesignStrings.CannotAddThemeStartupProject,
                            Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Only top-level project items are searched for the Themes folder, compared
                    // case-insensitively.
                    ProjectItems pis = pj.ProjectItems;
                    ProjectItem pi = ProjectItem.Empty;
                    for (int i = 1; i <= pis.Count; i++)
                    {
                        ProjectItem pix = pis[i];
                        if (pix.IsValid)
                        {
                            if (string.Compare(pix.Name, C1ThemeControllerDesigner._themesFolder, true) == 0)
                            {
                                pi = pix;
                                break;
                            }
                        }
                    }
                    string dir;
                    if (pi.IsValid)
                    {
                        pis = pi.ProjectItems;
                        dir = pi.FileName;
                    }
                    else
                    {
                        // When the folder cannot be created, the file goes into the directory of
                        // the project file and is added at the project's top level.
                        try
                        {
                            pi = pj.ProjectItems.AddFolder(C1ThemeControllerDesigner._themesFolder, null);
                            pis = pi.ProjectItems;
                            dir = pi.FileName;
                        }
                        catch
                        {
                            pis = pj.ProjectItems;
                            dir = Path.GetDirectoryName(pj.FileName);
                        }
                    }
                    string themef = Path.Combine(dir, Path.GetFileName(ofd.FileName));
                    try
                    {
                        // File.Copy does not overwrite, so a file of the same name already in the
                        // target directory makes this fail and end with a message.
                        File.Copy(ofd.FileName, themef);
                    }
                    catch
                    {
                        MessageBox.Show(string.Format(DesignStrings.CannotAddThemeCopyFailed, ofd.FileName, dir), 
                            Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    ProjectItem ni = pis.AddFromFileCopy(themef);
                    if (ni.IsValid)
                    {
                        // Content is the build action FetchThemes requires, so the FetchThemes
                        // call below registers the new theme from this item.
                        ni.BuildAction = prjBuildAction.prjBuildActionContent;
                    }
                    C1ThemeControllerDesigner.FetchThemes(pj);
                }
            }
        }

        public void ReloadThemes()
        {
            // The boolean result is discarded, so the action gives no feedback when nothing was
            // reloaded.
            _designer.ReloadDesignTimeThemes();
        }
    }
}
