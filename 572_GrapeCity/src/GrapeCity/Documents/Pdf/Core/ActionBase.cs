// The base of the PDF actions (Actions/*.cs): read from an action dictionary by the object parser, which makes the
// kind its S entry names; the go-to action. Written from their callers (the actions, OutlineNode, LinkAnnotation,
// the PDF document source).
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Actions
{
    internal abstract class ActionBase : PdfIndirectSerializableObject
    {
        internal class Parser : PdfObjParser<ActionBase, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            /// <summary>
            /// An action kind this library has no class for fails the parse (and is logged by the caller).
            /// </summary>
            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ActionBase obj)
            {
                switch (value.GetName("S"))
                {
                    case "URI":
                        obj = new ActionURI();
                        break;
                    case "JavaScript":
                        obj = new ActionJavaScript();
                        break;
                    case "Named":
                        obj = new ActionNamed();
                        break;
                    case "SubmitForm":
                        obj = new ActionSubmitForm();
                        break;
                    case "ResetForm":
                        obj = new ActionResetForm();
                        break;
                    case "ImportData":
                        obj = new ActionImportData();
                        break;
                    case "GoTo":
                        obj = new ActionGoTo();
                        break;
                    default:
                        obj = null;
                        return false;
                }
                obj.Read(parser.Doc, value);
                return true;
            }
        }

        /// <summary>
        /// Reads the action's own entries; each kind reads its entries after the base.
        /// </summary>
        private protected virtual void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
        }
    }

    /// <summary>
    /// Go to a destination in the document (ISO 32000-1, 12.6.4.2: its D entry, a destination or a name).
    /// Written from its caller (the PDF document source's link targets).
    /// </summary>
    internal class ActionGoTo : ActionBase
    {
        public DestinationBase Dest { get; private set; }

        private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            Dest = pdh.GetObject(doc, "D", DestinationBase.Parser.Instance);
        }
    }
}
