/*
 * Base for the triangle-mesh and patch-mesh shadings, whose data lives in a stream. Its Read runs
 * the common dictionary reading and then keeps that stream, while the function-based shading reads
 * only the dictionary.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
	abstract class StreamShadingBase : ShadingBase
	{
		IPdfStreamProvider _data;

		private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh, PdfStreamObject pso)
		{
			if (!base.Read(doc, pdh, pso))
				return false;

			// If the shading came from a plain dictionary, pso is null; Read still succeeds and
			// _data stays null.
			_data = pso;

			return true;
		}
	}

	class Type1Shading : ShadingBase
	{
		public override ShadingType Type => ShadingType.FunctionBased;
	}
	class Type4Shading: StreamShadingBase
	{
		public override ShadingType Type => ShadingType.FreeFormGouraudShadedTriangleMesh;
	}
	class Type5Shading : StreamShadingBase
	{
		public override ShadingType Type => ShadingType.LatticeFormGouraudShadedTriangleMesh;
	}
	class Type6Shading : StreamShadingBase
	{
		public override ShadingType Type => ShadingType.CoonsPatchMesh;
	}
	class Type7Shading : StreamShadingBase
	{
		public override ShadingType Type => ShadingType.TensorProductPatchMesh;
	}
}
