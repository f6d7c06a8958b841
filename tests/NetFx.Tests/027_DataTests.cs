using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Data;
using C1.Data.Design;
using C1.Data.Express;
using Xunit;

namespace NetFx.Tests
{
    public class DataDesignTimeTests
    {
        [Fact]
        public void DesignersMeetTheComponentsLicenceAndBindToTheForm()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                // The licensed components are refused on the design surface before any designer is made.
                foreach (var type in new[] { typeof(C1SchemaDef), typeof(C1DataSet) })
                    Assert.IsType<LicenseException>(Assert.Throws<TargetInvocationException>(() => host.CreateComponent(type)).InnerException);
                // A data view gets its designer from C1.Data.Design.2, which binds it to the form it is dropped on.
                var view = (C1DataView)host.CreateComponent(typeof(C1DataView));
                var designer = Assert.IsType<BaseFormAwareDesigner>(host.GetDesigner(view));
                designer.InitializeNewComponent(null);
                Assert.Same(host.RootComponent, view.BindingContextCtrl);
                Assert.Contains("About C1 DataObjects...", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));
            }
        }

        [Fact]
        public void AnExpressTablesSqlEditorIsFoundInTheAssemblyItsAttributeNames()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Assert.IsType<LicenseException>(Assert.Throws<TargetInvocationException>(() => host.CreateComponent(typeof(C1ExpressTable))).InnerException);
                // behind the licence check: the table as its constructor leaves it there (its Init makes an internal
                // connection, whose own licence check refuses too)
                Type t = typeof(C1ExpressTable);
                var table = (C1ExpressTable)FormatterServices.GetUninitializedObject(t);
                Assert.IsType<LicenseException>(Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(table, null)).InnerException);
                host.Container.Add(table, "c1ExpressTable1");

                PropertyDescriptor property = TypeDescriptor.GetProperties(table)["SelectCommandText"];
                Assert.IsType<SelectSqlEditor>(property.GetEditor(typeof(UITypeEditor)));
                // the host loads the type by the attribute's assembly name, "C1.Data.Design.2" (Mono's host also looks
                // for the bare type name in the component's assembly)
                var editor = (EditorAttribute)property.Attributes[typeof(EditorAttribute)];
                Assert.Equal("C1.Data.Design.SelectSqlEditor, C1.Data.Design.2", editor.EditorTypeName);
                Assert.Same(typeof(SelectSqlEditor), Type.GetType(editor.EditorTypeName));
            }
        }

        [Fact]
        public void SchemaReferenceVerbShowsTheBusinessLogicForm()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var schemaRef = host.CreateComponent(typeof(C1SchemaRef), "ordersRef");
                var designer = Assert.IsType<SchemaComponentDesigner>(host.GetDesigner(schemaRef));
                var verb = designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Business Logic Events");
                verb.Invoke();
                var form = Application.OpenForms.OfType<BusinessLogicForm>().Single();
                Assert.Equal("ordersRef - Business Logic Events", form.Text);
                // A closed form is let go: the verb makes a new one, which the designer closes when it goes.
                form.Close();
                verb.Invoke();
                var again = Application.OpenForms.OfType<BusinessLogicForm>().Single();
                Assert.NotSame(form, again);
                host.DestroyComponent(schemaRef);
                Assert.Empty(Application.OpenForms.OfType<BusinessLogicForm>());
            }
        }
    }
}
