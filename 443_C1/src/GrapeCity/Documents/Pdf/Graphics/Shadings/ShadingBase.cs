/*
 * Base for PDF shadings: holds the entries every shading shares (BBox, ColorSpace, Background)
 * plus the entries no class interprets. The nested Parser reads ShadingType, creates one of seven
 * subclasses and runs the virtual Read chain, in which each override calls its base first; a false
 * result at any level discards the object. Drawing goes through GetRenderer, which builds a
 * renderer once per shading through the virtual CreateRenderer and reuses it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Drawing;
using System.Numerics;
using C1.Win.BeldaTor.Util;
using C1.Win.BeldaTor;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    internal abstract class ShadingBase : PdfIndirectSerializableObject
    {
        public RectangleF? BBox;
        public ColorSpace ColorSpace;
        public object[] Background;
        /// <summary>
        /// Entries outside the most derived class's known-key set, kept by Read.
        /// </summary>
        private PdfDict _unknownProps;

        public abstract ShadingType Type { get; }

        #region HasKnownProps
        private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>()
        {
            "ShadingType", "BBox", "ColorSpace", "Background"
        };
        private protected virtual HashSet<string> GetKnownProps()
        {
            return s_KnownProps;
        }
        #endregion

        #region Read
        /// <summary>
        /// ColorSpace is required; BBox and Background are optional.
        /// </summary>
        private protected virtual bool Read(EldeRaDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
        {
            BBox = pdh.GetRect("BBox");
            ColorSpace = pdh.GetObject(doc, "ColorSpace", ColorSpace.Parser.Instance);
            if (ColorSpace == null)
                return false;
            pdh.TryGetRealValueArray("Background", out Background, true);
            // GetKnownProps is virtual, so keys read by subclasses are excluded as well.
            pdh.CopyToExcluding(ref _unknownProps, GetKnownProps());

            return true;
        }
        #endregion

        #region Renderer
        private ShadingBase.Renderer _renderer;

        /// <summary>
        /// The base renderer draws nothing; subclasses override FillPath.
        /// </summary>
        public class Renderer
        {
            public virtual void FillPath(ContentStreamRenderer csr, PathEx path, Matrix3x2? matrix)
            { }
        }

        /// <summary>
        /// Fallback for shadings without their own renderer: logs the object as not implemented and
        /// returns a renderer that draws nothing.
        /// </summary>
        private protected virtual ShadingBase.Renderer CreateRenderer(EldeRaDocument doc)
        {

            EldeRaDocument.ParserLog?.AddItem(new LogEntryObjectNotImplemented(this));
            return new ShadingBase.Renderer();
        }

        public virtual RectangleF GetBounds()
        {
            return RectangleF.Empty;
        }

        /// <summary>
        /// Cached: CreateRenderer runs only on the first call, so any log entry is written once and
        /// later document arguments are ignored.
        /// </summary>
        public Renderer GetRenderer(EldeRaDocument doc)
        {
            if (_renderer == null)
            {
                _renderer = CreateRenderer(doc);
            }
            return _renderer;
        }
        #endregion
        #region Parser
        internal class Parser : PdfObjParser<ShadingBase, IPdfDictHolder>
        {
            internal static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ShadingBase obj)
            {
                obj = null;
                var pso = value as PdfStreamObject;

                if (!value.TryGetInt("ShadingType", out int st))
                    return false;
                switch ((ShadingType)st)
                {
                    case ShadingType.FunctionBased:
                        obj = new Type1Shading();
                        break;
                    case ShadingType.AxialShading:
                        obj = new AxialShading();
                        break;
                    case ShadingType.RadialShading:
                        obj = new RadialShading();
                        break;
                    case ShadingType.FreeFormGouraudShadedTriangleMesh:
                        obj = new Type4Shading();
                        break;
                    case ShadingType.LatticeFormGouraudShadedTriangleMesh:
                        obj = new Type5Shading();
                        break;
                    case ShadingType.CoonsPatchMesh:
                        obj = new Type6Shading();
                        break;
                    case ShadingType.TensorProductPatchMesh:
                        obj = new Type7Shading();
                        break;
                    // Unknown ShadingType values are rejected.
                    default:
                        return false;
                }

                if (!obj.Read(parser.Doc, value, pso))
                {
                    obj = null;
                    return false;
                }
                return true;
            }
        }

        #endregion
    }
}
