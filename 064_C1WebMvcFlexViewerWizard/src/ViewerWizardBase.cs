/*
 * Base for template wizards that run their own settings step and then hand every template callback
 * on to NuGet's template wizard, which the constructor loads by reflection. RunStarted inspects
 * the target project, lets the subclass build a model and its settings window, and cancels the
 * template unless the dialog is confirmed. It then creates a helper from the project, model,
 * startup helper and replacements and calls the helper before NuGet's wizard; RunFinished keeps
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace C1.Web.Mvc.FlexViewerWizard
{
    public abstract partial class ViewerWizardBase
    {
        #region Fields

        /// <summary>
        /// Assigned only in RunStarted after the settings dialog is confirmed; RunFinished relies
        /// on it being set.
        /// </summary>
        private WizardHelperBase _wizardHelper;

        #endregion

        #region Create

        internal abstract ViewerSettingsBase CreateModel(ProjectEx project);

        #endregion

        #region Startup/Shutdown

        internal abstract StartupHelperBase StartupHelper { get; }

        protected abstract Window CreateSettingsWindow(ViewerSettingsBase model);

        #endregion

        #region IWizard Implementation

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
            _wizard.BeforeOpeningFile(projectItem);
        }

        public void ProjectFinishedGenerating(Project project)
        {
            _wizard.ProjectFinishedGenerating(project);
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
            _wizard.ProjectItemFinishedGenerating(projectItem);
        }

        public void RunFinished()
        {
            _wizardHelper.RunFinished();
            _wizard.RunFinished();
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacements, WizardRunKind runKind, object[] customParams)
        {
            var project = new ProjectEx(automationObject);
            var model = CreateModel(project);
            var dialog = CreateSettingsWindow(model);
            // ShowDialog returns a nullable bool, so both false and null count as a cancel, and
            // WizardCancelledException makes Visual Studio abandon the template.
            if (dialog.ShowDialog() != true)
            {
                throw new WizardCancelledException();
            }

            // The helper is created and started before NuGet's wizard receives the same
            // replacements dictionary.
            _wizardHelper = WizardHelperBase.Create(project, model, StartupHelper, replacements);
            _wizardHelper.RunStarted(customParams);

            _wizard.RunStarted(automationObject, replacements, runKind, customParams);
        }

        /// <summary>
        /// Every generated item is added; NuGet's wizard is not consulted here.
        /// </summary>
        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }
        #endregion

        #region Project requirements check

        /// <summary>
        /// For ASP.NET Core, returns false if any target framework starts with "netcoreapp",
        /// "netstandard" or "net5.0", so ["net461"] gives true, ["netcoreapp2.1"] gives false, and
        /// an empty list gives true. Other projects pass only when they are MVC 5.
        /// </summary>
        internal bool CheckProjectServiceSupported(ProjectEx project)
        {
            if (project.MvcVersion == MvcVersion.AspNetCore)
            {
                return !project.NetVersions.Any(v => v.StartsWith("netcoreapp") || v.StartsWith("netstandard") || v.StartsWith("net5.0"));
            }
            return project.MvcVersion == MvcVersion.Mvc5;
        }

        #endregion
        #region Constructor

        protected ViewerWizardBase()
        {
            // The NuGet interop assembly is loaded by its full strong name; if it cannot be
            // loaded, construction of the wizard throws.
            _wizard = (IWizard)Assembly.Load("NuGet.VisualStudio.Interop, Version=1.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a").CreateInstance("NuGet.VisualStudio.TemplateWizard");
        }

        #endregion
    }
}
