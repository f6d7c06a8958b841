/*
 * Holds a 2D affine transform in row-vector form: a point [x y 1] is multiplied by a 3×3 matrix
 * whose last column is fixed. The matrix also carries a C1MatrixTypes tag saying whether it is the
 * identity, a pure scale, a translation, both, or unknown. The constructor derives the tag from
 * the entries, property setters update it step by step, and MultiplyPoint picks a shortcut from
 * it. A matrix tagged identity reports identity values from its getters whatever its fields hold,
 * and equality and hashing treat it specially. AppendMatrix composes two matrices, while Scale and
 * Invert rewrite the instance in place.
 */
using System;
using C1.Win.Interop;

namespace C1.TorveRex.Reader.Font
{
    internal struct C1Matrix
    {
        #region Constructors

        /// <summary>
        /// Stores the six entries as given and then classifies them, so a matrix built from
        /// 1,0,0,1,0,0 gets the identity tag just like Identity.
        /// </summary>
        public C1Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            _m11 = m11;
            _m12 = m12;
            _m21 = m21;
            _m22 = m22;
            _offsetX = offsetX;
            _offsetY = offsetY;
            // Gives _type a value before DeriveMatrixType runs, so every field is set at that
            // point; DeriveMatrixType always overwrites it.
            _type = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;

            DeriveMatrixType();
        }
        #endregion //Constructors

        #region Public Properties

        public double M11
        {
            // Under the identity tag the stored fields are not consulted; each getter returns the
            // fixed identity entry instead.
            get
            {
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    return 1.0;
                }

                return _m11;
            }

            set
            {
                // If this is the identity matrix, promote it to Scaling
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    // All six fields are rewritten because an identity-tagged matrix's stored
                    // fields are not relied on, so only the new M11 and the identity defaults are
                    // kept.
                    SetMatrix(value, 0, 0, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_SCALING);
                    return;
                }

