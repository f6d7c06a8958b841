using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Mono's DesignSurface leaves its root form open (in Application.OpenForms, without a window) once the surface is
// disposed; after each test such forms are disposed, so they do not reach the next test. A form with a window may
// belong to another test's thread and is not touched here: each test closes its own.
[assembly: NetFx.Tests.DisposeLeftDesignForms]

namespace NetFx.Tests
{
    [AttributeUsage(AttributeTargets.Assembly)]
    sealed class DisposeLeftDesignFormsAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !f.IsHandleCreated && f.Site == null).ToArray())
                form.Dispose();
        }
    }
}
