// Written from its callers (CharObjectT's TransformMatrixForTextBlock, GraphicsState, TextState): the reader's affine transform of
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

        public static Matrix Identity
        {
            get { return new Matrix(1, 0, 0, 1, 0, 0); }
        }

        public bool IsIdentity
        {
            get { return M11 == 1 && M12 == 0 && M21 == 0 && M22 == 1 && OffsetX == 0 && OffsetY == 0; }
        }
    }
}
