/*
 * Variant of PostnetBarcode that replaces only the per-digit pattern. Each digit maps to five
 * letters, three N and two n, and any non-digit throws ArgumentException.
 */
using System;

internal class PlanetBarcode : PostnetBarcode
{
    public PlanetBarcode(BarcodeRenderer renderer)
        : base(renderer)
    {
    }

    protected override string GetDigitPattern(char digit)
    {
        switch (digit)
        {
            case '0':
                return "nnNNN";

            case '1':
                return "NNNnn";

            case '2':
                return "NNnNn";

            case '3':
                return "NNnnN";

            case '4':
                return "NnNNn";

            case '5':
                return "NnNnN";

            case '6':
                return "NnnNN";

            case '7':
                return "nNNNn";

            case '8':
                return "nNNnN";

            case '9':
                return "nNnNN";

            default:
                throw new ArgumentException();
        }
    }
}
