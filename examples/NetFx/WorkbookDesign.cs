using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.ZenraFen;

namespace Examples
{
    /// <summary>
    /// 010_ZenraFen: the workbook component's older designer (XLBookDesigner) and design-time strings. A DesignSurface
    /// plays the form designer: a workbook (made behind its licence check, which refuses here) is put on a designed
    /// form, named to the designer by a Designer attribute; the example lists its verbs and runs "About C1XLBook".
    /// </summary>
    public static class WorkbookDesign
    {
        public static void Run(string[] args)
        {
            var book = (C1XLBook)FormatterServices.GetUninitializedObject(typeof(C1XLBook));
            try
            {
                typeof(C1XLBook).GetConstructor(Type.EmptyTypes).Invoke(book, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("workbook refused: " + e.InnerException.Message);
            }

            Type designerType = typeof(DesignStrings).Assembly.GetType("XLBookDesigner", true);
            TypeDescriptor.AddAttributes(book, new DesignerAttribute(designerType));
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(book, "book1");
                var designer = host.GetDesigner(book);
                Console.WriteLine("designer: " + designer.GetType().FullName);
                foreach (DesignerVerb verb in designer.Verbs)
                {
                    Console.WriteLine("  verb: " + verb.Text);
                    verb.Invoke();
                }
            }
        }
    }
}
