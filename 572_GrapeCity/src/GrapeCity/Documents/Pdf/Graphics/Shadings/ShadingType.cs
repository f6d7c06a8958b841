namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    /// <summary>
    /// Values equal the shading type codes 1 to 7 stored in the file, so the numbers must not
    /// change.
    /// </summary>
    internal enum ShadingType
    {
        /// <summary>
        /// Function-based shading
        /// </summary>
        FunctionBased = 1,

        /// <summary>
        /// Axial shading
        /// </summary>
        AxialShading = 2,

        /// <summary>
        /// Radial shading
        /// </summary>
        RadialShading = 3,

        /// <summary>
        /// Free-form Gouraud-shaded triangle mesh
        /// </summary>
        FreeFormGouraudShadedTriangleMesh = 4,

        /// <summary>
        /// Lattice-form Gouraud-shaded triangle mesh
        /// </summary>
        LatticeFormGouraudShadedTriangleMesh = 5,

        /// <summary>
        /// Coons patch mesh
        /// </summary>
        CoonsPatchMesh = 6,

        /// <summary>
        /// Tensor-product patch mesh
        /// </summary>
        TensorProductPatchMesh = 7
    }
}
