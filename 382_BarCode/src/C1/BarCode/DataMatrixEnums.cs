// Written for 382_BarCode from DataMatrixEncoder and DataMatrixEncoderBase, with the values they
// index by: the encodation modes are indexes 0 to 5 of its cost tables, and a negative symbol size
// means automatic (-2 square, -1 rectangular), a size from 0 an index of its size table. 044_C1's
// DataMatrixOptions.cs declares enums of the same names with other members and values (Auto = 0,
// Ascii = 1, ...), made for its own engine.
namespace C1.BarCode
{
    public enum DataMatrixEcc200EncodingMode
    {
        Auto = -1,
        ASCII = 0,
        C40 = 1,
        Text = 2,
        X12 = 3,
        EDIFACT = 4,
        Base256 = 5,
    }

    public enum DataMatrixEcc200SymbolSize
    {
        SquareAuto = -2,
        RectangularAuto = -1,
    }

    public enum DataMatrixEcc000_140SymbolSize
    {
        Auto,
    }

    public enum DataMatrixEccMode
    {
        ECC200,
    }
}
