using System.Collections.Generic;
using System.Linq;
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
            model.SelectedTheme = model.Themes.Single(t => t.Name == "Cosmopolitan");
            Assert.False(model.IsApplyToMainWindowEnable);
            Assert.Equal("<Reference Include=\"C1.WPF.Theming.CosmopolitanDark.4\" />", replacements["$seriesrefernces$"]);
        }
    }
}
