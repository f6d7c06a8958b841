using GrapeCity.Documents.PostScript;

namespace GrapeCity.Documents.Text
{
  // Written from its callers: the error helper of the PostScript interpreter (the font readers
  // call it too, for their own errors). Each method throws.
  internal static class Err
  {
    /// <summary>
    /// Throws the PostScript error; callers go on only past a throw that was caught.
    /// </summary>
    public static void PostScriptError(PsError error)
    {
      throw new PsException(error);
    }
  }
}
