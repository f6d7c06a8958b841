using System;

namespace GrapeCity.Documents.PostScript
{
  // Written from their callers (PsUtil.BytesToStr, PsContext.GetName, the search operators): the
  // overloads of PsUtil that work on unmanaged bytes and on windows of two buffers.
  unsafe static partial class PsUtil
  {
    // Creates a string from one-byte character codes in unmanaged memory
    static internal string BytesToStr(byte* p, int length)
    {
      var chars = new char[length];
      for (int i = 0; i < length; i++)
        chars[i] = (char)p[i];
      return new string(chars);
    }

    // Compares the first length bytes of an array with unmanaged bytes
    static internal bool EqualBytes(byte[] b1, byte* p2, int length)
    {
      for (int i = 0; i < length; i++)
      {
        if (b1[i] != p2[i])
          return false;
      }
      return true;
    }

    // Compares length bytes of b1 from index1 with those of b2 from index2
    static internal bool EqualBytes(byte[] b1, int index1, byte[] b2, int index2, int length)
    {
      return new ReadOnlySpan<byte>(b1, index1, length).SequenceEqual(new ReadOnlySpan<byte>(b2, index2, length));
    }
  }
}
