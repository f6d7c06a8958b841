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
      bool flag = (len - val.Length) % 2 == 0;
      int num1 = 0;
      foreach (Char ch in val)
      {
        num1 += (flag ? 3 : 1) * ((int) ch - 48);
        flag = !flag;
      }
      // The check digit makes the weighted sum a multiple of 10. For example, a sum of 47 gives 3,
      // and a sum of 50 gives 0.
      int num2 = num1 % 10;
      if (num2 != 0)
        num2 = 10 - num2;
      return (Char) (48 + num2);
    }
  }
}