                _m11 = value;
                // If this is Unknown, leave it Unknown, else propagate Scaling possibilities
                if (_type != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
                {
                    // Flags only accumulate here, so setting M11 back to 1 later does not return
                    // the tag to identity. An Unknown tag is left alone because the full multiply
                    // in MultiplyPoint already covers any values.
                    _type |= C1MatrixTypes.TRANSFORM_IS_SCALING;
                }
            }
        }
        public double M12
        {
            get
            {
                // If this is the identity matrix, M12 = 0
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    return 0.0;
                }

                return _m12;
            }

            set
            {
                // If matrix is identity, promote to Unknown
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    // A nonzero off-diagonal entry breaks every scale or translate shortcut, so
                    // the tag becomes Unknown.
                    SetMatrix(1, value, 0, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_UNKNOWN);
                    return;
                }

                _m12 = value;
                // The tag stays Unknown even if the value written is 0, since only
                // DeriveMatrixType can narrow it again.
                _type = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
            }
        }
        public double M21
        {
            get
            {
                // If this is the identity matrix, M21 = 0
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    return 0.0;
                }

                return _m21;
            }

            set
            {
                // If matrix is identity, promote to Unknown
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    SetMatrix(1, 0, value, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_UNKNOWN);
                    return;
                }

                _m21 = value;
                _type = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
            }
        }
        public double M22
        {
            get
            {
                // If this is the identity matrix, M22 = 1
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    return 1.0;
                }

                return _m22;
            }

            set
            {
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    // Same promotion as M11: an identity matrix becomes a scale on the Y axis
                    // only.
                    SetMatrix(1, 0, 0, value, 0, 0, C1MatrixTypes.TRANSFORM_IS_SCALING);
                    return;
                }

                _m22 = value;
                // If this is Unknown, leave it Unknown, else propagate Scaling possibilities
                if (_type != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
                {
                    _type |= C1MatrixTypes.TRANSFORM_IS_SCALING;
                }
            }
        }

        // Note, the 3rd column is always [0,0,1], so we only cache the first two.
        public double OffsetX
        {
            get
            {
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    return 0.0;
                }

                return _offsetX;
            }

            set
            {
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    // Writing an offset on an identity matrix turns it into a pure translation,
                    // keeping the identity scale entries.
                    SetMatrix(1, 0, 0, 1, value, 0, C1MatrixTypes.TRANSFORM_IS_TRANSLATION);
                    return;
                }

                _offsetX = value;
                // If this is Unknown, leave it Unknown, else propagate Translation possibilities
                if (_type != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
                {
                    _type |= C1MatrixTypes.TRANSFORM_IS_TRANSLATION;
                }
            }
        }
        // Note, the 3rd column is always [0,0,1], so we only cache the first two.
        public double OffsetY
        {
            get
            {
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    return 0.0;
                }

                return _offsetY;
            }

            set
            {
                if (_type == C1MatrixTypes.TRANSFORM_IS_IDENTITY)
                {
                    SetMatrix(1, 0, 0, 1, 0, value, C1MatrixTypes.TRANSFORM_IS_TRANSLATION);
                    return;
                }

                _offsetY = value;
                // If this is Unknown, leave it Unknown, else propagate Translation possibilities
                if (_type != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
                {
                    _type |= C1MatrixTypes.TRANSFORM_IS_TRANSLATION;
                }
            }
        }

        public static C1Matrix Identity
        {
            // The static is a struct, so callers receive a copy and cannot change the shared
            // identity.
            get => s_identity;
        }

        public bool IsIdentity
        {
            // True either by tag or by exact entry values, so a matrix whose flags were promoted
            // but whose values returned to 1,0,0,1,0,0 still counts as identity.
            get => _type == C1MatrixTypes.TRANSFORM_IS_IDENTITY
                || (_m11 == 1 && _m12 == 0 && _m21 == 0 && _m22 == 1 && _offsetX == 0 && _offsetY == 0);
        }

        /// <summary>
        /// Copies the point's coordinates, transforms them through MultiplyPoint by the current
        /// tag, and returns a new point.
        /// </summary>
        public Point Transform(Point point)
        {
            double x = point.X;
            double y = point.Y;

            MultiplyPoint(ref x, ref y);

            return new Point(x, y);
        }
        #endregion //Public Properties

        #region Public Methods

        public override int GetHashCode()
        {
            // An identity-tagged matrix hashes to the constant 0; other matrices XOR the hash
            // codes of their six entries as read through the properties.
            if (IsDistinguishedIdentity)
            {
                return c_identityHashCode;
            }

            return M11.GetHashCode() ^
                    M12.GetHashCode() ^
                    M21.GetHashCode() ^
                    M22.GetHashCode() ^
                    OffsetX.GetHashCode() ^
                    OffsetY.GetHashCode();
        }

        public override bool Equals(object o)
        {
            // Any non-C1Matrix argument, or null, is unequal; boxed matrices are unboxed and
            // compared by the private Equals.
            if (o == null || !(o is C1Matrix))
            {
                return false;
            }

            C1Matrix value = (C1Matrix)o;
            return Equals(this, value);
        }

        public bool Equals(C1Matrix value)
        {
            return Equals(this, value);
        }

        public static bool operator ==(C1Matrix matrix1, C1Matrix matrix2)
        {
            // If either side is identity-tagged, the result is whether both are identity by
            // IsIdentity. For example, a Scaling-tagged matrix whose entries are 1,0,0,1,0,0
            // equals Identity here.
            if (matrix1.IsDistinguishedIdentity || matrix2.IsDistinguishedIdentity)
            {
                return matrix1.IsIdentity == matrix2.IsIdentity;
            }

            // Otherwise the six entries are compared with ==, so a NaN entry makes the matrices
            // unequal even to themselves, unlike the Equals path.
            return matrix1.M11 == matrix2.M11
                && matrix1.M12 == matrix2.M12
                && matrix1.M21 == matrix2.M21
                && matrix1.M22 == matrix2.M22
                && matrix1.OffsetX == matrix2.OffsetX
                && matrix1.OffsetY == matrix2.OffsetY;
        }

        public static bool operator !=(C1Matrix matrix1, C1Matrix matrix2)
        {
            return !(matrix1 == matrix2);
        }
        #endregion //Public Methods

        #region internal method
        /// <summary>
        /// Null or any float array whose length is not 6 gives the identity. An object that is not
        /// a float array throws InvalidCastException at the cast.
        /// </summary>
        internal static C1Matrix Create(object o)
        {
            if (o != null)
            {
                float[] array = (float[])o;
                if (array.Length == 6)
                {
                    return new C1Matrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }
            }
            return C1Matrix.Identity;
        }

        /// <summary>
        /// Returns matrix1 times matrix2 in row-vector form, so a point is transformed by matrix1
        /// first and then by matrix2. Example: with matrix1 a scale by 2 and matrix2 a translation
        /// by (10,0), the result has M11 = M22 = 2 and OffsetX = 10, so (1,1) maps to (12,2).
        /// </summary>
        public static C1Matrix AppendMatrix(C1Matrix matrix1, C1Matrix matrix2)
        {
            return new C1Matrix(matrix1.M11 * matrix2.M11 + matrix1.M12 * matrix2.M21,
                            matrix1.M11 * matrix2.M12 + matrix1.M12 * matrix2.M22,
                            matrix1.M21 * matrix2.M11 + matrix1.M22 * matrix2.M21,
                            matrix1.M21 * matrix2.M12 + matrix1.M22 * matrix2.M22,
                            matrix1.OffsetX * matrix2.M11 + matrix1.OffsetY * matrix2.M21 + matrix2.OffsetX,
                            matrix1.OffsetX * matrix2.M12 + matrix1.OffsetY * matrix2.M22 + matrix2.OffsetY);
        }
        #endregion internal method

        #region Private Methods

        private static C1Matrix CreateIdentity()
        {
            // The default struct has all entries 0; SetMatrix then writes the identity entries and
            // forces the identity tag.
            C1Matrix matrix = new C1Matrix();

            matrix.SetMatrix(1, 0, 0, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_IDENTITY);

            return matrix;
        }

        /// <summary>
        /// Writes every field and the tag with no derivation, so the caller is responsible for
        /// passing a tag that matches the values.
        /// </summary>
        private void SetMatrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY, C1MatrixTypes type)
        {
            _m11 = m11;
            _m12 = m12;
            _m21 = m21;
            _m22 = m22;
            _offsetX = offsetX;
            _offsetY = offsetY;
            _type = type;
        }

        ///<summary>
        /// This method calculates the matrix type from the members.
        ///</summary>
        private void DeriveMatrixType()
        {
            _type = C1MatrixTypes.TRANSFORM_IS_IDENTITY;

            // If any of the values that make up the rotation, scale, or skew
            // factors differ from the default identity matrix, we cannot make
            // any assumptions about the type.
            if (_m21 != 0.0 || _m12 != 0.0)
            {
                _type = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
            }
            else
            {
                // Otherwise, we need to analyze the translation and scale factors to determine
                // the matrix type.
                if (_m11 != 1.0 || _m22 != 1.0)
                    _type = C1MatrixTypes.TRANSFORM_IS_SCALING;

                // Example: entries 2,0,0,3,5,0 set Scaling and then add Translation; entries
                // 1,0,0,1,0,0 set neither flag and end as the identity.
                if (_offsetX != 0.0 || _offsetY != 0.0)
                    _type |= C1MatrixTypes.TRANSFORM_IS_TRANSLATION;

                // If we've failed to detect an actual M11/M22 or OffsetX/Y, then we're
                // really the identity matrix.
                if ((_type & (C1MatrixTypes.TRANSFORM_IS_SCALING | C1MatrixTypes.TRANSFORM_IS_TRANSLATION)) == 0)
                    _type = C1MatrixTypes.TRANSFORM_IS_IDENTITY;
            }
        }

        ///<summary>
        /// Multiply the 3-vector, [x y 1], by 'this'.  Sets the given x and y
        /// to the new value.
        ///</summary>
        private void MultiplyPoint(ref double x, ref double y)
        {
            // Each tag uses only the entries that can differ from the identity; any tag value not
            // listed falls to the full multiply, which is correct for any entries.
            switch (_type)
            {
                // identity matrix?
                case C1MatrixTypes.TRANSFORM_IS_IDENTITY:
                    break;

                // translation?
                case C1MatrixTypes.TRANSFORM_IS_TRANSLATION:
                    x += _offsetX;
                    y += _offsetY;
                    break;

                // scaling?
                case C1MatrixTypes.TRANSFORM_IS_SCALING:
                    x *= _m11;
                    y *= _m22;
                    break;

                // scale and translate?
                case C1MatrixTypes.TRANSFORM_IS_SCALING | C1MatrixTypes.TRANSFORM_IS_TRANSLATION:
                    // Caching the intermediate value like this is faster than atomically setting the X and Y
                    x *= _m11;
                    x += _offsetX;
                    y *= _m22;
                    y += _offsetY;
                    break;

                case C1MatrixTypes.TRANSFORM_IS_UNKNOWN:
                default:
                    // Caching the intermediate values like this is faster than atomically setting the X and Y
                    double tmpM21 = y * _m21 + _offsetX;
                    double tmpM12 = x * _m12 + _offsetY;
                    x *= _m11;
                    x += tmpM21;
                    y *= _m22;
                    y += tmpM12;
                    break;
            }
        }

        private static bool Equals(C1Matrix matrix1, C1Matrix matrix2)
        {
            // Same identity rule as operator ==, but entries are compared with double.Equals,
            // which treats two NaN values as equal.
            if (matrix1.IsDistinguishedIdentity || matrix2.IsDistinguishedIdentity)
            {
                return matrix1.IsIdentity == matrix2.IsIdentity;
            }

            return matrix1.M11.Equals(matrix2.M11) &&
                    matrix1.M12.Equals(matrix2.M12) &&
                    matrix1.M21.Equals(matrix2.M21) &&
                    matrix1.M22.Equals(matrix2.M22) &&
                    matrix1.OffsetX.Equals(matrix2.OffsetX) &&
                    matrix1.OffsetY.Equals(matrix2.OffsetY);
        }

        #endregion Private Methods

        #region Private Properties

        private bool IsDistinguishedIdentity
        {
            // Checks only the tag, unlike IsIdentity, which also accepts identity values under
            // another tag.
            get => _type == C1MatrixTypes.TRANSFORM_IS_IDENTITY;
        }
        #endregion Private Properties

        #region Internal Methods

        /// <summary>
        /// Inverts in place through the property setters and returns true. A determinant of exactly
        /// 0 returns false and leaves the matrix untouched.
        /// </summary>
        internal bool Invert()
        {
            double det = M11 * M22 - M12 * M21;
            if (det == 0) return false;
            // Keeps a copy of the original entries, because each setter below changes fields and
            // possibly the tag before the later formulas run.
            C1Matrix value = this;
            M11 = value.M22 / det;
            M12 = -1.0f * value.M12 / det;
            M21 = -1.0f * value.M21 / det;
            M22 = value.M11 / det;
            // Example: for M11 = M22 = 2 and offset (4,0), det is 4, M11 becomes 0.5 and OffsetX
            // becomes (0 − 4·2)/4 = −2. The original point 1 mapped to 6, and 6·0.5 − 2 returns 1.
            OffsetX = (value.OffsetY * value.M21 - value.OffsetX * value.M22) / det;
            OffsetY = (value.OffsetX * value.M12 - value.OffsetY * value.M11) / det;
            return true;
        }

        /// <summary>
        /// Scale automatically scale the current rendering scale and returns the instance of C1Matrix
        /// </summary>
        public C1Matrix Scale(double scaleX, double scaleY, double centerX = 0, double centerY = 0)
        {
            // The offsets keep the center fixed. Example: scaleX 2 and centerX 5 give OffsetX = 5
            // − 10 = −5, so x = 5 maps to 10 − 5 = 5.
            var scaleMatrix = new C1Matrix(scaleX, 0, 0,
                                scaleY, centerX - scaleX * centerX, centerY - scaleY * centerY);

            // The scale is applied before the existing transform. Because this is a struct, the
            // change persists only when called on a variable, and the returned value is a copy.
            this = C1Matrix.AppendMatrix(scaleMatrix, this);

            return this;
        }
        #endregion //Internal Methods


        #region Internal Fields

        /// <summary>
        /// Raw entries; when _type is the identity tag the public getters ignore them.
        /// </summary>
        internal double _m11;
        internal double _m12;
        internal double _m21;
        internal double _m22;
        internal double _offsetX;
        internal double _offsetY;
        /// <summary>
        /// Classification flags consulted by the getters, setters, MultiplyPoint and equality;
        /// setters only widen it, DeriveMatrixType recomputes it.
        /// </summary>
        internal C1MatrixTypes _type;
        private const int c_identityHashCode = 0;
        /// <summary>
        /// Built once through SetMatrix so it carries the identity tag explicitly.
        /// </summary>
        private static C1Matrix s_identity = CreateIdentity();
        #endregion Internal Fields
     }
}
