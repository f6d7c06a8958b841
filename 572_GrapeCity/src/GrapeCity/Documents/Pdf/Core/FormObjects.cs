// The form field and its widget annotation as far as the object parser uses them (a field read where its widget
// is asked for resolves to its first widget). Written from their callers (PdfObjParser, FieldWidgetCollection).
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.AcroForms
{
    internal class Field : PdfIndirectSerializableObject
    {
        private readonly FieldWidgetCollection _widgets;

        public Field()
        {
            _widgets = new FieldWidgetCollection(this);
        }

        public FieldWidgetCollection Widgets => _widgets;
    }
}

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal class WidgetAnnotation : PdfIndirectSerializableObject
    {
        /// <summary>
        /// The field the widget belongs to; set by the field's widget collection.
        /// </summary>
        public AcroForms.Field Field { get; internal set; }
    }
}
