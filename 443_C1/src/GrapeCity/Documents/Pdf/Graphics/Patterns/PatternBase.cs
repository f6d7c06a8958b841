/*
 * Reads a PDF pattern dictionary into a tiling or shading pattern object. The nested Parser reads
 * PatternType, creates the matching subclass, then runs its virtual Read; a false result from Read
 * discards the object and fails the parse. Read copies every entry not named by GetKnownProps into
 * _unknownProps, so a subclass that reads more keys overrides GetKnownProps with a larger set to
 * keep those keys out of the copy. FillPath is a virtual hook whose base version does nothing.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Writer;
using System.Drawing;
using GrapeCity.Documents.Pdf.Resources;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Graphics.Shadings;

namespace GrapeCity.Documents.Pdf.Graphics.Patterns
{
    internal abstract class PatternBase : PdfIndirectSerializableObject
    {
        /// <summary>
        /// Dictionary entries this class does not interpret, filled by Read through
        /// CopyToExcluding.
        /// </summary>
        private PdfDict _unknownProps;

        private protected static readonly HashSet<string> s_KnownProps =
            new HashSet<string>() { "Type", "PatternType" };

        /// <summary>
        /// Virtual so the exclusion set in Read follows the most derived class.
        /// </summary>
        private protected virtual HashSet<string> GetKnownProps()
        {
            return s_KnownProps;
        }

        private protected virtual bool Read(EldeRaDocument doc, IPdfDictHolder pd, PdfStreamObject pso)
        {
            pd.CopyToExcluding(ref _unknownProps, GetKnownProps());
            return true;
        }

        internal class Parser : PdfObjParser<PatternBase, IPdfDictHolder>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out PatternBase obj)
            {
                obj = null;

                var pso = value as PdfStreamObject;

                // A missing or non-integer PatternType fails the parse before any object is built.
                if (!value.TryGetInt("PatternType", out int pt))
                    return false;
                switch ((PatternType)pt)
                {
                    case PatternType.Tiling:
                        obj = new TilingPattern();
                        break;
                    case PatternType.Shading:
                        obj = new ShadingPattern();
                        break;
                    // Any PatternType other than tiling or shading is rejected.
                    default:
                        return false;
                }


                // Read is called on the new subclass instance, so its own override and key set
                // apply.
                if (!obj.Read(parser.Doc, value, pso))
                {
                    obj = null;
                    return false;
                }
                return true;
            }
        }

        internal abstract PatternType PatternType { get; }

        internal virtual void FillPath(ContentStreamRenderer csr, PathEx path, ColorSpace.ColorBase c)
        {

        }
    }
}
