using C1.WPF.Wizard.Localization;
using EnvDTE;
using System.Collections.Generic;

namespace C1Wizard
{
    /// <summary>
    /// WPF Wizard class
    /// </summary>
    public class WPFProjectTemplateWizard : C1ProjectTemplateWizard
    {
        private Dictionary<string, string> _replacements;

        /// <summary>
        /// Apply to project template
        /// </summary>
        /// <param name="replacementsDictionary"></param>
        public override void ApplyToProjectTemplate(Dictionary<string, string> replacementsDictionary)
        {
            
        }

        /// <summary>
        /// The before opening file
        /// </summary>
        /// <param name="projectItem">The project item</param>
        public override void BeforeOpeningFile(ProjectItem projectItem)
        {
            
        }

        /// <summary>
        /// Create the wizard dialog
        /// </summary>
        /// <param name="replacementsDictionary"></param>
        /// <returns></returns>
        public override WizardDialog CreateDialog(Dictionary<string, string> replacementsDictionary)
        {
            // Stored because the view model writes into this same dictionary, which RunStarted
            // later hands back to the template.
            _replacements = replacementsDictionary;
            // Height is set here because the dialog window defines only its width and cannot be
            // resized.
            WizardDialog dialog = new WizardDialog() {Title = Resources.WPF_WizardTitle, Height = 360 };
            // Constructing the view model immediately writes the default theme's tokens into the
            // dictionary.
            WPFDialogContent content = new WPFDialogContent { DataContext = new WPFDialogContentViewModel(_replacements)};
            dialog.DialogContent = content;
            return dialog;
        }

        /// <summary>
        /// The ProjectItemFinishedGenerating
        /// </summary>
        /// <param name="projectItem"></param>
        public override void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
        }

        /// <summary>
        /// Run after solution save
        /// </summary>
        /// <param name="project"></param>
        public override void RunAfterSaveSolution(Project project)
        {
        }

        /// <summary>
        /// Run before solution save
        /// </summary>
        /// <param name="project"></param>
        public override void RunBeforeSaveSolution(Project project)
        {
        }

        /// <summary>
        /// Run before dialog create
        /// </summary>
        /// <param name="replacementsDictionary"></param>
        public override void RunBeforeWizardDialogCreate(Dictionary<string, string> replacementsDictionary)
        {
        }

        /// <summary>
        /// Run finished
        /// </summary>
        public override void RunFinished()
        {
        }
    }
}
