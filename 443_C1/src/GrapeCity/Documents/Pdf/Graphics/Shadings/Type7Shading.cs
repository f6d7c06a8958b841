/*
 * Stream-based shading that only reports its type; reading and drawing come from its base classes.
 */
namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    // Tensor -Product Patch Meshes
    internal class Type7Shading : StreamShadingBase
    {
        public override ShadingType Type
        {
            get { return ShadingType.TensorProductPatchMesh; }
        }
    }
}
