// The form field as the page, the form (AcroForms/AcroForm.cs, FieldCollection.cs) and the structure tree
// read it, and the widget annotation as an annotation. Stands in for Pdf/Core/FormObjects.cs (the object parser's
// narrower pair) in the print core's build. The field kinds' own files (CheckBoxField, ChoiceField..., the appearance
// writers) derive from a Field with value parsing and writing that is in no part; they stay out. Written from the
// callers: Page.cs (Field.Parse, Widgets), AcroForm.cs (Field.Parse, CalculationIndex, mi_CalculationIndex),
// FieldCollection.cs (Name, Children, OnRemove), FieldWidgetCollection.cs (WidgetAnnotation.Field).
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.AcroForms
{
    internal class Field : PdfIndirectSerializableObject, IOwnedObject, IFieldCollectionOwner
    {
        private readonly FieldWidgetCollection _widgets;
        private readonly FieldCollection _children;
        internal int mi_CalculationIndex = -1;

        public Field()
        {
            _widgets = new FieldWidgetCollection(this);
            _children = new FieldCollection(this);
        }

        public FieldWidgetCollection Widgets => _widgets;

        /// <summary>The fields under this one (Kids that are fields, not widgets).</summary>
        public FieldCollection Children => _children;

        public object Owner { get; set; }

        public GcPdfDocument Doc { get; private set; }

        /// <summary>The partial name (T).</summary>
        public string Name { get; set; }

        /// <summary>The field type (FT: Btn, Tx, Ch, Sig), inherited from the parent when the field has none.</summary>
        public FieldType? Type { get; private set; }

        /// <summary>The value (V) as the file gives it, inherited from the parent.</summary>
        public object Value { get; private set; }

        /// <summary>The field's place in the form's calculation order (CO), -1 when it is not calculated.</summary>
        public int CalculationIndex => mi_CalculationIndex;

        /// <summary>The field's full name: its parents' partial names and its own, joined by periods.</summary>
        public string FullName => Owner is Field p && p.FullName != null ? (Name == null ? p.FullName : p.FullName + "." + Name) : Name;

        internal void OnRemove()
        {
            Owner = null;
        }

        /// <summary>
        /// The field of a field dictionary, read once: a field already read is returned as it is. A dictionary that
        /// is both field and widget (merged) gives the field one widget, the same dictionary read as an annotation.
        /// </summary>
        internal static Field Parse(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            if (!pdh.ObjID.IsEmpty() && doc.Parser.GetParsedObject(pdh.ObjID) is Field known)
                return known;
            var f = new Field();
            f.Read(doc, pdh, null);
            return f;
        }

        private void Read(GcPdfDocument doc, IPdfDictHolder pdh, Field parent)
        {
            Doc = doc;
            Name = pdh.GetString("T", (string)null);
            Type = System.Enum.TryParse<FieldType>(pdh.GetName("FT", null), out var ft) ? ft : parent?.Type;
            Value = pdh.Value.TryGetValue("V", out object v) ? v : parent?.Value;
            if (!pdh.ObjID.IsEmpty())
                doc.Parser.SetParsedObject(pdh.ObjID, this);

            if (pdh.GetName("Subtype", null) == "Widget")
            {
                var w = new WidgetAnnotation();
                w.Read(doc, pdh);
                _widgets.Add(w);
            }

            if (pdh.TryGetArray("Kids", out var kids, false))
            {
                for (int i = 0; i < kids.Value.Count; i++)
                {
                    if (!kids.TryGetDict(i, out var kid, false))
                        continue;
                    // a kid with a partial name or a field type is a field; the others are this field's widgets
                    if (kid.Value.ContainsKey("T") || kid.Value.ContainsKey("FT") || kid.GetName("Subtype", null) != "Widget")
                    {
                        var child = new Field();
                        child.Read(doc, kid, this);
                        _children.AddNoCheckName(child);
                    }
                    else if (AnnotationBase.Parser.Instance.Parse<AnnotationBase>(doc.Parser, kid) is WidgetAnnotation w)
                    {
                        _widgets.Add(w);
                    }
                }
            }
        }
    }
}

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// A form field's widget: where and how the field shows on a page.
    /// </summary>
    internal class WidgetAnnotation : AnnotationBase
    {
        /// <summary>
        /// The field the widget belongs to; set by the field's widget collection.
        /// </summary>
        public AcroForms.Field Field { get; internal set; }

        internal override string GetPdfType() => "Widget";
    }
}

namespace GrapeCity.Documents.Pdf
{
    internal partial class GcPdfDocument : AcroForms.IFieldCollectionOwner
    {
        private AcroForms.AcroForm _acroForm;

        /// <summary>
        /// The interactive form (the catalog's AcroForm), read on first use; the pages add the fields their widgets
        /// name.
        /// </summary>
        public AcroForms.AcroForm AcroForm
        {
            get
            {
                if (_acroForm == null)
                {
                    _acroForm = new AcroForms.AcroForm(this);
                    if (Root != null && Root.TryGetDict("AcroForm", out var af, false))
                        _acroForm.Read(af);
                }
                return _acroForm;
            }
        }

        GcPdfDocument AcroForms.IFieldCollectionOwner.Doc => this;
    }
}
