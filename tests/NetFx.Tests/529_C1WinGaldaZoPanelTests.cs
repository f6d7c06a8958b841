using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.GaldaZoPanel;
using Xunit;

namespace NetFx.Tests
{
    // The panel runs its licence check first and refuses without a licence, so the tests go through the pieces
    // it joins: its components created and loaded from its XML layout, saved back, and bound to a data source.
    public class InputPanelTests
    {
        [Fact]
        public void Licence_RefusesThePanel()
        {
            Assert.Throws<LicenseException>(() => new GaldaZoPanel());
            Assert.Throws<LicenseException>(() => new GaldaZoPanel("key"));
        }

        [Fact]
        public void Designer_OnADesignSurfaceTheLicenceCheckRefusesThePanel()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var designerHost = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                Exception e = Assert.ThrowsAny<Exception>(() => designerHost.CreateComponent(typeof(GaldaZoPanel)));
                while (e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        private static List<InputComponent> LoadLayout(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var items = new List<InputComponent>();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                InputComponent c = InputComponent.Create(node, null);
                c.Load(node);
                items.Add(c);
            }
            return items;
        }

        [Fact]
        public void Layout_CreatesAndLoadsEachComponentFromItsElement()
        {
            var items = LoadLayout("<inputPanel>" +
                "<label name='l1' text='Name'/>" +
                "<textBox name='t1' text='Ann'/>" +
                "<checkBox text='Active' checkState='Checked'/>" +
                "<comboBox text='Two'><option text='One'/><option text='Two'/></comboBox>" +
                "<button text='OK'/>" +
                "</inputPanel>");

            Assert.IsType<InputLabel>(items[0]);
            Assert.Equal("l1", items[0].Name);
            Assert.Equal("Name", items[0].Text);
            Assert.IsType<InputTextBox>(items[1]);
            Assert.Equal("Ann", items[1].Text);
            Assert.True(((InputCheckBox)items[2]).Checked);
            var combo = (InputComboBox)items[3];
            Assert.Equal(2, combo.Items.Count);
            Assert.Equal("Two", combo.Items[1].Text);
            Assert.Equal("OK", items[4].Text);
        }

        [Fact]
        public void Layout_CreatesEveryComponentTypeTheFactoryNames()
        {
            var names = new[] { "button", "checkBox", "comboBox", "dataNavigator", "datePicker", "groupHeader",
                "htmlLabel", "image", "label", "maskedTextBox", "menu", "numericBox", "option", "progressBar",
                "radioButton", "separator", "splitButton", "textBox", "timePicker", "trackBar" };
            var doc = new XmlDocument();
            foreach (var name in names)
            {
                var node = doc.CreateElement(name);
                InputComponent c = InputComponent.Create(node, null);
                c.Load(node);
                Assert.NotNull(c.XInputElement);
            }
        }

        [Fact]
        public void Layout_RefusesAnUnknownElementWithoutAPanel()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<gauge/>");
            Assert.Throws<ArgumentException>(() => InputComponent.Create(doc.DocumentElement, null));
        }

