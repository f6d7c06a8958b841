/*
 * Holds a PDF form XObject: a content stream with its own bounding box, form matrix, resources,
 * structure-parent ids, associated files, transparency group and optional-content entry.
 * Parser.Instance builds one by calling Read, which lets the base class read the stream and then
 * copies those dictionary entries into fields. Draw maps the bounding box onto a target rectangle
 * and chains that with the form matrix, the page matrix and the current graphics transform. It
 * then clips to the box and runs a ContentStreamRenderer over the content.
 */
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Layers;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;
using C1.Xaml.Document.Util;
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Structure;
using Font = GrapeCity.Documents.Pdf.Text.Font;

namespace GrapeCity.Documents.Pdf.Graphics
{
	internal class FormXObject : ContentStream, IXObject, IPdfIndirectSerializableObject, IContentItem
	{
		/// <summary>
		/// The matrices and a few flags take ordinary values, while most other entries hold
		/// float.MaxValue, enum values cast from -1, or null, which lie outside normal settings.
		/// </summary>
		static readonly GraphicsState s_UndeterminedGraphicsState = new GraphicsState
		{
			Matrix = GraphicsState.c_DefMatrix,
			AutomaticStrokeAdjustment = false,
			TextKnockout = true,
			ApplyOverprint = false,
			ApplyNonStrokeOverprint = false,
			TextMatrix = GraphicsState.c_DefTextMatrix,
			TextLineMatrix = GraphicsState.c_DefTextLineMatrix,

			LineWidth = float.MaxValue,
			LineCapStyle = (LineCapStyle)(-1),
			LineJoinStyle = (LineJoinStyle)(-1),
			MiterLimit = float.MaxValue,
			LineDashPattern = null,
			LineDashPhase = float.MaxValue,
			BlendMode = (PdfBlendMode)(-1),
			StrokeAlpha = float.MaxValue,
			NonstrokeAlpha = float.MaxValue,
			StrokeColor = null,
			NonstrokeColor = null,
			RenderingIntent = (RenderingIntent)(-1),
			FlatnessTolerance = float.MaxValue,
			SmoothnessTolerance = float.MaxValue,
			OverprintMode = int.MaxValue,
			BlackGenerationFunction = null,
			UndercolorRemovalFunction = null,
			TransferFunction = null,
			Font = null,
			FontName = null,
			FontSize = 0,
			TextCharacterSpacing = float.MaxValue,
			TextWordSpacing = float.MaxValue,
			TextHorizontalScaling = float.MaxValue,
			TextLeading = float.MaxValue,
			TextRenderingMode = (TextRenderingMode)(-1),
			TextRise = float.MaxValue,
		};

		GcPdfDocument _doc;
		RectangleF _bounds;
		ResourceDictionary _resourceDictionary;
		int? _structParent, _structParents;
		AssociatedFiles _associatedFiles;
		GroupAttributesDict _group;
		IOptionalContentIdentifier _layer;

		Matrix3x2 _matrix = Matrix3x2.Identity;
		static readonly HashSet<string> s_KnownProps;

		/// <summary>
		/// Builds the key set returned by GetKnownProps from a copy of the base content stream's
		/// keys plus the form keys read below, which leaves the base set unchanged.
		/// </summary>
		static FormXObject()
		{
			HashSet<string> v = new HashSet<string>(ContentStream.s_KnownProps);
			v.Add("BBox");
			v.Add("Matrix");
			v.Add("Resources");
			v.Add("StructParent");
			v.Add("StructParents");
			v.Add("AF");
			v.Add("Type");
			v.Add("Subtype");
			v.Add("FormType");
			v.Add("Group");
			v.Add("OC");
			s_KnownProps = v;
		}

		internal FormXObject(GcPdfDocument doc)
		{
			if (doc == null)
				throw new System.ArgumentNullException(nameof(doc));
			_doc = doc;
		}

		private protected override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal class Parser : PdfObjParser<FormXObject, PdfStreamObject>
		{
			public static readonly Parser Instance = new Parser();

			protected override bool TryParse(PdfParser parser, PdfStreamObject value, out FormXObject obj)
			{
				obj = new FormXObject(parser.Doc);
				obj.Read(value);
				return true;
			}
		}

		internal override void Read(PdfStreamObject pso)
		{
			base.Read(pso);

			_bounds = pso.Value.GetRect("BBox", RectangleF.Empty);
			_matrix = pso.Value.GetMatrix("Matrix", Matrix3x2.Identity);
			_resourceDictionary = pso.Value.GetObject(pso.Doc, "Resources", ResourceDictionary.Parser.Instance);
			_structParent = pso.GetInt("StructParent", null);
			_structParents = pso.GetInt("StructParents", null);
			AssociatedFiles.Read(pso.Doc, af_ => _associatedFiles = af_, pso);
			_group = pso.Value.GetObject(pso.Doc, "Group", GroupAttributesDict.Parser.Instance);

			_layer = pso.Value.GetObject(pso.Doc, "OC", OptionalContentIdentifierParser.Instance);
		}

