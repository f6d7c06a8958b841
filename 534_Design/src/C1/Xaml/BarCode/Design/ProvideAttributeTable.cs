/*
 * Registers design-time metadata for C1BarCode: after calling the inherited Main hook, it attaches
 * the same two attributes to the QuietZone property and to each per-symbology options property.
 * Together the pair lets a designer's property grid expand each options object into its own
 * sub-properties, and makes designer serialization write out the object's contents rather than
 * treating the object as one value.
 */
using System.ComponentModel;

namespace C1.Xaml.BarCode.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Overrides the base class hook. Every registration targets C1BarCode and names its
        /// property through a lambda, so renaming or removing a property breaks the build instead
        /// of leaving a stale string name.
        /// </summary>
        protected override void AttributeTableHook()
        {
            Main<C1BarCode>(null);
            // ExpandableObjectConverter shows QuietZone's members as an expandable node.
            // DesignerSerializationVisibility.Content on the next line persists those members one
            // by one. Each later pair repeats this for another options property, and a new options
            // property needs both lines.
            AddCustomAttributes<C1BarCode>(x => x.QuietZone, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.QuietZone, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.QRCodeOptions, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.QRCodeOptions, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.GS1CompositeOptions, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.GS1CompositeOptions, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.PDF417Options, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.PDF417Options, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.Code49Options, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.Code49Options, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.RssExpandedStackedOptions, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.RssExpandedStackedOptions, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.Code25intlvOptions, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.Code25intlvOptions, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.MicroPDF417Options, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.MicroPDF417Options, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.DataMatrixOptions, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.DataMatrixOptions, DesignerSerializationVisibilityAttribute.Content);
            AddCustomAttributes<C1BarCode>(x => x.Ean128Fnc1Options, new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.Ean128Fnc1Options, DesignerSerializationVisibilityAttribute.Content);
        }
    }
}
