using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Defines a 3x2 matrix.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct Matrix
    {
        /// <summary>
        /// Creates an instance of Matrix.
        /// </summary>
        public Matrix(float M11, float M12, float M21, float M22, float M31, float M32)
        {
            this.M11 = M11;
            this.M12 = M12;
            this.M21 = M21;
            this.M22 = M22;
            this.M31 = M31;
            this.M32 = M32;
        }

        /// <summary>
        /// Multiplies right matrix by left matrix and puts result into the third "result" matrix.
        /// </summary>
        /// <param name="left">Left matrix.</param>
        /// <param name="right">Right matrix.</param>
        /// <param name="result">Result matrix.</param>
        public static void Multiply(ref Matrix left, ref Matrix right, out Matrix result)
        {
            // Row-vector convention, with M31 and M32 as the translation. The result applies left
            // first, then right, so left*right means "transform by left, then by right".
            result = new Matrix();
            result.M11 = left.M11 * right.M11 + left.M12 * right.M21;
            result.M12 = left.M11 * right.M12 + left.M12 * right.M22;
            result.M21 = left.M21 * right.M11 + left.M22 * right.M21;
            result.M22 = left.M21 * right.M12 + left.M22 * right.M22;
            // Only right's translation is added unchanged, because left's translation is carried
            // through right's linear part.
            result.M31 = left.M31 * right.M11 + left.M32 * right.M21 + right.M31;
            result.M32 = left.M31 * right.M12 + left.M32 * right.M22 + right.M32;
        }

        /// <summary>
        /// Multiplies right matrix by left matrix and returns result matrix.
        /// </summary>
        /// <param name="left">Left matrix.</param>
        /// <param name="right">Right matrix.</param>
        /// <returns>Result matrix.</returns>
        public static Matrix Multiply(Matrix left, Matrix right)
        {
            // Value copy wrapper around the ref overload, for callers that do not need to avoid
            // copying the structs.
            Matrix result;
            Multiply(ref left, ref right, out result);
            return result;
        }

        /// <summary>
        /// Gets identity matrix.
        /// </summary>
        public static readonly Matrix Identity = new Matrix(1, 0, 0, 1, 0, 0);

        /// <summary>
        /// First matrix coordinate.
        /// </summary>
        public float M11;

        /// <summary>
        /// Second matrix coordinate.
        /// </summary>
        public float M12;

        /// <summary>
        /// Third matrix coordinate.
        /// </summary>
        public float M21;

        /// <summary>
        /// Fourth matrix coordinate.
        /// </summary>
        public float M22;

        /// <summary>
        /// Fifth matrix coordinate.
        /// </summary>
        public float M31;

        /// <summary>
        /// Sixth matrix coordinate.
        /// </summary>
        public float M32;
    }
}
