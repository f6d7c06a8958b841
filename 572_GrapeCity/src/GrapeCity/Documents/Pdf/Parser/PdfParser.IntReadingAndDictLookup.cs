/*
 * Parser helpers that read a decimal integer which must end in a space (the deep scan uses this
 * for object headers) and turn a dictionary holder, or a reference to one, into an IPdfDictHolder.
 */
using System.IO;
using System.Linq;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Parser
{
  partial class PdfParser
  {
    private bool TryReadIntBeforeSpace(out int value)
    {
      value = 0;
      // On a non-digit, one byte is consumed before returning false, so a caller that loops on
      // failure always moves forward.
      if (m_LastChar < '0' || m_LastChar > '9')
      {
        m_LastChar = Stream.ReadByte();
        return false;
      }
  
      m_Cache.Clear();
  
      while (m_LastChar >= '0' && m_LastChar <= '9')
      {
        m_Cache.Append((char)m_LastChar);
        m_LastChar = Stream.ReadByte();
      }
  
      if (m_LastChar != ' ')
      {
        return false;
      }

      value = ParseInt(m_Cache.ToString());
      return true;
    }

    internal static IPdfDictHolder GetDict(object obj)
    {
      var dict = obj as IPdfDictHolder;
      if (dict == null)
      {
        if (obj is PdfRef docInfoRef)
        {
          dict = docInfoRef.GetValue() as IPdfDictHolder;
        }
      }
      return dict;
    }
  }
}
