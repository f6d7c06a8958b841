/*
 * Resolves the real owner of a property being edited at design time, unwrapping objects that
 * implement ICustomTypeDescriptor, and then finds the report that owner belongs to. Both methods
 * return null when no context is given.
 */
using System.ComponentModel;

namespace C1.TalleRen.Design
{
    internal class Util
    {
        internal static object GetInstance(ITypeDescriptorContext ctx)
        {
            if (ctx == null)
                return null;
            object o = ctx.Instance;
            // A wrapping descriptor hands over the object that actually owns the edited property,
            // so callers get that object rather than the wrapper.
            if (o is ICustomTypeDescriptor)
                o = ((ICustomTypeDescriptor)o).GetPropertyOwner(ctx.PropertyDescriptor);
            return o;
        }
        internal static C1.TalleRen.TalleRen GetReport(ITypeDescriptorContext ctx)
        {
            if (ctx == null)
                return null;
            object o = ctx.Instance;
            if (o is ICustomTypeDescriptor)
                o = ((ICustomTypeDescriptor)o).GetPropertyOwner(ctx.PropertyDescriptor);
            // A TalleRen owner is its own report. Otherwise a matching owner type supplies its
            // ParentReport, and because the checks never exit early, a later match would overwrite
            // an earlier one.
            C1.TalleRen.TalleRen report = o as C1.TalleRen.TalleRen;
            if (o is Field)
                report = ((Field) o).ParentReport;
            if (o is Section)
                report = ((Section)o).ParentReport;
            if (o is Group)
                report = ((Group)o).ParentReport;
            if (o is DataSource)
                report = ((DataSource)o).ParentReport;
            if (o is Layout)
                report = ((Layout)o).ParentReport;
            if (report == null && o != null)
            {
                // Fallback for owner types not matched above: any object exposing a public
                // instance property named ParentReport is read by reflection; a value that is not
                // a TalleRen yields null.
                var prop = o.GetType().GetProperty("ParentReport");
                if (prop != null)
                    report = prop.GetValue(o, null) as C1.TalleRen.TalleRen;
            }
            return report;
        }
    }
}
