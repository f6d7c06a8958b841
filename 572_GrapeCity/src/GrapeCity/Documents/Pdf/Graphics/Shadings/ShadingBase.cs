/*
 * Parses shading dictionaries into one of seven shading classes and supplies a renderer for each
 * shading. Parser reads ShadingType, constructs the matching class and runs Read. Read requires a
 * parsable ColorSpace, takes the optional BBox and Background, and keeps unknown keys. GetRenderer
 * builds a renderer once through the virtual CreateRenderer and caches it. The base version logs
 * the shading as not implemented and returns a renderer whose FillPath draws nothing.
 */
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
	// 8.7 Shadings
	//
	// PDF 32000-1:2008; 8.7.4; Table 75 

	abstract class ShadingBase : PdfIndirectSerializableObject
	{
		public RectangleF? BBox;
		public ColorSpace ColorSpace;
		public object[] Background;

		PdfDict _unknownProps;

		public abstract ShadingType Type { get; }
		private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>()
		{
			"ShadingType",
			"BBox",
			"ColorSpace",
			"Background",
		};

		private protected virtual HashSet<string> GetKnownProps() => s_KnownProps;

		private protected virtual bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			// BBox stays null when absent; ColorSpace is the only required entry.
			BBox = pdh.GetRect("BBox");
			ColorSpace = pdh.GetObject<ColorSpace, ColorSpace, object>(doc, "ColorSpace", ColorSpace.Parser.Instance);
			if (ColorSpace == null)
				return false;
			// Background is optional, and whether it was read does not affect the result.
			pdh.TryGetRealValueArray("Background", out Background, true);

			pdh.CopyToExcluding(ref _unknownProps, GetKnownProps());

			return true;
		}

		/// <summary>
		/// The default FillPath is empty, so a shading without its own renderer leaves the path
		/// unpainted.
		/// </summary>
		public class Renderer
		{
			public virtual void FillPath(ContentStreamRenderer csr, PathEx path, Matrix3x2? matrix)
			{
				
			}
		}

		/// <summary>
		/// Because of this cache, the not-implemented log entry is written at most once per shading
		/// instance.
		/// </summary>
		Renderer _renderer;

		private protected virtual Renderer CreateRenderer(GcPdfDocument doc)
		{
			GcPdfDocument.ParserLog?.AddItem(new LogEntryObjectNotImplemented(this));

			return new Renderer();
		}

		public virtual RectangleF GetBounds()
		{
			return RectangleF.Empty;
		}

		public Renderer GetRenderer(GcPdfDocument doc)
		{
			if (_renderer == null)
				_renderer = CreateRenderer(doc);
			return _renderer;
		}

		internal class Parser : PdfObjParser<ShadingBase, IPdfDictHolder>
		{
			internal static readonly Parser Instance = new Parser();

			protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ShadingBase obj)
			{
				obj = null;

				// This is null for a dictionary-only shading; the stream-based subclasses keep it
				// as their data source.
				var pso = value as PdfStreamObject;
				if (!value.TryGetInt("ShadingType", out var stype))
					return false;
				switch ((ShadingType)stype)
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
					default:
						return false;
				}

				// A failed Read clears obj, so the parse yields false and null.
				if (!obj.Read(parser.Doc, value, pso))
				{
					obj = null;
					return false;
				}

				return true;
			}
		}
	}
}
