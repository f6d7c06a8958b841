using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Data;
using C1.Data.Designer.Gui;
using C1.Data.SchemaObjects;
using C1.Util.Licensing;
using Xunit;

namespace NetFx.Tests
{
    public class SchemaDesignerTests
    {
        [Fact]
        public void LicenceIsRefusedAndTheDataSetWithIt()
        {
            Assert.False(LicenseDisplay.GetLicense(typeof(MainForm), null).IsValid());
            Assert.Throws<LicenseException>(() => new C1DataSet());
        }

        [Fact]
        public void NewSchemaIsSavedOpenedByTheDesignerAndVerified()
        {
            var schema = new Schema();
            new DbTable(schema) { Name = "Orders" };
            string path = Path.Combine(Path.GetTempPath(), "028_AppTests.xml");
            schema.Save(path);
            // OpenSchemaFile reports a failure in a message box: a timer closes it and keeps its caption.
            var dialogs = new List<string>();
            var timer = new Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is MainForm)).ToArray()) { dialogs.Add(f.Text); f.Close(); }
            };
            timer.Start();
            using (var form = new MainForm())
            {
                bool opened = form.OpenSchemaFile(path);
                Assert.True(opened, string.Join("; ", dialogs));
                Assert.Equal("Orders", MainForm.SchemaInfo.Tables[0].Name);
                Assert.Contains("028_AppTests", form.Text);
                var checker = new SchemaChecker(MainForm.SchemaInfo);
                checker.Validate();
                // A table with no connection and no fields is reported; an empty schema is not.
                Assert.True(checker.ErrorCount > 0);
                checker = new SchemaChecker(new Schema());
                checker.Validate();
                Assert.Equal(0, checker.ErrorCount);
            }
            timer.Stop();
            File.Delete(path);
        }
    }
}
