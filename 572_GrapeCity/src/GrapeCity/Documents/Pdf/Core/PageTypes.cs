// Small types of the PDF model that the page, the font descriptor, the graphics state parameters and the annotations
// name: the font descriptor's flags, the annotations' tab order, the page's transition, the dash pattern of an
// ExtGState, the XObject interface, the stamp and icon names. Written from their callers (Page.cs,
// Text/Text.Fonts11.cs, Graphics/GraphicsStateParams.cs, Graphics/ResourceParsers.cs, Parser/ContentStreamProcessor.cs,
// Annotations/*).
using System;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// The font descriptor's Flags (PDF 1.7, table 123): bit positions 1, 2, 3, 4, 6, 7, 17, 18 and 19.
    /// </summary>
    [Flags]
    internal enum FontDescriptorFlags
    {
        None = 0,
        FixedPitch = 1 << 0,
        Serif = 1 << 1,
        Symbolic = 1 << 2,
        Script = 1 << 3,
        Nonsymbolic = 1 << 5,
        Italic = 1 << 6,
        AllCap = 1 << 16,
        SmallCap = 1 << 17,
        ForceBold = 1 << 18,
    }

    /// <summary>
    /// The page's Tabs entry: the order in which the annotations are visited (R, C, S).
    /// </summary>
    internal enum AnnotationsTabsOrder
    {
        RowOrder,
        ColumnOrder,
        StructureOrder,
    }

    /// <summary>
    /// A page's transition dictionary (Trans): how a viewer moves to the page in a presentation. Kept as read.
    /// </summary>
    internal class TransitionEffect : PdfDictWrapperObject
    {
        internal class Parser : PdfObjParser<TransitionEffect, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out TransitionEffect obj)
            {
                obj = new TransitionEffect(value);
                return true;
            }
        }

        internal TransitionEffect(IPdfDictHolder dict)
            : base(dict)
        {
        }
    }
}

namespace GrapeCity.Documents.Pdf.Graphics
{
    /// <summary>
    /// An external object of a resource dictionary (an image or a form): what the XObject parser makes; the
    /// content stream processor tells the kinds apart by their classes.
    /// </summary>
    internal interface IXObject : IPdfIndirectSerializableObject
    {
    }

    /// <summary>
    /// A line dash pattern as an ExtGState's D entry gives it: [dashArray dashPhase].
    /// </summary>
    internal class PdfDashPattern
    {
        public float[] Dashes { get; set; }

        public float Phase { get; set; }

        /// <summary>
        /// Null when the array is not [array number].
        /// </summary>
        public static PdfDashPattern Parse(IPdfArrayHolder arr)
        {
            if (arr == null || arr.Value.Count != 2 || !arr.TryGetFloatArray(0, out var dashes) || !arr.TryGetFloat(1, out float phase, false))
                return null;
            return new PdfDashPattern { Dashes = dashes, Phase = phase };
        }
    }
}

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// The standard names of a rubber stamp annotation's icon (PDF 1.7, 12.5.6.12).
    /// </summary>
    internal enum StampAnnotationIcon
    {
        Approved,
        AsIs,
        Confidential,
        Departmental,
        Draft,
        Experimental,
        Expired,
        Final,
        ForComment,
        ForPublicRelease,
        NotApproved,
        NotForPublicRelease,
        Sold,
        TopSecret,
    }

    /// <summary>
    /// The icons that text, file attachment and sound annotations are drawn with.
    /// </summary>
    internal enum PdfIcon
    {
        Comment,
        Help,
        InsertText,
        Key,
        NewParagraph,
        Paragraph,
        TextNote,
        Graph,
        PushPin,
        Paperclip,
        Tag,
        Speaker,
        Microphone,
        Ear,
    }
}
