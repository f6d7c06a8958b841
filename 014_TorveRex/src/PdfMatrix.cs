/*
 * A 2D affine transform in PDF's six-number layout, applied to row vectors: x' = ScaleX·x +
 * SkewX·y + OffsetX and y' = SkewY·x + ScaleY·y + OffsetY. Kind records the shape of the values
 * (identity, translation, scaling, both, or general) so Transform can skip work. The constructor
 * computes Kind from the values, and the property setters keep it current. A Kind whose integer
 * value is 0, as in a default-constructed struct, makes every getter report identity values, and
 * the first setter then rebuilds the matrix from identity. Multiply composes so that its first
 * argument is applied first; PrependScale and TryInvert change the struct in place.
 */
using C1.Win.Interop;
using C1MatrixTypes = C1.TorveRex.Reader.Font.C1MatrixTypes;
using System;


internal struct PdfMatrix
{
    private const int BITMASK_TYPE_UNKNOWN = 0;
    /// <summary>
    /// Built once by the static constructor. IdentityMatrix and FromArray return copies of it, so
    /// the shared value can't be changed through them.
    /// </summary>
    static PdfMatrix identity_;

    /// <summary>
    /// matrix element m00 (element 1,1 in the 3x3 form)
    /// </summary>
    internal double RawScaleX;
    /// <summary>
    /// Matrix element m01: x times this is added to y.
    /// </summary>
    internal double RawSkewY;
    /// <summary>
    /// Matrix element m10: y times this is added to x.
    /// </summary>
    internal double RawSkewX;
    internal double RawScaleY;
    internal double RawOffsetX;
    internal double RawOffsetY;
    /// <summary>
    /// Flag value for the matrix shape. The getters and setters check its integer value against 0
    /// before using the Raw fields.
    /// </summary>
    internal C1MatrixTypes Kind;

    internal static PdfMatrix FromArray(object array)
    {
        if (array != null)
        {
            // The array must be a float[]; any other array type makes the cast throw
            // InvalidCastException. Null or a length other than 6 gives the identity.
            float[] values = (float[])array;
            if (values.Length == 6)
            {
                return new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
            }
        }
        return identity_;
    }

    /// <summary>
    /// The result applies matrix1 and then matrix2. For example, scale (2,2) followed by translate
    /// (10,0) gives (2,0,0,2,10,0), which takes (1,1) to (12,2).
    /// </summary>
    public static PdfMatrix Multiply(PdfMatrix matrix1, PdfMatrix matrix2)
    {
        return new PdfMatrix(
            matrix1.ScaleX * matrix2.ScaleX + matrix1.SkewY * matrix2.SkewX,
            matrix1.ScaleX * matrix2.SkewY + matrix1.SkewY * matrix2.ScaleY,
            matrix1.SkewX * matrix2.ScaleX + matrix1.ScaleY * matrix2.SkewX,
            matrix1.SkewX * matrix2.SkewY + matrix1.ScaleY * matrix2.ScaleY,
            matrix1.OffsetX * matrix2.ScaleX + matrix1.OffsetY * matrix2.SkewX + matrix2.OffsetX,
            matrix1.OffsetX * matrix2.SkewY + matrix1.OffsetY * matrix2.ScaleY + matrix2.OffsetY);
    }

    public PdfMatrix(double scaleX, double skewY, double skewX, double scaleY, double offsetX, double offsetY)
    {
        RawScaleX = scaleX;
        RawSkewY = skewY;
        RawSkewX = skewX;
        RawScaleY = scaleY;
        RawOffsetX = offsetX;
        RawOffsetY = offsetY;
        // A struct constructor must assign every field before calling an instance method, so Kind
        // gets a placeholder here and UpdateMatrixInfo then sets the real value.
        Kind = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
        this.UpdateMatrixInfo();
    }

