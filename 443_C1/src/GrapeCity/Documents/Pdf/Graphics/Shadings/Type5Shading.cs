namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    // Lattice -Form Gouraud- Shaded Triangle Meshes
    internal class Type5Shading : StreamShadingBase
    {
        public override ShadingType Type
        {
            get { return ShadingType.LatticeFormGouraudShadedTriangleMesh; }
        }
    }
}
