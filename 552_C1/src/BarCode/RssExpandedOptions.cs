using System;

namespace C1.BarCode
{
  internal struct RssExpandedOptions
  {
    public const Char FUNC1 = (Char)(8192/*0x2000*/);
    public const Char CDC = (Char)(8193/*0x2001*/);
    public const Char LINKAGE = (Char)(8196/*0x2004*/);
    public const Char PLANE = (Char)(8197/*0x2005*/);

    public static char GetCheckDigit(string val)
    {
      // Leading '0' characters are removed first. The starting weight accounts for the removed
      // characters, so each digit keeps the weight of its original position from the left.
      int len = val.Length;
      val = val.TrimStart(new char[1]{ '0' });
      bool weightThree = (len - val.Length) % 2 == 0;
      int sum = 0;
      foreach (Char ch in val)
      {
        sum += (weightThree ? 3 : 1) * ((int) ch - 48);
        weightThree = !weightThree;
      }
      // The check digit makes the weighted sum a multiple of 10. For example, a sum of 47 gives 3,
      // and a sum of 50 gives 0.
      int checkDigit = sum % 10;
      if (checkDigit != 0)
        checkDigit = 10 - checkDigit;
      return (Char) (48 + checkDigit);
    }
  }
}
