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

namespace Examples
{
    /// <summary>
    /// The report engine's designers (387_C1, C1.TalleRen.4.Design) on a DesignSurface: a print document and a report
    /// component (each made behind its licence check, which refuses) get the designers their [Designer] attributes
    /// name, with their smart-tag action lists; the report's Load Report picker lists a definition file's reports and
    /// loads one; the page settings' drop-down editor changes a page layout's paper.
    /// </summary>
    public static class ReportDesigners
    {
        const string Definitions = @"<Reports>
<Report><Name>Products</Name><Sections><Section><Name>Detail</Name><Type>0</Type><Height>300</Height></Section></Sections>
  <Fields><Field><Name>fProduct</Name><Section>0</Section><Text>Product</Text><Calculated>-1</Calculated><Width>3000</Width><Height>300</Height></Field></Fields></Report>
<Report><Name>Customers</Name><Sections><Section><Name>Detail</Name><Type>0</Type><Height>300</Height></Section></Sections>
  <Fields><Field><Name>fName</Name><Section>0</Section><Text>Name</Text><Width>3000</Width><Height>300</Height></Field>
  <Field><Name>fCity</Name><Section>0</Section><Text>City</Text><Left>3000</Left><Width>3000</Width><Height>300</Height></Field></Fields></Report>
</Reports>";

        static T BehindLicence<T>(string init)
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            try { typeof(T).GetConstructor(Type.EmptyTypes).Invoke(o, null); }
            catch (TargetInvocationException e) { Console.WriteLine("licence: " + e.InnerException.Message); }
            typeof(T).GetMethod(init, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            return o;
        }

        static void ShowLists(string name, DesignerActionListCollection lists)
        {
            foreach (DesignerActionList list in lists)
                foreach (DesignerActionItem item in list.GetSortedActionItems())
                    Console.WriteLine("  {0} smart tag: {1} ({2})", name, item.DisplayName, list.GetType().Name);
        }

        // the host's editor service: the drop-down where the "user" picks A5 landscape and presses Enter
        class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            public void DropDownControl(Control control)
            {
                var c = (C1PageSettingsEditorControl)control;
                using (var dropDown = new Form { ShowInTaskbar = false })
                {
                    dropDown.Controls.Add(c);
                    dropDown.Show();
                    c.PaperKindBox.SelectedItem = PaperKind.A5;
                    c.LandscapeBox.Checked = true;
                    c.LeftMarginBox.Text = "2cm";
                    c.PressKey(Keys.Return);
                    dropDown.Controls.Remove(c);
                }
            }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
        }

        public static void Run(string[] args)
        {
            var doc = BehindLicence<C1PrintDocument>("InitDocument");
            var report = BehindLicence<TalleRen>("Initialize");

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(doc, "c1PrintDocument1");
                host.Container.Add(report, "talleRen1");
                var docDesigner = (ComponentDesigner)host.GetDesigner(doc);
                var reportDesigner = (ComponentDesigner)host.GetDesigner(report);
                Console.WriteLine("c1PrintDocument1's designer: " + docDesigner.GetType().FullName);
                ShowLists("c1PrintDocument1", docDesigner.ActionLists);
                Console.WriteLine("talleRen1's designer: " + reportDesigner.GetType().FullName);
                ShowLists("talleRen1", reportDesigner.ActionLists);

                // Load Report...: the picker the action opens, driven through its own members and OK path
                string file = Path.Combine(Path.GetTempPath(), "ReportDesigners.xml");
                File.WriteAllText(file, Definitions);
                using (var picker = new ReportPickerForm { Report = report })
                {
                    picker.FileName = file;
                    Console.WriteLine("picker: {0} ({1})", picker.ReportName, picker.InfoText);
                    picker.ReportName = "Customers";
                    Console.WriteLine("picker: {0} ({1}), OK: {2}", picker.ReportName, picker.InfoText, picker.AcceptReport());
                }
                Console.WriteLine("talleRen1 loaded {0}: fields {1}", report.ReportName,
                    string.Join(", ", report.Fields.Cast<Field>().Select(f => f.Name)));
                File.Delete(file);
            }

            // the page layout's PageSettings in the property grid: its editor, named by the design assembly
            var layout = new PageLayout { PageSettings = new C1PageSettings { PaperKind = PaperKind.Letter } };
            PropertyDescriptor pd = TypeDescriptor.GetProperties(layout)["PageSettings"];
            var editor = (System.Drawing.Design.UITypeEditor)pd.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
            var before = layout.PageSettings;
            layout.PageSettings = (C1PageSettings)editor.EditValue(null, new EditorService(), before);
            var after = layout.PageSettings;
            Console.WriteLine("{0}: {1} {2}x{3} -> {4} {5}x{6}{7}, left margin {8}", editor.GetType().Name,
                before.PaperKind, before.Width, before.Height, after.PaperKind, after.Width, after.Height,
                after.Landscape ? " landscape" : "", after.LeftMargin);
        }
    }
}
