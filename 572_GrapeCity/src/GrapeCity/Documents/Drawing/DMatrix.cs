/*
 * Represents a 2D affine transform as separate translation, rotation, scale and skew values, and
 * converts between that form and a Matrix3x2. ToMatrix composes the parts in a fixed order.
 * TryCreate takes rotation and scale from the matrix's first row, or from its second row when the
 * first row is zero, and puts all shear into one of the two skew angles.
 */
using System;
using System.Numerics;

namespace GrapeCity.Documents.Drawing
{
    // decomposed matrix
    internal struct DMatrix
    {
        public float TranslationX;
        public float TranslationY;
        public float Rotation;
        public float ScaleX;
        public float ScaleY;
        public float SkewX;
        public float SkewY;

        public override string ToString()
        {
            return string.Format("TranslationX={0}, TranslationY={1}, Rotation={2}, ScaleX={3}, ScaleY={4}, SkewX={5}, SkewY={6}", TranslationX, TranslationY, Rotation, ScaleX, ScaleY, SkewX, SkewY);
        }

        /// <summary>
        /// System.Numerics multiplies row vectors, so a point is skewed first, then scaled, rotated
        /// and finally translated.
        /// </summary>
        public Matrix3x2 ToMatrix()
        {
            Matrix3x2 m = Matrix3x2.Multiply(Matrix3x2.Multiply(Matrix3x2.Multiply(
                    Matrix3x2.CreateSkew(SkewX, SkewY),
                    Matrix3x2.CreateScale(ScaleX, ScaleY)),
                    Matrix3x2.CreateRotation(Rotation)),
                    Matrix3x2.CreateTranslation(TranslationX, TranslationY));
            return m;
        }

        /// <summary>
        /// Returns true in every case. If the whole 2x2 part is zero, only the translation is set
        /// and the other fields stay 0. Example: M11=0, M12=2 gives r=2, ScaleX=2 and
        /// Rotation=acos(0)=π/2.
        /// </summary>
        public static bool TryCreate(Matrix3x2 m, out DMatrix dm)
        {
            float m11 = m.M11, m12 = m.M12, m21 = m.M21, m22 = m.M22, m31 = m.M31, m32 = m.M32;
            var det = m11 * m22 - m12 * m21;
            dm = new DMatrix();
            dm.TranslationX = m31;
            dm.TranslationY = m32;
            if (m11 != 0 || m12 != 0)
            {
                var r = (float)(Math.Sqrt(m11 * m11 + m12 * m12));
                dm.Rotation = m12 > 0 ? (float)(Math.Acos(m11 / r)) : (float)-(Math.Acos(m11 / r));
                dm.ScaleX = r;
                dm.ScaleY = det / r;
                dm.SkewX = (float)Math.Atan((m11 * m21 + m12 * m22) / (r * r));
                dm.SkewY = 0;
            }
            else if (m21 != 0 || m22 != 0)
            {
                var s = (float)Math.Sqrt(m21 * m21 + m22 * m22);
                dm.Rotation = (float)(Math.PI / 2 - (m22 > 0 ? Math.Acos(-m21 / s) : -Math.Acos(m21 / s)));
                dm.ScaleX = det / s;
                dm.ScaleY = s;
                dm.SkewX = 0;
                dm.SkewY = (float)Math.Atan((m11 * m21 + m12 * m22) / (s * s));
            }
            return true;
        }
    }
}
