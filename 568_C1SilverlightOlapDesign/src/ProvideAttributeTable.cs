/*
 * Builds a design-time attribute table for the Olap controls and their helper editors and options
 * classes by calling two inherited generic helpers, Main and NoBrowsable, once per type.
 */
using C1.Silverlight.Design;
using C1.Silverlight.Olap;
using C1.Silverlight.Olap.Design.FilterBuilder;

namespace C1.Silverlight.Olap.Design
{
    /// <summary>
    /// Adding main and browsable attributes for the classes.
    /// </summary>
    public class ProvideAttributeTable : global::ProvideAttributeTableBase
    {
        /// <summary>
        /// Overrides the base class hook, so the base class decides when these registrations run.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Each call passes null as its only argument; four types go through Main and the other
            // twelve through NoBrowsable.
            NoBrowsable<C1OlapHeaderOptions>(null);
            NoBrowsable<PrintPageTemplate>(null);
            Main<C1OlapChart>(null);
            NoBrowsable<C1OlapContentOptions>(null);
            NoBrowsable<C1ConditionalFieldStyleEditor>(null);
            NoBrowsable<C1FieldStyleEditor>(null);
            NoBrowsable<C1FormatEditor>(null);
            NoBrowsable<C1OlapFieldEditor>(null);
            NoBrowsable<C1OlapFilterEditor>(null);
            Main<C1OlapGrid>(null);
            NoBrowsable<C1OlapMarginOptions>(null);
            Main<C1OlapPage>(null);
            Main<C1OlapPanel>(null);
            NoBrowsable<C1OlapReportOptions>(null);
            NoBrowsable<CustomFilterEditor>(null);
            NoBrowsable<DraggableItem>(null);
        }
    }
}
