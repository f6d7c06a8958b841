// Stand-in for Visual Studio's project template wizard interface (Microsoft.VisualStudio.TemplateWizard): the members
// that 331_C1Wizard's wizard implements and throws, written from those callers. Visual Studio, the host that calls a
// wizard while it makes a project from a template, is not rebuilt; an example plays its part.
using System;
using System.Collections.Generic;
using EnvDTE;

namespace Microsoft.VisualStudio.TemplateWizard
{
    /// <summary>What the host is making from the template.</summary>
    public enum WizardRunKind
    {
        AsNewItem,
        AsNewProject,
        AsMultiProject
    }

    /// <summary>The calls a host makes on a template wizard, in the order it makes them.</summary>
    public interface IWizard
    {
        void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);
        void ProjectFinishedGenerating(Project project);
        void ProjectItemFinishedGenerating(ProjectItem projectItem);
        bool ShouldAddProjectItem(string filePath);
        void BeforeOpeningFile(ProjectItem projectItem);
        void RunFinished();
    }

    /// <summary>Thrown by a wizard to tell the host to stop making the project.</summary>
    public class WizardBackoutException : Exception
    {
        public WizardBackoutException() { }
        public WizardBackoutException(string message) : base(message) { }
    }
}
