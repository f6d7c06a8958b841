// Written from its callers (CharObjectT's TransformMatrixForTextBlock): the reader's affine transform of
// C1.Win.Interop, which no part declares beside the shared Point and Rect (266_C1's Geometry.cs).
namespace C1.Win.Interop
{
    /// <summary>A 3x2 affine matrix [M11 M12; M21 M22; OffsetX OffsetY].</summary>
    internal struct Matrix
    {
        public double M11, M12, M21, M22, OffsetX, OffsetY;

        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; OffsetX = offsetX; OffsetY = offsetY;
        }
    }
}
