/*
 * Parses pattern dictionaries into tiling or shading pattern objects and lets each of them fill a
 * path. The nested Parser reads PatternType, builds the matching subclass and runs its Read. Each
 * subclass Read first calls the base Read, which copies keys outside GetKnownProps into
 * _unknownProps, then reads its own entries and fails the parse when a required one is missing.
 * FillPath passes painting on to the shading's cached renderer or to the content stream renderer.
 */
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Graphics.Shadings;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;

namespace GrapeCity.Documents.Pdf.Graphics.Patterns
{
	// PDF32000-1:2008; 8.7 Patterns
	//
	// 8.7.2 Pattern Dictionaries (Type 2 Patterns) 
	// 8.7.3 Tiling Patterns (Type 1 Patterns) 

	abstract class PatternBase : PdfIndirectSerializableObject
	{
		PdfDict _unknownProps;

		internal abstract PatternType PatternType { get; }
		/// <summary>
		/// Each subclass copies this set, adds its own keys and returns the result from its
		/// GetKnownProps override, so the base Read excludes the right keys.
		/// </summary>
		private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>()
		{ "Type",
			"PatternType"
		};

		private protected virtual HashSet<string> GetKnownProps() => s_KnownProps;

		private protected virtual bool Read(GcPdfDocument doc, IPdfDictHolder pd, PdfStreamObject pso)
		{
			pd.CopyToExcluding(ref _unknownProps, GetKnownProps());

			return true;
		}

		internal virtual void FillPath(ContentStreamRenderer csr, PathEx path, ColorSpace.ColorBase c ) { }

		internal class Parser : PdfObjParser<PatternBase, IPdfDictHolder>
		{
			public static readonly Parser Instance = new Parser();

			protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out PatternBase obj)
			{
				obj = null;

				// This is null for a plain dictionary. Of the two pattern types, only a tiling
				// pattern requires a stream.
				var pso = value as PdfStreamObject;
				if (!value.TryGetInt("PatternType", out var pt))
					return false;
				// Any value other than Tiling or Shading fails the parse with no object.
				switch ((PatternType)pt)
				{
					case PatternType.Tiling:
						obj = new TilingPattern();
						break;
					case PatternType.Shading:
						obj = new ShadingPattern();
						break;
					default:
						return false;
				}

				// A failed Read discards the partly built object, so callers get false and null.
				if (!obj.Read(parser.Doc, value, pso))
				{
					obj = null;
					return false;
				}
				return true;
			}
		}
	}

	class ShadingPattern : PatternBase
	{
		public ShadingBase Shading;
		public Matrix3x2? Matrix;

		private protected static new readonly HashSet<string> s_KnownProps = new HashSet<string>(PatternBase.s_KnownProps)
		{ "Matrix",
			"Shading" 
		};

		private protected override HashSet<string> GetKnownProps() => s_KnownProps;

		private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			if (!base.Read(doc, pdh, pso))
				return false;

			// A missing or unparsable Shading entry fails the whole pattern. Matrix is optional
			// and stays null when absent.
			Shading = pdh.GetObject<ShadingBase, ShadingBase, IPdfDictHolder>(doc, "Shading", ShadingBase.Parser.Instance);
			if (Shading == null)
				return false;

			Matrix = pdh.GetMatrix("Matrix");

			return true;
		}

		internal override void FillPath(ContentStreamRenderer csr, PathEx graphicsPath, ColorSpace.ColorBase c)
		{
			// The renderer is created on first use and reused on later fills of the same shading.
			if (Shading != null)
				Shading.GetRenderer(csr.Doc).FillPath(csr, graphicsPath, Matrix);
		}

		internal override PatternType PatternType => PatternType.Shading;
	}

	class TilingPattern : PatternBase
	{
		public bool Colored;
		public TilingType TilingType;
		public RectangleF BBox;
		public float XStep;
		public float YStep;
		public Matrix3x2? Matrix;
		public ResourceDictionary ResourceDictionary;
		public IPdfStreamProvider ContentStream;

		/// <summary>
		/// The stream keys Length, Filter and DecodeParms are listed because a tiling pattern is a
		/// stream object.
		/// </summary>
		private protected static new readonly HashSet<string> s_KnownProps = new HashSet<string>(PatternBase.s_KnownProps) {
			"PaintType",
			"TilingType",
			"BBox",
			"XStep",
			"YStep",
			"Resources",
			"Matrix",
			"Length",
			"Filter",
			"DecodeParms",
		};

		private protected override HashSet<string> GetKnownProps() => s_KnownProps;

		/// <summary>
		/// Requires a stream plus PaintType, TilingType, BBox, XStep, YStep and a parsable
		/// Resources entry, and stops at the first one missing. Matrix is optional.
		/// </summary>
		private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			if (!base.Read(doc, pdh, pso))
				return false;

			if (pso == null)
				return false;

			if (!pdh.TryGetInt("PaintType", out var i))
				return false;
			// Only PaintType 1 sets Colored; any other value, such as 2, leaves it false.
			Colored = i == 1;

			if (!pdh.TryGetInt("TilingType", out i))
				return false;
			TilingType = (TilingType)i;

			if (!pdh.TryGetRect("BBox", out BBox))
				return false;

			if (!pdh.TryGetFloat("XStep", out XStep))
				return false;
			if (!pdh.TryGetFloat("YStep", out YStep))
				return false;

			ResourceDictionary = ((IPdfDictHolder)pso.Value).GetObject<ResourceDictionary, ResourceDictionary, IPdfDictHolder>(doc, "Resources", ResourceDictionary.Parser.Instance);
			if (ResourceDictionary == null)
				return false;

			Matrix = pdh.GetMatrix("Matrix");

			// The pattern keeps its stream as the tile's content, for later reading by the
			// renderer.
			ContentStream = pso;

			return true;
		}

		internal override void FillPath(ContentStreamRenderer csr, PathEx path, ColorSpace.ColorBase c)
		{
			csr.FillTilingPattern(path, this, c);
		}

		internal override PatternType PatternType => PatternType.Tiling;
	}
}
