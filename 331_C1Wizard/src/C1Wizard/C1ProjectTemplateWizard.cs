using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using System.Collections.Generic;
using System.IO;

namespace C1Wizard
{
    /// <summary>
    /// Base Wizard class
    /// </summary>
    public abstract class C1ProjectTemplateWizard : IWizard
    {
        /// <summary>
        /// The Wizard Project finished generating
        /// </summary>
        /// <param name="project">The project.</param>
        public void ProjectFinishedGenerating(Project project)
        {
            // Runs the before-save hook, then the after-save hook. Nothing in this class saves
            // between them.
            RunBeforeSaveSolution(project);
            RunAfterSaveSolution(project);
        }

        /// <summary>
        /// Start the Wizard.
        /// </summary>
        /// <param name="automationObject">The automation object.</param>
        /// <param name="replacementsDictionary">The replacements dictionary.</param>
        /// <param name="runKind">Kind of the run.</param>
        /// <param name="customParams">The custom parameters.</param>
        /// <exception cref="WizardBackoutException"></exception>
        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            // Runs before the dialog is built, so subclasses can add dictionary entries that the
            // dialog's view model reads.
            RunBeforeWizardDialogCreate(replacementsDictionary);

            // ShowDialog returns bool?. A null result is treated as a cancel, and so is closing
            // the window without choosing OK.
            bool result = CreateDialog(replacementsDictionary).ShowDialog().GetValueOrDefault();

            if (!result)
            {
                // The created folder is deleted before the backout exception.
                // WizardBackoutException makes Visual Studio abandon project creation.
                CleanUp(replacementsDictionary);

                throw new WizardBackoutException();
            }

            // Reached only on OK. By this point the dialog's view model has already written its
            // choices into this same dictionary.
            ApplyToProjectTemplate(replacementsDictionary);
        }

        /// <summary>
        /// Whether the project item should be added.
        /// </summary>
        /// <param name="filePath">Template file path</param>
        /// <returns></returns>
        public bool ShouldAddProjectItem(string filePath)
        {
            // Every item in the template is added.
            return true;
        }

        /// <summary>
        /// Do some C1 specified template parameters by the the wizard user input
        /// </summary>
        /// <param name="replacementsDictionary"></param>
        public abstract void ApplyToProjectTemplate(Dictionary<string, string> replacementsDictionary);

        /// <summary>
        /// A project item will be opened.
        /// </summary>
        /// <param name="projectItem">The project item.</param>
        public abstract void BeforeOpeningFile(ProjectItem projectItem);

        /// <summary>
        /// Represents the current item 
        ///     being added as a result of the Add new item menu.
        /// </summary>
        /// <param name="projectItem">The project item.</param>
        public abstract void ProjectItemFinishedGenerating(ProjectItem projectItem);

        /// <summary>
        /// Once the whole wizard has run, we generate this.
        /// </summary>
        public abstract void RunFinished();

        /// <summary>
        /// Runs the before save solution.
        /// </summary>
        /// <param name="project">The project.</param>
        public abstract void RunBeforeSaveSolution(Project project);

        /// <summary>
        /// Runs the after save solution.
        /// </summary>
        /// <param name="project">The project.</param>
        public abstract void RunAfterSaveSolution(Project project);

        /// <summary>
        /// Start the wizard dialog
        /// </summary>
        /// <param name="replacementsDictionary"></param>
        public abstract void RunBeforeWizardDialogCreate(Dictionary<string, string> replacementsDictionary);

        /// <summary>
        /// If the solution directory path contains the project name (a case-sensitive substring
        /// check) and a new solution is being created with the project, the whole solution
        /// directory is removed. Otherwise only the project's
        /// destination directory is removed. For example, solution directory C:\src\App with
        /// project App, created with a new solution, means C:\src\App is deleted.
        /// </summary>
        private string GetCleanUpPath(Dictionary<string, string> replacementsDictionary)
        {
            string projectName = replacementsDictionary["$projectname$"];
            string exclusiveValue;
            bool exclusiveProject;
            bool newSolution = replacementsDictionary.TryGetValue("$exclusiveproject$", out exclusiveValue)
                && bool.TryParse(exclusiveValue, out exclusiveProject) && exclusiveProject;
            if (!newSolution || !replacementsDictionary["$solutiondirectory$"].Contains(projectName))
            {
                return replacementsDictionary["$destinationdirectory$"];
            }
            return replacementsDictionary["$solutiondirectory$"];
        }

        private void CleanUp(Dictionary<string, string> replacementsDictionary)
        {
            DirectoryInfo di = new DirectoryInfo(GetCleanUpPath(replacementsDictionary));
            // Recursive: removes every file and subfolder under the path.
            di.Delete(true);
        }

        /// <summary>
        /// Ccreate the dialog for wizard
        /// </summary>
        /// <param name="replacementsDictionary"></param>
        /// <returns></returns>
        public abstract WizardDialog CreateDialog(Dictionary<string, string> replacementsDictionary);
    }
}
