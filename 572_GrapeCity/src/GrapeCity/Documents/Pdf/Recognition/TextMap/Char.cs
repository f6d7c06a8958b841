/*
 * Marks a character's position and length in text; NextIndex is Index plus Length, so 5 and 2 give
 * 7.
 */
using GrapeCity.Documents.Pdf.TextMap;
using System;

namespace GrapeCity.Documents.Pdf.Recognition.TextMap
{
  internal class Char : ITextChar
  {
    public int NextIndex => Index + Length;

    public float WidthR;

    public int Index;
    public int Length;

    int ITextChar.Index => Index;

    int ITextChar.Length => Length;
  }
}
