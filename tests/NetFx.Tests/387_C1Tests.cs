using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.FenleVel;
using C1.FenleVel.Design;
using C1.TalleRen;
using C1.TalleRen.Design;
using Xunit;

namespace NetFx.Tests
{
    // the report engine's design assembly (C1.TalleRen.4.Design): the property grid's list of an enum property's values
    public class SortedEnumConverterTests
    {
        public enum Shape { Zeta, None, Alpha, Mid }

        private class Holder
        {
            // as the runtime's Field names the converter: by type name and assembly
            [TypeConverter("C1.TalleRen.Design.SortedEnumConverter, C1.TalleRen.4.Design")]
            public Shape Shape { get; set; }
        }

        [Fact]
        public void TheGridListsNoneFirstThenTheNamesInOrder()
        {
            typeof(C1.TalleRen.Design.SortedEnumConverter).ToString();   // the design assembly is loaded as a designer would load it
            TypeConverter tc = TypeDescriptor.GetProperties(typeof(Holder))["Shape"].Converter;
            Assert.IsType<C1.TalleRen.Design.SortedEnumConverter>(tc);
            var values = tc.GetStandardValues().Cast<Shape>().ToArray();
            Assert.Equal(new[] { Shape.None, Shape.Alpha, Shape.Mid, Shape.Zeta }, values);
            Assert.Equal(Shape.Mid, tc.ConvertFromString("Mid"));
        }
    }

    // the designers of the print document and of the report component on a DesignSurface, the report picker of the
    // Load Report action, and the page settings' drop-down editor. The components are made behind their licence
    // checks (the constructor refuses; then the initialization it runs after the check), as 155's tests make them.
    [Collection("C1PrintDocument")]
    public class ReportDesignersTests
    {
        const string Definitions = @"<Reports>
<Report><Name>Products</Name>
  <Groups><Group><Name>ByCategory</Name><GroupBy>Category</GroupBy></Group></Groups>
  <Sections><Section><Name>Detail</Name><Type>0</Type><Height>300</Height></Section>
    <Section><Name>Header</Name><Type>1</Type><Height>300</Height></Section></Sections>
  <Fields><Field><Name>fTitle</Name><Section>1</Section><Text>Products</Text><Width>3000</Width><Height>300</Height></Field></Fields>
</Report>
<Report><Name>Customers</Name>
  <Sections><Section><Name>Detail</Name><Type>0</Type><Height>300</Height></Section></Sections>
  <Fields><Field><Name>fName</Name><Section>0</Section><Text>Name</Text><Width>3000</Width><Height>300</Height></Field>
    <Field><Name>fCity</Name><Section>0</Section><Text>City</Text><Left>3000</Left><Width>3000</Width><Height>300</Height></Field></Fields>
</Report></Reports>";

        // the component as its constructor makes it once the licence check has passed: the check refuses, then the
        // initialization (C1PrintDocument.InitDocument, TalleRen.Initialize) that the constructor runs after it
        static T BehindLicence<T>(string init)
        {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(T).GetMethod(init, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            return o;
        }

        static C1PrintDocument NewDocument() { return BehindLicence<C1PrintDocument>("InitDocument"); }
        static TalleRen NewReport() { return BehindLicence<TalleRen>("Initialize"); }

        static string[] Texts(DesignerActionList list)
        {
            return list.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName).ToArray();
        }

        static string DefinitionFile(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), "des387_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            return path;
        }

        // the component put on a form's design surface, as dropped from the toolbox: the designer its [Designer] names
        static IDesigner Sited(DesignSurface surface, IComponent component, string name)
        {
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            host.Container.Add(component, name);
            return host.GetDesigner(component);
        }

        [Fact]
        public void APrintDocumentOnADesignSurfaceGetsItsDesignerWithTheViewersAndAboutLists()
        {
            using (var surface = new DesignSurface())
            {
                var designer = Assert.IsType<C1PrintDocumentDesigner>(Sited(surface, NewDocument(), "doc1"));
                DesignerActionListCollection lists = designer.ActionLists;
                Assert.Same(lists, designer.ActionLists);
                Assert.Equal(3, lists.Count);
                Assert.IsType<DocumentViewersActionList>(lists[0]);
                Assert.Empty(Texts(lists[0]));                        // no viewer on the form: no header, no items
                Assert.IsType<C1.Win.Localization.Design.LocalizeActionList>(lists[1]);
                Assert.Equal(new[] { "About C1PrintDocument" }, Texts(lists[2]));
            }
        }