        [Fact]
        public void Layout_SavesWhatItLoaded()
        {
            var items = LoadLayout("<inputPanel><label text='Name'/><textBox text='Ann'/></inputPanel>");
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("inputPanel");
                foreach (var c in items)
                    c.Save(w);
                w.WriteEndElement();
            }
            var again = LoadLayout(sb.ToString());
            Assert.Equal("Name", again[0].Text);
            Assert.Equal("Ann", again[1].Text);
        }

        [Fact]
        public void Layout_SavesAMaskedBoxsResetOnSpace()
        {
            var box = (InputMaskedTextBox)LoadLayout("<inputPanel><maskedTextBox/></inputPanel>")[0];
            box.ResetOnSpace = false;
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                box.Save(w);
            Assert.Contains("resetOnSpace=", sb.ToString());
        }

        [Fact]
        public void Layout_KeepsEveryComponentsOwnSettings()
        {
            var items = LoadLayout("<inputPanel><numericBox text='12' maximum='50'/>" +
                "<radioButton text='Yes' groupName='g' checked='True'/><timePicker/><image width='40'/><separator/>" +
                "<progressBar/><trackBar/><menu text='File' noHideOnItemClick='True'><label text='Open'/></menu>" +
                "<splitButton text='Go'/></inputPanel>");
            Assert.Equal(12m, ((InputNumericBox)items[0]).Value);
            Assert.Equal("T", ((InputTimePicker)items[2]).Format);
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("inputPanel");
                foreach (var c in items)
                    c.Save(w);
                w.WriteEndElement();
            }
            var again = LoadLayout(sb.ToString());
            Assert.Equal(new[] { "InputNumericBox", "InputRadioButton", "InputTimePicker", "InputImage", "InputSeparator",
                "InputProgressBar", "InputTrackBar", "InputMenu", "InputSplitButton" }, again.Select(c => c.GetType().Name));
            var box = (InputNumericBox)again[0];
            Assert.Equal(12m, box.Value);
            Assert.Equal(50m, box.Maximum);
            var radio = (InputRadioButton)again[1];
            Assert.Equal("Yes", radio.Text);
            Assert.Equal("g", radio.GroupName);
            Assert.True(radio.Checked);
            Assert.Equal("T", ((InputTimePicker)again[2]).Format);
            Assert.Equal(40, again[3].Width);
            var menu = (InputMenu)again[7];
            Assert.Equal("File", menu.Text);
            Assert.True(menu.NoHideOnItemClick);
            Assert.Equal("Open", menu.Items[0].Text);
            Assert.Equal("Go", again[8].Text);
        }

        // the panel behind its licence check: its constructor refuses, then runs its own setup as it does once passed
        private static GaldaZoPanel LicensedPanel()
        {
            var panel = (GaldaZoPanel)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GaldaZoPanel));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(GaldaZoPanel).GetConstructor(Type.EmptyTypes).Invoke(panel, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(GaldaZoPanel).GetMethod("Initialize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(panel, null);
            return panel;
        }

        [Fact]
        public void Panel_OnAShownFormLoadsAFileAndASavedLayoutKeepsTheImageProgressAndTrackBarSettings()
        {
            string png;
            using (var bmp = new System.Drawing.Bitmap(3, 2))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                png = Convert.ToBase64String(ms.ToArray());
            }
            string file = Path.GetTempFileName(), saved = Path.GetTempFileName();
            File.WriteAllText(file, "<inputPanel><image image='" + png + "' imageAlign='BottomRight' imageScaling='Clip'/>" +
                "<progressBar minimum='10' maximum='40' value='25'/>" +
                "<trackBar minimum='-5' maximum='50' value='7' tickFrequency='9'/></inputPanel>");
            try
            {
                using (var form = new Form())
                {
                    var first = LicensedPanel();
                    var second = LicensedPanel();
                    form.Controls.Add(first);
                    form.Controls.Add(second);
                    form.Show();
                    Application.DoEvents();
                    first.Load(file);
                    first.Save(saved);
                    second.Load(saved);

                    var image = (InputImage)second.Items[0];
                    Assert.Equal(new System.Drawing.Size(3, 2), image.Image.Size);
                    Assert.Equal(C1.Win.GaldaZo.Enums.InputImageAlignment.BottomRight, image.ImageAlign);
                    Assert.Equal(C1.Win.GaldaZo.Enums.InputImageScaling.Clip, image.ImageScaling);
                    var progress = (InputProgressBar)second.Items[1];
                    Assert.Equal(new[] { 10, 40, 25 }, new[] { progress.Minimum, progress.Maximum, progress.Value });
                    var track = (InputTrackBar)second.Items[2];
                    Assert.Equal(new[] { -5, 50, 7, 9 }, new[] { track.Minimum, track.Maximum, track.Value, track.TickFrequency });
                }
            }
            finally
            {
                File.Delete(file);
                File.Delete(saved);
            }
        }

        private sealed class Site : ISite
        {
            public Site(IComponent component) { Component = component; }
            public IComponent Component { get; private set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return false; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void AcceleratorForm_ClearAllAndOKTakeAnEmptiedTextCell()
        {
            var panel = LicensedPanel();
            var header = new InputGroupHeader { Text = "&Name" };
            header.Site = new Site(header);
            panel.Items.Add(header);
            using (var form = new C1.Win.GaldaZoPanel.Design.AcceleratorForm(panel))
            {
                var type = form.GetType();
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                var table = (DataTable)type.GetField("_dt", flags).GetValue(form);
                table.Rows[0]["Text"] = DBNull.Value; // the user empties the Text cell
                type.GetMethod("_btnOK_Click", flags).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.True(string.IsNullOrEmpty(header.Text));
                type.GetMethod("_btnClear_Click", flags).Invoke(form, new object[] { null, EventArgs.Empty });
            }
        }

        [Fact]
        public void Binding_TextBoxShowsTheCurrentRowAndWritesEditsBack()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("Ann");
            table.Rows.Add("Bob");

            var box = new InputTextBox();
            var context = new System.Windows.Forms.BindingContext();
            ((IBindableComponent)box).BindingContext = context;
            box.DataSource = table;
            box.DataField = "Name";
            Assert.Equal("Ann", box.Text);

            context[table].Position = 1;
            Assert.Equal("Bob", box.Text);

            box.Text = "Bea";
            box.DataBindings[0].WriteValue();
            Assert.Equal("Bea", table.Rows[1]["Name"]);
        }

        [Fact]
        public void Binding_DatePickerAndCheckBoxTakeTheirFieldsTypes()
        {
            var table = new DataTable();
            table.Columns.Add("Born", typeof(DateTime));
            table.Columns.Add("Active", typeof(bool));
            table.Rows.Add(new DateTime(1990, 5, 17), true);
            table.Rows.Add(new DateTime(2001, 1, 2), false);

            var context = new System.Windows.Forms.BindingContext();
            var date = new InputDatePicker();
            ((IBindableComponent)date).BindingContext = context;
            date.DataSource = table;
            date.DataField = "Born";
            var check = new InputCheckBox();
            ((IBindableComponent)check).BindingContext = context;
            check.DataSource = table;
            check.DataField = "Active";

            Assert.Equal(new DateTime(1990, 5, 17), date.Value);
            Assert.True(check.Checked);
            context[table].Position = 1;
            Assert.Equal(new DateTime(2001, 1, 2), date.Value);
            Assert.False(check.Checked);
        }

        sealed class SelectionContext : ITypeDescriptorContext
        {
            public object Instance { get; set; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        // With several components selected the items editor gets the selection's array and hand the value back.
        [Fact]
        public void ItemsEditor_WithSeveralComponentsSelectedKeepsTheValue()
        {
            var context = new SelectionContext { Instance = new object[] { new InputComboBox(), new InputComboBox() } };
            var value = new object();
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                typeof(InputComboBox).Assembly.GetType("C1.Win.GaldaZoPanel.Design.InputCollectionEditor", true), true);
            Assert.Same(value, editor.EditValue(context, null, value));
        }
    }
}