    #region Properties
    /// <summary>
    /// matrix element m00 (element 1,1 in the 3x3 form)
    /// </summary>
    public double ScaleX
    {
        get { return (int)this.Kind == BITMASK_TYPE_UNKNOWN ? 1 : RawScaleX; }
        set
        {
            // With Kind 0 the Raw fields are zeros rather than identity values, so the whole
            // matrix is reset to identity with just this element changed. Setting ScaleX to 2 on a
            // default struct gives (2,0,0,1,0,0) with Kind SCALING.
            if ((int)this.Kind == BITMASK_TYPE_UNKNOWN)
            {
                this.SetMatrix(value, 0, 0, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_SCALING);
                return;
            }
            RawScaleX = value;
            // The scaling flag is only added, never removed, so setting a scale back to 1 keeps
            // the flag. Transform still gives the right result because it multiplies by 1.
            if (Kind != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
            {
                this.Kind |= C1MatrixTypes.TRANSFORM_IS_SCALING;
            }
        }
    }
    /// <summary>
    /// matrix element m01 (element 1,2 in the 3x3 form)
    /// </summary>
    public double SkewY
    {
        get { return (int)this.Kind == BITMASK_TYPE_UNKNOWN ? 0 : RawSkewY; }
        set
        {
            if ((int)this.Kind == BITMASK_TYPE_UNKNOWN)
            {
                this.SetMatrix(1, value, 0, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_UNKNOWN);
                return;
            }
            RawSkewY = value;
            // Any skew needs the general path in Transform, so Kind becomes TRANSFORM_IS_UNKNOWN.
            this.Kind = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
        }
    }

    public double SkewX
    {
        get { return (int)this.Kind == BITMASK_TYPE_UNKNOWN ? 0 : RawSkewX; }
        set
        {
            if ((int)this.Kind == BITMASK_TYPE_UNKNOWN)
            {
                this.SetMatrix(1, 0, value, 1, 0, 0, C1MatrixTypes.TRANSFORM_IS_UNKNOWN);
                return;
            }
            RawSkewX = value;
            this.Kind = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
        }
    }

    public double ScaleY
    {
        get { return (int)this.Kind == BITMASK_TYPE_UNKNOWN ? 1 : RawScaleY; }
        set
        {
            if ((int)this.Kind == BITMASK_TYPE_UNKNOWN)
            {
                this.SetMatrix(1, 0, 0, value, 0, 0, C1MatrixTypes.TRANSFORM_IS_SCALING);
                return;
            }
            RawScaleY = value;
            if (Kind != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
            {
                this.Kind |= C1MatrixTypes.TRANSFORM_IS_SCALING;
            }
        }
    }

    public double OffsetX
    {
        get { return (int)this.Kind == BITMASK_TYPE_UNKNOWN ? 0 : RawOffsetX; }
        set
        {
            if ((int)this.Kind == BITMASK_TYPE_UNKNOWN)
            {
                this.SetMatrix(1, 0, 0, 1, value, 0, C1MatrixTypes.TRANSFORM_IS_TRANSLATION);
                return;
            }
            RawOffsetX = value;
            if (Kind != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
            {
                this.Kind |= C1MatrixTypes.TRANSFORM_IS_TRANSLATION;
            }
        }
    }

    public double OffsetY
    {
        get { return (int)this.Kind == BITMASK_TYPE_UNKNOWN ? 0 : RawOffsetY; }
        set
        {
            if ((int)this.Kind == BITMASK_TYPE_UNKNOWN)
            {
                this.SetMatrix(1, 0, 0, 1, 0, value, C1MatrixTypes.TRANSFORM_IS_TRANSLATION);
                return;
            }
            RawOffsetY = value;
            if (Kind != C1MatrixTypes.TRANSFORM_IS_UNKNOWN)
            {
                this.Kind |= C1MatrixTypes.TRANSFORM_IS_TRANSLATION;
            }
        }
    }

    public static PdfMatrix IdentityMatrix
    {
        get { return identity_; }
    }
    public bool IsIdentity
    {
        get
        {
            // True for a Kind of 0 or when the Raw fields hold exactly the identity values,
            // whatever Kind says.
            return (int)this.Kind == BITMASK_TYPE_UNKNOWN
                || (RawScaleX == 1 && RawSkewY == 0 && RawSkewX == 0 && RawScaleY == 1 && RawOffsetX == 0 && RawOffsetY == 0);
        }
    }
    #endregion Properties

    public Point TransformPoint(Point point)
    {
        double x = point.X;
        double y = point.Y;
        this.Transform(ref x, ref y);
        return new Point(x, y);
    }

    #region Operators
    /// <summary>
    /// Returns 0 when Is_Unknown is true. A matrix that holds identity values also hashes to 0,
    /// because the two 1.0 hashes cancel under XOR and 0.0 hashes to 0, which keeps this consistent
    /// with Matrix_Equals.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.Is_Unknown)
        {
            return 0;
        }
        return RawScaleX.GetHashCode() ^ RawSkewY.GetHashCode() ^ RawSkewX.GetHashCode() ^ RawScaleY.GetHashCode() ^ RawOffsetX.GetHashCode() ^ RawOffsetY.GetHashCode();
    }

    public override bool Equals(object o)
    {
        if (o == null || !(o is PdfMatrix))
            return false;
        PdfMatrix matrix = (PdfMatrix)o;
        return Matrix_Equals(this, matrix);
    }

    public bool EqualsMatrix(PdfMatrix value)
    {
        return Matrix_Equals(this, value);
    }


    public static bool operator ==(PdfMatrix matrix1, PdfMatrix matrix2)
    {
        // When either side has Is_Unknown set, only their IsIdentity results are compared.
        if (matrix1.Is_Unknown || matrix2.Is_Unknown)
        {
            return matrix1.IsIdentity == matrix2.IsIdentity;
        }
        else
        {
            // Uses == on doubles, so a NaN element makes two matrices unequal here even though
            // Equals, which uses double.Equals, treats them as equal.
            return matrix1.RawScaleX == matrix2.RawScaleX &&
                matrix1.RawSkewY == matrix2.RawSkewY &&
                matrix1.RawSkewX == matrix2.RawSkewX &&
                matrix1.RawScaleY == matrix2.RawScaleY &&
                matrix1.RawOffsetX == matrix2.RawOffsetX &&
                matrix1.RawOffsetY == matrix2.RawOffsetY;
        }
    }

    public static bool operator !=(PdfMatrix matrix1, PdfMatrix matrix2)
    {
        return !(matrix1 == matrix2);
    }
    #endregion
    static PdfMatrix()
    {
        identity_ = XIdentity();
    }
    static PdfMatrix XIdentity()
    {
        PdfMatrix matrix;
        matrix = new PdfMatrix();
        // Named arguments make the m11/m12/m21/m22 order explicit; they map onto ScaleX, SkewY,
        // SkewX and ScaleY.
        matrix.SetMatrix(m11: 1, m12: 0, m21: 0, m22: 1, offsetX: 0, offsetY: 0, type: C1MatrixTypes.TRANSFORM_IS_IDENTITY);
        return matrix;
    }
    void SetMatrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY, C1MatrixTypes type)
    {
        this.RawScaleX = m11;
        this.RawSkewY = m12;
        this.RawSkewX = m21;
        this.RawScaleY = m22;
        this.RawOffsetX = offsetX;
        this.RawOffsetY = offsetY;
        this.Kind = type;
    }

    private bool Is_Unknown { get { return Kind == C1MatrixTypes.TRANSFORM_IS_IDENTITY; } }
    /// <summary>
    /// Calculates the Kind based on the members, sets the Kind member.
    /// </summary>
    private void UpdateMatrixInfo()
    {
        // Any skew forces the general kind. Otherwise the scaling and translation flags are
        // combined: (2,0,0,3,5,0) gets SCALING | TRANSLATION, and (1,0,0,1,0,0) stays IDENTITY.
        this.Kind = C1MatrixTypes.TRANSFORM_IS_IDENTITY;

        if (this.RawSkewX != 0 || this.RawSkewY != 0)
        {
            this.Kind = C1MatrixTypes.TRANSFORM_IS_UNKNOWN;
            return;
        }
        if (RawScaleX != 1 || RawScaleY != 1)
        {
            this.Kind = C1MatrixTypes.TRANSFORM_IS_SCALING;
        }
        if (this.RawOffsetX != 0 || this.RawOffsetY != 0)
        {
            this.Kind |= C1MatrixTypes.TRANSFORM_IS_TRANSLATION;
        }
        if ((this.Kind & (C1MatrixTypes.TRANSFORM_IS_SCALING | C1MatrixTypes.TRANSFORM_IS_TRANSLATION)) == 0)
        {
            this.Kind = C1MatrixTypes.TRANSFORM_IS_IDENTITY;
        }
    }

    #region privates
    void Transform(ref double x, ref double y)
    {
        // Each case matches one exact Kind value. Every other Kind, including
        // TRANSFORM_IS_UNKNOWN, falls through to the full formula below.
        switch (this.Kind)
        {
            case C1MatrixTypes.TRANSFORM_IS_IDENTITY:
                return;
            case C1MatrixTypes.TRANSFORM_IS_TRANSLATION:
                x += RawOffsetX;
                y += RawOffsetY;
                return;
            case C1MatrixTypes.TRANSFORM_IS_SCALING:
                x *= RawScaleX;
                y *= RawScaleY;
                return;
            case C1MatrixTypes.TRANSFORM_IS_SCALING | C1MatrixTypes.TRANSFORM_IS_TRANSLATION:
                x *= RawScaleX;
                x += RawOffsetX;
                y *= RawScaleY;
                y += RawOffsetY;
                return;
        }
        // Both cross terms are computed from the original x and y before x and y change. With
        // (1,0,0.5,1,0,0), the point (2,4) becomes (4,4).
        double zaxis = y * RawSkewX + RawOffsetX;
        double xaxis = x * RawSkewY + RawOffsetY;
        x *= RawScaleX;
        x += zaxis;
        y *= RawScaleY;
        y += xaxis;
    }

    static bool Matrix_Equals(PdfMatrix matrix1, PdfMatrix matrix2)
    {
        if (matrix1.Is_Unknown || matrix2.Is_Unknown)
        {
            return matrix1.IsIdentity == matrix2.IsIdentity;
        }
        else
        {
            return matrix1.RawScaleX.Equals(matrix2.RawScaleX) &&
                matrix1.RawSkewY.Equals(matrix2.RawSkewY) &&
                matrix1.RawSkewX.Equals(matrix2.RawSkewX) &&
                matrix1.RawScaleY.Equals(matrix2.RawScaleY) &&
                matrix1.RawOffsetX.Equals(matrix2.RawOffsetX) &&
                matrix1.RawOffsetY.Equals(matrix2.RawOffsetY);
        }
    }
    #endregion privates

    internal bool TryInvert()
    {
        // Reads through the properties, so a Kind-0 matrix is inverted as the identity. A zero
        // determinant returns false and leaves the matrix unchanged.
        double determinant = ScaleX * ScaleY - SkewY * SkewX;
        if (determinant == 0)
        {
            return false;
        }
        // Each setter below changes fields that later lines still need, so every value is read
        // from this copy. The SkewY and SkewX setters set Kind to TRANSFORM_IS_UNKNOWN, so the
        // inverted matrix always goes through the general path of Transform.
        PdfMatrix copy = this;
        ScaleX = copy.ScaleY / determinant;
        SkewY = -copy.SkewY / determinant;
        SkewX = -copy.SkewX / determinant;
        ScaleY = copy.ScaleX / determinant;
        // For (2,0,0,2,4,0) the determinant is 4, giving ScaleX = ScaleY = 0.5 and OffsetX = (0·0
        // − 4·2)/4 = −2. That maps 2x+4 back to x.
        OffsetX = (copy.OffsetY * copy.SkewX - copy.OffsetX * copy.ScaleY) / determinant;
        OffsetY = (copy.OffsetX * copy.SkewY - copy.OffsetY * copy.ScaleX) / determinant;
        return true;
    }

    public PdfMatrix PrependScale(double scaleX, double scaleY, double offsetX = 0, double offsetY = 0)
    {
        // The scale is applied before the existing transform. The struct is replaced in place and
        // a copy is returned.
        this = PdfMatrix.Multiply(new PdfMatrix(scaleX, 0, 0, scaleY, offsetX, offsetY), this);
        return this;
    }
}
