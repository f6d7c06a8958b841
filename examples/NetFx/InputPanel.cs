using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.GaldaZoPanel;

namespace Examples
{
    /// <summary>
    /// 529_C1WinGaldaZoPanel (with 100 and 526): the input panel. GaldaZoPanel runs its licence check first, and
    /// with no licence it refuses, at run time and on a design surface. Behind the check, the panel's components
    /// are created from the elements of a saved layout and loaded, saved back, and a text box bound to a table
    /// shows the current row as the position moves and writes an edit back.
    /// </summary>
    public static class InputPanel
    {
        public static void Run(string[] args)
        {
            try
            {
                new GaldaZoPanel();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("GaldaZoPanel refused by the licence check: " + e.Message);
            }

            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(GaldaZoPanel));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time GaldaZoPanel refused by the licence check: " + e.GetType().Name);
                }
            }

            // a saved layout: each element names a component type
            var doc = new XmlDocument();
            doc.LoadXml("<inputPanel>" +
                "<label text='Name'/><textBox text='Ann'/>" +
                "<checkBox text='Active' checkState='Checked'/>" +
                "<comboBox text='Two'><option text='One'/><option text='Two'/></comboBox>" +
                "<button text='OK'/></inputPanel>");
            var sb = new StringBuilder();
            using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("inputPanel");
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    InputComponent c = InputComponent.Create(node, null);
                    c.Load(node);
                    Console.WriteLine("loaded " + c.GetType().Name + ": \"" + c.Text + "\"");
                    c.Save(w);
                }
                w.WriteEndElement();
            }
            Console.WriteLine("saved: " + sb);

            // a text box bound to a table's field follows the current row and writes edits back
            var table = new DataTable("People");
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("Ann");
            table.Rows.Add("Bob");
            var box = new InputTextBox();
            var context = new System.Windows.Forms.BindingContext();
            ((IBindableComponent)box).BindingContext = context;
            box.DataSource = table;
            box.DataField = "Name";
            Console.WriteLine("row 0: " + box.Text);
            context[table].Position = 1;
            Console.WriteLine("row 1: " + box.Text);
            box.Text = "Bea";
            box.DataBindings[0].WriteValue();
            Console.WriteLine("after the edit, row 1 holds: " + table.Rows[1]["Name"]);
        }
    }
}