        [Fact]
        public void AMultiDocumentOnADesignSurfaceGetsItsDesignerByTheNameItGives()
        {
            var md = (C1MultiDocument)FormatterServices.GetUninitializedObject(typeof(C1MultiDocument));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1MultiDocument).GetConstructor(Type.EmptyTypes).Invoke(md, null));
            Assert.IsType<LicenseException>(e.InnerException);
            using (var surface = new DesignSurface())
            {
                var designer = Assert.IsType<C1MultiDocumentDesigner>(Sited(surface, md, "multi1"));
                Assert.IsType<C1.Win.Localization.Design.LocalizeActionList>(designer.ActionLists[1]);
                Assert.Equal(new[] { "About C1MultiDocument" }, Texts(designer.ActionLists[2]));
            }
        }

        [Fact]
        public void AReportOnADesignSurfaceGetsLoadAndEditReportActionsAsVerbs()
        {
            using (var surface = new DesignSurface())
            {
                var designer = Assert.IsType<ReportDesigner>(Sited(surface, NewReport(), "report1"));
                DesignerActionListCollection lists = designer.ActionLists;
                Assert.Equal(4, lists.Count);
                var items = lists[0].GetSortedActionItems().Cast<DesignerActionMethodItem>().ToArray();
                Assert.Equal(new[] { DesignStrings.TalleRen.LoadReport, DesignStrings.TalleRen.EditReport }, items.Select(i => i.DisplayName));
                Assert.Equal(new[] { "Load Report...", "Edit Report..." }, items.Select(i => i.DisplayName));
                Assert.Equal("Loads an existing report definition from an XML file", items[0].Description);
                Assert.All(items, i => Assert.True(i.IncludeAsDesignerVerb));
                var localize = Assert.IsType<C1.Win.Localization.Design.LocalizeActionList>(lists[2]);
                Assert.Same(designer.Component, localize.Component);
                Assert.Equal(new[] { "Localize" }, localize.GetSortedActionItems().Cast<DesignerActionMethodItem>().Select(i => i.MemberName));
                Assert.Equal(new[] { "About TalleRen" }, Texts(lists[3]));
            }
        }

        [Fact]
        public void ThePickerListsTheFilesReportsAndLoadsTheChosenOneIntoTheReport()
        {
            string file = DefinitionFile(Definitions);
            try
            {
                var report = NewReport();
                using (var picker = new ReportPickerForm())
                {
                    picker.Report = report;
                    picker.FileName = file;
                    Assert.Equal("Products", picker.ReportName);       // the first is selected
                    Assert.Equal("1 Groups, 2 Sections, 1 Fields.", picker.InfoText);
                    picker.ReportName = "Customers";
                    Assert.Equal("0 Groups, 1 Sections, 2 Fields.", picker.InfoText);
                    Assert.True(picker.AcceptReport());
                    Assert.Equal(DialogResult.OK, picker.DialogResult);
                }
                Assert.Equal("Customers", report.ReportName);
                Assert.Equal(new[] { "fName", "fCity" }, report.Fields.Cast<Field>().Select(f => f.Name));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void AFileWithoutReportsOrNotThereIsReportedAndNothingIsLoaded()
        {
            string file = DefinitionFile("<Reports/>");
            try
            {
                var report = NewReport();
                using (var picker = new ReportPickerForm { Report = report })
                {
                    picker.FileName = file;
                    Assert.StartsWith("Failed to load report:\r\nFile '", picker.InfoText);
                    Assert.False(picker.AcceptReport());
                    picker.FileName = file + ".missing";
                    Assert.StartsWith("Failed to load report:", picker.InfoText);
                    Assert.Null(picker.ReportName);
                    Assert.False(picker.AcceptReport());
                    Assert.NotEqual(DialogResult.OK, picker.DialogResult);
                }
                Assert.Empty(report.Fields.Cast<Field>());
            }
            finally { File.Delete(file); }
        }

        // the report's editors and converters, named by the engine's [Editor]/[TypeConverter] attributes in this assembly
        // (497's design files): what the property grid finds for a report sited on a design surface and for its field
        [Fact]
        public void AReportsPropertiesGetTheEditorsAndConvertersTheyNameInTheDesignAssembly()
        {
            string file = DefinitionFile(Definitions);
            try
            {
                using (var surface = new DesignSurface())
                {
                    var report = NewReport();
                    Assert.IsType<ReportDesigner>(Sited(surface, report, "report1"));
                    report.Load(file, "Customers");
                    Field field = report.Fields["fName"];
                    Func<object, string, object> editor = (o, name) => TypeDescriptor.GetProperties(o)[name].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                    Func<object, string, TypeConverter> converter = (o, name) => TypeDescriptor.GetProperties(o)[name].Converter;
                    Assert.IsType<StatementEditor>(editor(report, "OnOpen"));
                    Assert.IsType<DataSourceEditor>(editor(report, "DataSource"));
                    Assert.IsType<LayoutEditor>(editor(report, "Layout"));
                    Assert.IsType<TextFieldEditor>(editor(field, "Text"));
                    Assert.IsType<PictureHolderEditor>(editor(field, "Picture"));
                    Assert.IsType<SubreportFieldConverter>(converter(field, "Subreport"));
                    var length = Assert.IsType<PageUnitConverter>(converter(field, "Left"));
                    Assert.Equal("C1.TalleRen.4.Design", length.GetType().Assembly.GetName().Name);
                    Assert.Equal(1440.0, length.ConvertFromInvariantString("2.54cm"));     // twips
                    Assert.IsType<PageUnitConverter>(converter(report.Layout, "MarginLeft"));
                }
            }
            finally { File.Delete(file); }
        }

        // the designer host's editor service: the drop-down window shows the control, where the user acts
        class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            readonly Action<C1PageSettingsEditorControl> _user;
            public int Closed;
            public EditorService(Action<C1PageSettingsEditorControl> user) { _user = user; }
            public void CloseDropDown() { Closed++; }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void DropDownControl(Control control)
            {
                using (var window = new Form { ShowInTaskbar = false })
                {
                    window.Controls.Add(control);
                    window.Show();
                    _user((C1PageSettingsEditorControl)control);
                    window.Controls.Remove(control);
                }
            }
        }

        [Fact]
        public void ThePageSettingsEditorEditsACopyOfTheSettingsAndHandsItBackOnEnter()
        {
            // the editor the page layout's PageSettings names by its design assembly
            var editor = Assert.IsType<C1PageSettingsEditor>(TypeDescriptor.GetProperties(typeof(PageLayout))["PageSettings"].GetEditor(typeof(System.Drawing.Design.UITypeEditor)));
            var old = new C1PageSettings { PaperKind = PaperKind.Letter };
            var service = new EditorService(c =>
            {
                Assert.Equal(PaperKind.Letter, c.PaperKindBox.SelectedItem);
                c.PaperKindBox.SelectedItem = PaperKind.A5;
                c.LandscapeBox.Checked = true;
                Assert.Equal("210mm", c.WidthBox.Text);                 // A5 turned: 210mm wide
                c.LeftMarginBox.Text = "2cm";
                Assert.True(c.PressKey(Keys.Return));
            });
            var edited = Assert.IsType<C1PageSettings>(editor.EditValue(null, service, old));
            Assert.NotSame(old, edited);
            Assert.Equal(PaperKind.A5, edited.PaperKind);
            Assert.True(edited.Landscape);
            Assert.Equal(new Unit(210, UnitTypeEnum.Mm), edited.Width);
            Assert.Equal(new Unit(2, UnitTypeEnum.Cm), edited.LeftMargin);
            Assert.Equal(PaperKind.Letter, old.PaperKind);              // the old settings are untouched
            Assert.False(old.Landscape);
            Assert.Equal(1, service.Closed);
        }

        [Fact]
        public void ALengthThatDoesNotParseKeepsTheDropDownOpenAndEscapeKeepsTheOldSettings()
        {
            var old = new C1PageSettings();
            string error = null;
            var service = new EditorService(c =>
            {
                c.LeftMarginBox.Text = "wide";
                c.PressKey(Keys.Return);
                error = c.ErrorText;
                Assert.True(c.PressKey(Keys.Escape));
            });
            Assert.Same(old, new C1PageSettingsEditor().EditValue(null, service, old));
            Assert.Equal("Left: \"wide\" is not a length.", error);
            Assert.Equal(1, service.Closed);                              // only Escape closed it
        }
    }
}
