using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using C1Wizard;
using Xunit;

namespace NetFx.Tests
{
    public class WizardTests
    {
        static Dictionary<string, string> Replacements(string framework) =>
            new Dictionary<string, string> { ["$targetframeworkversion$"] = framework };

        // the dialog's view model, as CreateDialog makes it, writes the chosen theme into the template's tokens
        [Fact]
        public void ThemeChoiceFillsTheTemplateTokens()
        {
            var replacements = Replacements("4.7.2");
            var model = new WPFDialogContentViewModel(replacements);
            Assert.Equal("C1Blue", model.SelectedTheme.Name);
            Assert.Equal("C1ThemeC1Blue", replacements["$classname$"]);
            Assert.Equal("", replacements["$seriesrefernces$"]);
            Assert.Equal("false", replacements["$isribbon$"]);

            model.SelectedTheme = model.Themes.Single(t => t.Name == "Office2016White");
            model.IsApplyToMainWindow = true;
            Assert.Equal("Office2016", replacements["$references$"]);
            Assert.Equal("<Reference Include=\"C1.WPF.Theming.Office2016Black.4.6.2\" />", replacements["$seriesrefernces$"]);
            Assert.Equal("true", replacements["$isribbon$"]);
            Assert.Equal("C1ThemeRibbonOffice2016White", replacements["$ribbonclassname$"]);

            // another theme turns the ribbon off again
            model.SelectedTheme = model.Themes.Single(t => t.Name == "ShinyBlue");
            Assert.Equal("false", replacements["$isribbon$"]);
            Assert.Equal("", replacements["$ribbonclassname$"]);
        }

        // before 4.6.2 the Material themes are not offered, the ribbon option is off and the series take the ".4" names
        [Fact]
        public void OlderFrameworks()
        {
            var replacements = Replacements("4.5.2");
            var model = new WPFDialogContentViewModel(replacements);
            Assert.DoesNotContain(model.Themes, t => t.Name.StartsWith("Material"));
            // a two-part version such as 4.6 is before 4.6.2 too
            Assert.DoesNotContain(new WPFDialogContentViewModel(Replacements("4.6")).Themes, t => t.Name.StartsWith("Material"));
            model.SelectedTheme = model.Themes.Single(t => t.Name == "Cosmopolitan");
            Assert.False(model.IsApplyToMainWindowEnable);
            Assert.Equal("<Reference Include=\"C1.WPF.Theming.CosmopolitanDark.4\" />", replacements["$seriesrefernces$"]);
        }

        // cancelling a project added to an existing solution, whose folder name contains the project's, deletes only
        // the project's folder, not the solution's other projects
        [Fact]
        public void CancelInAnExistingSolutionDeletesOnlyTheProjectFolder()
        {
            var solution = Path.Combine(Path.GetTempPath(), "AppSolution" + System.Guid.NewGuid().ToString("N"));
            var project = Path.Combine(solution, "App");
            Directory.CreateDirectory(Path.Combine(solution, "Other"));
            Directory.CreateDirectory(project);
            try
            {
                var replacements = new Dictionary<string, string>
                {
                    ["$projectname$"] = "App", ["$solutiondirectory$"] = solution,
                    ["$destinationdirectory$"] = project, ["$exclusiveproject$"] = "False",
                };
                // called without an instance: the wizard classes, with EnvDTE in their signatures, cannot be made on Mono
                var cleanUp = typeof(C1ProjectTemplateWizard).GetMethod("CleanUp", BindingFlags.NonPublic | BindingFlags.Instance);
                ((System.Action<Dictionary<string, string>>)System.Delegate.CreateDelegate(
                    typeof(System.Action<Dictionary<string, string>>), null, cleanUp))(replacements);
                Assert.False(Directory.Exists(project));
                Assert.True(Directory.Exists(Path.Combine(solution, "Other")));
            }
            finally
            {
                if (Directory.Exists(solution)) Directory.Delete(solution, true);
            }
        }
    }
}
