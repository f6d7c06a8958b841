using System;

internal struct CheckDigitCalculator
{
    public const char EnQuad = '\u2000';
    public const char EmQuad = '\u2001';
    public const char ThreePerEmSpace = '\u2004';
    public const char FourPerEmSpace = '\u2005';

    // this version assumes you fixed the length
    public static char ComputeCheckDigit(string buffer)
    {
        // Leading zeros are removed first, but weighting still follows each digit's position,
        // counted from the right as GS1 does: the last digit gets weight 3, the one before it 1,
        // and so on. For "036" the sum is 3*1 + 6*3 = 21 and the result is '9'.
        buffer = buffer.TrimStart(new char[] { '0' });
        // digits are either added,or addBy3 depending on its position
        bool add = buffer.Length % 2 == 1; // instead of checking odd or even, this is better
        int total = 0;
        foreach (char ch in buffer)
        {
            total += ((add ? 3 : 1) * (ch - '0'));
            add = !add;
        }
        // A sum that is a multiple of 10 gives '0', not 10.
        int checkDigit = total % 10;

        // subtract the check digit from 10 to get
        // the final check digit
        if (checkDigit != 0)
            checkDigit = 10 - checkDigit;

        return (char)('0' + checkDigit);
    }
}
