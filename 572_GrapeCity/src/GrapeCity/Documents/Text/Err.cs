using System.IO;
using GrapeCity.Documents.PostScript;
using Strings = GrapeCity.Documents.Common.Localization.Strings;

namespace GrapeCity.Documents.Text
{
  // Written from its callers: the error helper of the PostScript interpreter and the font readers.
  // Each method throws: a PostScript error as PsException, a damaged font program as InvalidDataException
  // with the message the library's strings give.
  internal static class Err
  {
    /// <summary>
    /// Throws the PostScript error; callers go on only past a throw that was caught.
    /// </summary>
    public static void PostScriptError(PsError error)
    {
      throw new PsException(error);
    }

    public static void IncorrectType1FontProgram() => throw new InvalidDataException(Strings.IncorrectType1FontProgram);

    public static void CffSubrNestingOverflow(int maxNesting) => throw new InvalidDataException(Strings.CffSubrNestingOverflow);

    public static void NotEnoughCSOperands(object op, int minArgs, int count) =>
      throw new InvalidDataException($"{Strings.NotEnoughCSOperands} ({op}: {minArgs}, {count})");

    public static void CallToMissingSubr() => throw new InvalidDataException(Strings.CallToMissingSubr);

    public static void OutOfBoundsSubr() => throw new InvalidDataException(Strings.OutOfBoundsSubr);

    public static void CffStackOverflow() => throw new InvalidDataException(Strings.CffStackOverflow);

    public static void NoCffTableInFont() => throw new InvalidDataException(Strings.NoCffTableInFont);

    public static void IncorrectLCIndexFormat(int format) => throw new InvalidDataException($"{Strings.IncorrectLCIndexFormat} ({format})");

    public static void IncorrectDTImageDataFormat(int format) => throw new InvalidDataException($"{Strings.IncorrectDTImageDataFormat.TrimEnd()} a known image format ({format}).");

    public static void CffStackIsEmpty() => throw new InvalidDataException(Strings.CffStackIsEmpty);
  }
}
