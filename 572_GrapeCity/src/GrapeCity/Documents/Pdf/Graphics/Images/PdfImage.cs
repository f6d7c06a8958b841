/*
 * Reads an image XObject's dictionary into typed fields and decodes its sample data into a bitmap
 * on request. Read takes the size, bit depth, mask, soft mask, color space, Decode and Matte
 * arrays, the structure parent and the associated files. It keeps the stream object so GetStream
 * can reach the raw data, and copies every unlisted key aside. The bitmap accessors hand this
 * image to the image decoder, so Read must have run first.
 */
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.ImageDecoder;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System.Collections.Generic;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Graphics.Images
{
	// 8.9 Images
	// PDF32000-1:2008; 8.9.3 Sample Data 
	// PDF32000-1:2008; Table 87 – Additional Entries Specific to an Image Dictionary 
	class PdfImage : PdfImageBase, IPdfImageDef
	{
		public readonly GcPdfDocument Doc;

		IPdfStreamProvider _streamProvider;
		int _width = 0;
		int _height = 0;
		int _bitsPerComponent = 0;
		/// <summary>
		/// Holds a PdfImage when Mask references an image stream, a ColorMask when Mask is a range
		/// array, or null when the entry is absent or unusable.
		/// </summary>
		object _mask;
		bool _interpolate;
		ColorSpace _colorSpace;
		bool _isImageMask;
		PdfImage _softMask;
		float[] _decode;
		float[] _matte;
		PdfDict _unknownProps;

		public PdfImage(GcPdfDocument doc)
		{
			Doc = doc;
		}

		/// <summary>
		/// Read copies any dictionary key outside this set into _unknownProps.
		/// </summary>
		static readonly HashSet<string> s_KnownProps = new HashSet<string>()
		{
			"Type",
			"Subtype",
			// stream props:
			"Length",
			"Filter",
			"DecodeParms",
			// PDF Image props:
			"Width",
			"Height",
			"BitsPerComponent",
			"ImageMask",
			"Mask",
			"Interpolate",
			"SMask",
			"ColorSpace",
			"Decode",
			"Matte",
			"StructParent",
			"AF"
		};

		private protected override void SetStructParent(int? value)
		{
			base.SetStructParent(value);
		}

		/// <summary>
		/// A reference is first parsed as an image XObject. If the referenced object is not an
		/// image, its value is tried as an array. An unresolved reference leaves _mask untouched.
		/// An array is used only when it converts to a non-empty, even-length int array, e.g. [0 10
		/// 200 255] for two components. Odd or empty arrays leave no mask.
		/// </summary>
		private void ReadMask(GcPdfDocument doc, PdfDict pd)
		{
			if (!pd.TryGetValue("Mask", out var o))
				return;
			if (o is PdfRef pr)
			{
				if (!pr.TryGetReferencedObj(out var obj))
					return;
				_mask = XObjectParser.Instance.Parse<PdfImage>(doc.Parser, obj);
				if (_mask != null)
					return;
				o = obj.GetValue();
			}
			if (o is IPdfArrayHolder ah)
			{
				var pa = ah.TryToIntArray();
				if (pa != null && pa.Length != 0 && pa.Length % 2 == 0)
				{
					var cm = new ColorMask();
					cm.Read(pa);
					_mask = cm;
				}
			}
		}

		internal void Read(PdfStreamObject pso)
		{
			_width = pso.Value.GetInt("Width", 0);
			_height = pso.Value.GetInt("Height", 0);
			_bitsPerComponent = pso.Value.GetInt("BitsPerComponent", 0);
			_isImageMask = pso.Value.GetBool("ImageMask", false);
			ReadMask(pso.Doc, pso.Value);
			_interpolate = pso.Value.GetBool("Interpolate", false);
			_softMask = pso.Value.GetObject<PdfImage, IXObject, PdfStreamObject>(pso.Doc, "SMask", XObjectParser.Instance);
			_colorSpace = pso.Value.GetObject<ColorSpace, ColorSpace, object>(pso.Doc, "ColorSpace", ColorSpace.Parser.Instance);
			pso.Value.TryGetFloatArray("Decode", out _decode, false);
			pso.Value.TryGetFloatArray("Matte", out _matte, false);

			m_StructParent = pso.GetInt("StructParent", null);

			// The callback stores the parsed associated files directly in the base field,
			// bypassing the lazy getter.
			AssociatedFiles.Read(pso.Doc, af =>
			{
				m_AssociatedFiles = af;
			}, pso);

			// GetStream depends on this provider, so it cannot be used before Read.
			_streamProvider = pso;

			pso.Value.CopyToExcluding(ref _unknownProps, s_KnownProps);
		}

		public override bool ImageMask => _isImageMask;
		public float[] Matte => _matte;
		public float[] Decode => _decode;
		public int BitsPerComponent => _bitsPerComponent;
		public bool IsImageMask => _isImageMask;

		public object Mask => _mask;
		public PdfImage SoftMask => _softMask;
		public ColorSpace ColorSpace => _colorSpace;
		public override int Width => _width;
		public override int Height => _height;

		/// <summary>
		/// The image dictionary carries no resolution, so both properties report zero.
		/// </summary>
		public override float HorizontalResolution => 0f;
		public override float VerticalResolution => 0f;

		public IPdfStream GetStream() => _streamProvider.GetPdfStream();
		public override GcBitmap GetNativeImage(Color currentUnmaskedColor, Color maskedColor)
		{
			return ImageDecoder.ImageDecoder.Decode(Doc,
				this, currentUnmaskedColor, maskedColor, out var b);
		}

		/// <summary>
		/// Each call decodes a new bitmap, so the caller owns it and disposeImage is always true.
		/// The decoder's extra out value is discarded.
		/// </summary>
		internal override GcBitmap GetRenderImage(Color currentUnmaskedColor, Color maskedColor, out bool disposeImage)
		{
			disposeImage = true;
			return ImageDecoder.ImageDecoder.Decode(Doc,
				this, currentUnmaskedColor,  maskedColor, out var b);
		}
	}
}
