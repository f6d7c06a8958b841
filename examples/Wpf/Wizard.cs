using System;
using System.Collections.Generic;
using System.IO;
using C1Wizard;
using Microsoft.VisualStudio.TemplateWizard;

namespace Examples
{
    /// <summary>
    /// Plays Visual Studio's part for the WPF project template wizard: starts it on a new project in a temporary
    /// folder; its dialog asks for a theme, and the template tokens it fills are printed. Cancelling the dialog backs
    /// out, and the wizard deletes the project's folder, as it does in Visual Studio.
    /// </summary>
    public static class Wizard
    {
        public static void Run(string[] args)
        {
            var folder = Path.Combine(Path.GetTempPath(), "WizardExample");
            Directory.CreateDirectory(folder);
            var replacements = new Dictionary<string, string>
            {
                ["$projectname$"] = "WizardExample",
                ["$solutiondirectory$"] = folder,
                ["$destinationdirectory$"] = folder,
                ["$targetframeworkversion$"] = "4.7.2",
            };
            try
            {
                new WPFProjectTemplateWizard().RunStarted(null, replacements, WizardRunKind.AsNewProject, new object[0]);
                foreach (var token in replacements)
                    Console.WriteLine(token.Key + " = " + token.Value);
            }
            catch (WizardBackoutException)
            {
                Console.WriteLine("cancelled; " + folder + (Directory.Exists(folder) ? " kept" : " deleted"));
            }
        }
    }
}
