using System.Linq;
using C1.Web.Mvc.FlexViewerWizard;
using Xunit;

namespace NetFx.Tests
{
    public class FlexViewerWizardTests
    {
        // the startup file the wizard adds the viewer's providers to: it finds the configuration method, its app
        // argument and the provider statements already there, and writes new ones in the project's language
        [Fact]
        public void FindsTheStartupMethodAndItsProviderStatementsInCSharp()
        {
            var lines = new[]
            {
                "public partial class Startup",
                "{",
                "    public void Configuration(IAppBuilder app)",
                "    {",
                "        // app.UseReportProviders().Add(\"old\", x);",
                "        app.UseStorageProviders().AddDiskStorage(\"root\",",
                "            GetFullRoot(\"Files\"));",
                "        if (true) { app.UseCors(); }",
                "        app.UseReportProviders().Add(\"files\", new Provider());",
                "    }",
                "}",
            }.ToList();
            var processor = CodeProcessor.Create(VsLanguage.CSharp);
            var method = processor.FindMethod("Configuration", lines);
            Assert.Equal(2, method.Start);
            Assert.Equal(9, method.End);
            Assert.Equal("        ", method.NestedIndent);
            var app = method.Arguments.Single();
            Assert.Equal("IAppBuilder", app.Type);
            Assert.Equal("app", app.Name);
            // a statement whose parentheses stay open over lines is taken whole; the commented one is skipped
            var statements = processor.FindUseProvidersStatements("app.Use", lines, method);
            Assert.Equal(new[] { "5-6", "7-7", "8-8" }, statements.Select(s => s.Start + "-" + s.End));
            Assert.Equal("using System.Web.Http;", processor.CreateUsing("System.Web.Http"));
            Assert.Equal("GlobalConfiguration.Configure(WebApiConfig.Register);",
                processor.CreateStatement("GlobalConfiguration.Configure(" + processor.CreateActionArg("WebApiConfig.Register") + ")"));
            // a method that is not there is not found
            Assert.Equal(-1, processor.FindMethod("Missing", lines).Start);
        }

        [Fact]
        public void FindsTheStartupMethodInVisualBasic()
        {
            var lines = new[]
            {
                "Partial Public Class Startup",
                "\tPublic Sub Configuration(ByVal app As IAppBuilder)",
                "\t\t' app.UseStorageProviders()",
                "\t\tapp.UseStorageProviders().AddDiskStorage(\"root\", \"Files\")",
                "\tEnd Sub",
                "End Class",
            }.ToList();
            var processor = CodeProcessor.Create(VsLanguage.Vb);
            var method = processor.FindMethod("Configuration", lines);
            Assert.Equal(1, method.Start);
            Assert.Equal(4, method.End);
            Assert.Equal("\t\t", method.NestedIndent);
            Assert.Equal("app", method.Arguments.Single().Name);
            Assert.Equal(3, processor.FindUseProvidersStatements("app.Use", lines, method).Single().Start);
            Assert.Equal("Imports System.Web.Http", processor.CreateUsing("System.Web.Http"));
            Assert.Equal("AddressOf WebApiConfig.Register", processor.CreateActionArg("WebApiConfig.Register"));
        }
    }
}
