using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Configuration;
using C1.Web.UI.Controls.C1Upload;

namespace C1.Web.UI.Design
{
    // Turns on preview
    [SupportsPreviewControl(true)]
    public class C1UploadDesigner : ControlDesigner
    {
        /// <summary>
        /// Design-time HTML is rendered from a preview copy of the control rather than from the
        /// control instance itself.
        /// </summary>
        protected override bool UsePreviewControl { get { return true; } }
        
        private C1Upload _upload;
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            _upload = (C1Upload)component;
            // Design-time HTML is delayed until the page has finished loading.
            SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
        }

        public C1Upload UploadControl { get { return _upload; } }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                // The base items are kept and the upload panel is appended after them.
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new C1UploadActionList(this));

                return actionLists;
            }
        }

    }

    internal class C1UploadActionList : BaseDesignerActionList
    {
        private C1Upload _upload;

        public C1UploadActionList(C1UploadDesigner designer)
            : base(designer)
        {
            _upload = Component as C1Upload;
        }

        /// <summary>
        /// Registers the progress handler, the upload module and default runtime limits under
        /// system.web. Missing groups and sections are created first, and IndexOf guards keep
        /// repeated runs from adding duplicate entries.
        /// </summary>
        private void RegisterIISLess7(System.Configuration.Configuration conf)
        {

            // 1.1 Access sectionGroup "system.web" as split into a separate statement.
            ConfigurationSectionGroup sectionGroup = conf.GetSectionGroup("system.web");

            // 1.2 If the section group is null, add it to the collection of section groups.
            if (sectionGroup == null)
            {
                sectionGroup = new ConfigurationSectionGroup();
                conf.SectionGroups.Add("system.web", sectionGroup);
            }

            // 2.1 Access section "httpHandlers" of sectionGroup "system.web" as split into a separate statement.
            HttpHandlersSection httpHandlersSection = (HttpHandlersSection)conf.GetSection("system.web/httpHandlers");

            // 2.2 If the section is null, add it to the collection of sections in the section group.
            if (httpHandlersSection == null)
            {
                httpHandlersSection = new HttpHandlersSection();
                sectionGroup.Sections.Add("httpHandlers", httpHandlersSection);
            }

            // 2.3 Add handler
            string handlerType = "C1.Web.UI.Controls.C1Upload.UploadProgressHandler,C1.Web.UI.Controls.2";
            HttpHandlerAction httpHandlerAction = new HttpHandlerAction(
                "C1UploadProgress.axd", handlerType, "*");

            if (httpHandlersSection.Handlers.IndexOf(httpHandlerAction) < 0)
                httpHandlersSection.Handlers.Add(httpHandlerAction);

            // 3.1 Access section "httpModules" of sectionGroup "system.web" as split into a separate statement.
            HttpModulesSection httpModulesSection = (HttpModulesSection)conf.GetSection("system.web/httpModules");

            // 3.2 If the section is null, add it to the collection of sections in the section group.
            if (httpModulesSection == null)
            {
                httpModulesSection = new HttpModulesSection();
                sectionGroup.Sections.Add("httpModules", httpModulesSection);
            }

            // 3.3 Add module
            string moduleType = "C1.Web.UI.Controls.C1Upload.UploadModule,C1.Web.UI.Controls.2";
            HttpModuleAction httpModuleAction = new HttpModuleAction(
                "C1UploadModule", moduleType);

            if (httpModulesSection.Modules.IndexOf(httpModuleAction) < 0)
                httpModulesSection.Modules.Add(httpModuleAction);

            // 4.1 Access section "httpRuntime" of sectionGroup "system.web" as split into a separate statement.
            HttpRuntimeSection httpRuntimeSection = (HttpRuntimeSection)conf.GetSection("system.web/httpRuntime");

            // 4.2 If the section is null, add it to the collection of sections in the section group.
            if (httpRuntimeSection == null)
            {
                httpRuntimeSection = new HttpRuntimeSection();
                httpRuntimeSection.MaxRequestLength = 1024 * 100;
                httpRuntimeSection.ExecutionTimeout = new TimeSpan(1, 0, 0);
                sectionGroup.Sections.Add("httpRuntime", httpRuntimeSection);
            }
            else if (!httpRuntimeSection.ElementInformation.IsPresent)
            {
                httpRuntimeSection.MaxRequestLength = 1024 * 100;
                httpRuntimeSection.ExecutionTimeout = new TimeSpan(1, 0, 0);
            }

        }

        /// <summary>
        /// Performs the same handler and module registration under system.webServer, without the
        /// runtime limits.
        /// </summary>
        private void RegisterIIS7(System.Configuration.Configuration conf)
        {
            // 1.1 Access sectionGroup "system.webServer" as split into a separate statement.
            ConfigurationSectionGroup sectionGroup = conf.GetSectionGroup("system.webServer");

            // 1.2 If the section group is null, add it to the collection of section groups.
            if (sectionGroup == null)
            {
                sectionGroup = new ConfigurationSectionGroup();
                conf.SectionGroups.Add("system.webServer", sectionGroup);
            }

            // 2.1 Access section "handlers" of sectionGroup "system.webServer" as split into a separate statement.
            HttpHandlersSection httpHandlersSection = (HttpHandlersSection)conf.GetSection("system.webServer/handlers");

            // 2.2 If the section is null, add it to the collection of sections in the section group.
            if (httpHandlersSection == null)
            {
                httpHandlersSection = new HttpHandlersSection();
                sectionGroup.Sections.Add("handlers", httpHandlersSection);
            }

            // 2.3 Add handler
            string handlerType = "C1.Web.UI.Controls.C1Upload.UploadProgressHandler,C1.Web.UI.Controls.2";
            HttpHandlerAction httpHandlerAction = new HttpHandlerAction(
                "C1UploadProgress.axd", handlerType, "*");

            if (httpHandlersSection.Handlers.IndexOf(httpHandlerAction) < 0)
                httpHandlersSection.Handlers.Add(httpHandlerAction);

            // 3.1 Access section "modules" of sectionGroup "system.webServer" as split into a separate statement.
            HttpModulesSection httpModulesSection = (HttpModulesSection)conf.GetSection("system.webServer/modules");

            // 3.2 If the section is null, add it to the collection of sections in the section group.
            if (httpModulesSection == null)
            {
                httpModulesSection = new HttpModulesSection();
                sectionGroup.Sections.Add("modules", httpModulesSection);
            }

            // 3.3 Add module
            string moduleType = "C1.Web.UI.Controls.C1Upload.UploadModule,C1.Web.UI.Controls.2";
            HttpModuleAction httpModuleAction = new HttpModuleAction(
                "C1UploadModule", moduleType);

            if (httpModulesSection.Modules.IndexOf(httpModuleAction) < 0)
                httpModulesSection.Modules.Add(httpModuleAction);

        }

        /// <summary>
        /// Quietly does nothing when there is no web application service or no configuration. Only
        /// the system.web registration is run here. Minimal save mode writes out only the settings
        /// that differ from inherited values. Afterwards the smart panel is closed.
        /// </summary>
        private void RegisterToWebConfig()
        {
            IWebApplication iWebApplication = (IWebApplication)GetService(typeof(IWebApplication));
            if (iWebApplication == null)
                return;

            System.Configuration.Configuration conf = iWebApplication.OpenWebConfiguration(false);
            if (conf == null)
                return;
            RegisterIISLess7(conf);
            conf.Save(ConfigurationSaveMode.Minimal);

            DesignerActionUIService ActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
            if (ActionUIService != null)
                ActionUIService.HideUI(Component);
        }

        #region Action List Item Properties

        /// <summary>
        /// Each setter goes through SetProperty instead of assigning the field directly, so the
        /// change passes through the designer. ShowTooltip is bound to ShowFullPathToolTip.
        /// </summary>
        public bool ShowTooltip
        {
            get { return _upload.ShowFullPathToolTip; }
            set { SetProperty("ShowFullPathToolTip", value); }
        }

        public bool ShowProgress
        {
            get { return _upload.ShowProgress; }
            set { SetProperty("ShowProgress", value); }
        }

        public bool ShowFullPath
        {
            get { return _upload.ShowFullPath; }
            set { SetProperty("ShowFullPath", value); }
        }

        public bool ShowEmptyPlaceholder
        {
            get { return _upload.ShowEmptyPlaceholder; }
            set { SetProperty("ShowEmptyPlaceholder", value); }
        }

        public int MaximumFiles
        {
            get { return _upload.MaximumFiles; }
            set { SetProperty("MaximumFiles", value); }
        }

        public int MaximumFileSize
        {
            get { return _upload.MaximumFileSize; }
            set { SetProperty("MaximumFileSize", value); }
        }

        #endregion End of Action List Item Properties

        #region Sort Action List Items

        /// <summary>
        /// The items are added in the order they are shown. The base items come next, then the
        /// registration command, which is also shown as a designer verb.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // The name strings must exactly match the public property names of this list.
            items.Add(new DesignerActionPropertyItem("MaximumFileSize", Localization.C1Localizer.GetString("C1Upload.SmartTag.MaxFileSize"), "Settings"));
            items.Add(new DesignerActionPropertyItem("MaximumFiles", Localization.C1Localizer.GetString("C1Upload.SmartTag.MaxFiles"), "Settings"));
            items.Add(new DesignerActionPropertyItem("ShowFullPath", Localization.C1Localizer.GetString("C1Upload.SmartTag.ShowFullPath"), "Settings"));
            items.Add(new DesignerActionPropertyItem("ShowProgress", Localization.C1Localizer.GetString("C1Upload.SmartTag.ShowProgress"), "Settings"));
            items.Add(new DesignerActionPropertyItem("ShowTooltip", Localization.C1Localizer.GetString("C1Upload.SmartTag.ShowTooltip"), "Settings"));

            AddBaseSortedActionItems(items);

            DesignerActionMethodItem mi = new DesignerActionMethodItem(this,
                "RegisterToWebConfig",
                Localization.C1Localizer.GetString("C1Upload.SmartTag.RegisterinWebConfig"),
                "",
                Localization.C1Localizer.GetString("C1Upload.SmartTag.RegisterinWebConfigDescription"),
                true);
            items.Add(mi);

            return items;
        }

        #endregion End of Sort Action List Items

    }
}
