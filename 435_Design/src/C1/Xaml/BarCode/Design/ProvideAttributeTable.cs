/*
 * Registers design-time metadata for the C1BarCode control. After Main is called with the control
 * name, ten option properties each get the same two attributes: ExpandableObjectConverter, so
 * property editors show the sub-properties, and DesignerSerializationVisibility.Content, so
 * designers write out the object's members rather than the object as one value.
 */
using System.ComponentModel;
using Microsoft.Windows.Design.Metadata;

namespace C1.Xaml.BarCode.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// The base class calls this hook. Every call names the control by the literal "C1BarCode",
        /// so a renamed control must be changed on each line.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Runs before any attribute additions in this hook; what it registers is defined in
            // the base class.
            Main("C1BarCode");

            // Each property takes the converter and the visibility setting as a pair. A new
            // options property needs both lines, or it either shows collapsed or is serialized as
            // a whole.
            AddCustomAttributes("C1BarCode", "QuietZone", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            // Content makes designer serialization descend into the property's own members, which
            // suits a nested options object.
            AddCustomAttributes("C1BarCode", "QuietZone", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "QRCodeOptions", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "QRCodeOptions", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "GS1CompositeOptions", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "GS1CompositeOptions", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "PDF417Options", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "PDF417Options", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "Code49Options", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "Code49Options", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "RssExpandedStackedOptions", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "RssExpandedStackedOptions", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "Code25intlvOptions", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "Code25intlvOptions", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "MicroPDF417Options", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "MicroPDF417Options", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "DataMatrixOptions", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "DataMatrixOptions", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);

            AddCustomAttributes("C1BarCode", "Ean128Fnc1Options", new TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter)));
            AddCustomAttributes("C1BarCode", "Ean128Fnc1Options", System.ComponentModel.DesignerSerializationVisibilityAttribute.Content);
        }
    }

}
