/*
 * Stream-based shading that only adds its type to the shared stream reading and base renderer.
 */
namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    // Free-Form Gouraud-Shaded Triangle Meshes
    internal class Type4Shading : StreamShadingBase
    {
        public override ShadingType Type
        {
            get { return ShadingType.FreeFormGouraudShadedTriangleMesh; }
        }
    }
}
