/*
 * Stream-based shading whose only addition is reporting its shading type.
 */
namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    // Coons -Patch Meshes
    internal class Type6Shading : StreamShadingBase
    {
        public override ShadingType Type
        {
            get { return ShadingType.CoonsPatchMesh; }
        }
    }
}
