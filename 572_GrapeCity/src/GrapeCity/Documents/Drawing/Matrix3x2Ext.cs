/*
 * Converts a System.Numerics Matrix3x2 into the XAML Matrix type, with a nullable overload that
 * passes null through.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using Windows.UI.Xaml.Media;

namespace GrapeCity.Documents.Drawing
{
    internal static class Matrix3x2Ext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Matrix ToC1Matrix(this Matrix3x2 matrix)
        {
            // The XAML constructor takes M11, M12, M21, M22, OffsetX, OffsetY, so M31 and M32
            // become the translation.
            return new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Matrix? ToC1Matrix(this Matrix3x2? matrix)
        {
            return matrix == null
                ? (Matrix?) null
                : matrix.Value.ToC1Matrix();
        }
    }
}