		internal void Draw(C1Graphics graphics, RectangleF bounds, Matrix3x2 pageMatrix,
			ResourceDictionary pageResourceDictionary, RenderingCache renderingCache,
			ContentStreamErrorHandlingMode errorHandlingMode)
		{

			using (var stm = GetStream())
			{
				// The form's own resources win, and without them names in the content resolve
				// against the page's resources.
				var resDict = _resourceDictionary == null ? pageResourceDictionary : _resourceDictionary;
				var reader = new ContentStreamReader(_doc, stm, true, resDict);
				// Scales the box size to the target size and moves it to the target origin; e.g. a
				// 100x50 box drawn into 200x100 at (10,20) gives scale 2 and offset (10,20).
				Matrix3x2 rm = new Matrix3x2(bounds.Width / _bounds.Width, 0,
					0, bounds.Height / _bounds.Height,
					bounds.X, bounds.Y);
				var mx = Matrix;
				// With an identity form matrix, a box not starting at the origin is first shifted
				// back to it, so a BBox corner at (5,5) goes to (0,0) and then, in the example
				// above, to (10,20). A non-identity form matrix gets no such shift.
				if (mx == Matrix3x2.Identity)
				{
					if (_bounds.X != 0 || _bounds.Y != 0)
					{
						mx.M31 = -_bounds.X;
						mx.M32 = -_bounds.Y;
					}
				}
				// System.Numerics uses row vectors, so each Multiply applies its left matrix
				// first: form matrix, then box-to-target, then page matrix, then the current
				// transform in m.
				rm = Matrix3x2.Multiply(mx, rm);
				rm = Matrix3x2.Multiply(rm, pageMatrix);
				var tmx = graphics.GetTransform();
				var m = Matrix3x2.Multiply(rm, tmx);
				float nativeLineWidth = 0;
				{
					// Raster output only: the width is half the reciprocal of the larger device
					// displacement of the unit diagonal, so if m scales by 4, (1,1) lands 4 units
					// away and the width is 1/4/2 = 0.125.
					if ((graphics.Features & GcGraphicsFeatures.Vector) == 0)
					{
						var p = m.Transform(1, 1);
						var p0 = m.Transform(0, 0);
						nativeLineWidth = 1 / Math.Max(Math.Abs(p0.X - p.X), Math.Abs(p0.Y - p.Y)) / 2;
					}
				}

				var csr = new ContentStreamRenderer(reader, rm, resDict, graphics, renderingCache,
					nativeLineWidth, errorHandlingMode, m.Transform(_bounds).ToRect(), true);
				// The clip is pushed while m is current, so _bounds is taken in form space. The
				// transform is put back to tmx before rendering, because the renderer gets rm
				// separately, and the clip is popped when the using block ends.
				graphics.SetTransform(m);
				using (graphics.PushClip(_bounds))
				{
					graphics.SetTransform(tmx);
					csr.Do();
				}
			}
		}

		internal ResourceDictionary ResourceDictionary
		{
			get => _resourceDictionary;
			set
			{
				_resourceDictionary = value;
			}
		}

		internal int? StructParent
		{
			get => _structParent;
			set
			{
				if (_structParent == value)
				{
					return;
				}
				_structParent = value;
			}
		}

		internal int? StructParents
		{
			get => _structParents;
			set
			{
				if (_structParents == value)
				{
					return;
				}
				_structParents = value;
			}
		}

		internal GroupAttributesDict Group
		{
			get => _group;
			set
			{
				if (object.ReferenceEquals(_group, value))
					return;
				_group = value;
			}
		}

		/// <summary>
		/// Scans only this form's content against its own resource dictionary, with no fallback to
		/// page resources as in Draw.
		/// </summary>
		public ICollection<Font> GetUsedFonts()
		{
			using (var stm = GetStream())
			{
				return FontListBuilder.GetUsedFonts(Doc, stm, _resourceDictionary);
			}
		}

		public object Layer
		{
			get => _layer;
			set
			{
				if (object.ReferenceEquals(_layer, value))
				{
					return;
				}
				if (value != null && !(value is IOptionalContentIdentifier))
					throw new ArgumentException();
				_layer = (IOptionalContentIdentifier)value;
			}
		}

		/// <summary>
		/// Created on first access, so reading the property leaves the field non-null even when the
		/// dictionary had no AF entry.
		/// </summary>
		public AssociatedFiles AssociatedFiles => _associatedFiles ?? (_associatedFiles = new AssociatedFiles());

        public GcPdfDocument Doc => _doc;

        public RectangleF Bounds
		{
			get => _bounds;
			set
			{
				if (_bounds == value)
					return;
				_bounds = value;
			}
		}

		public Matrix3x2 Matrix
		{
			get => _matrix;
			set
			{
				if (_matrix == value)
					return;
				_matrix = value;
			}
		}

		int? IContentItem.StructParent
		{
			get => StructParent;
			set => StructParent = value;
		}

		int? IContentItem.StructParents
		{
			get => StructParents;
			set => StructParents = value;
		}
	}
}
