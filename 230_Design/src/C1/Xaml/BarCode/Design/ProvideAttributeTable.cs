/*
 * Registers design-time metadata for the C1BarCode control by overriding a hook of the shared
 * attribute-table base class. The hook first calls Main for the control type. It then attaches a
 * pair of attributes to each of ten nested options properties, choosing each property through a
 * selector lambda. Each pair lets a designer property grid expand the nested object, and makes
 * designer serialization write out that object's contents.
 */
using System.ComponentModel;

namespace C1.Xaml.BarCode.Design
{
    /// <summary>
    /// Provides design-time attribute mappings of C1BarCode.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Provide design-time attribute mappings of C1BarCode.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Called first for C1BarCode, ahead of the per-property attributes below; its effect
            // is defined in the base class.
            Main<C1BarCode>();
            // ExpandableObjectConverter lets the property grid show QuietZone as an expandable
            // node whose sub-properties can be edited in place, rather than as a single text
            // value.
            AddCustomAttributes<C1BarCode>((x) => x.QuietZone,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            // Content visibility makes the designer serialize the members of the QuietZone object
            // rather than the property value itself, so edits made to its sub-properties are
            // written out.
            AddCustomAttributes<C1BarCode>(x => x.QuietZone,
                DesignerSerializationVisibilityAttribute.Content);

            // The same converter-plus-Content pair repeats for each symbology options object; a
            // new options property needs both calls to behave like these in the designer.
            AddCustomAttributes<C1BarCode>(x => x.QRCodeOptions,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.QRCodeOptions,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.GS1CompositeOptions,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.GS1CompositeOptions,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.PDF417Options,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.PDF417Options,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.Code49Options,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.Code49Options,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.RssExpandedStackedOptions,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.RssExpandedStackedOptions,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.Code25intlvOptions,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.Code25intlvOptions,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.MicroPDF417Options,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.MicroPDF417Options,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.DataMatrixOptions,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.DataMatrixOptions,
                DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes<C1BarCode>(x => x.Ean128Fnc1Options,
                new TypeConverterAttribute(typeof(ExpandableObjectConverter)));
            AddCustomAttributes<C1BarCode>(x => x.Ean128Fnc1Options,
                DesignerSerializationVisibilityAttribute.Content);
        }
    }
}
