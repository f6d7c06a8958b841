using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Xaml.Pdf.Reader.Font
{
  /// <summary>
  /// Defines composite font that uses two-byte source encoding.
  /// </summary>
  internal class Type0Font : FontBase
  {
    public CIDFontBase    DescendantFont;         //The CIDFont dictionary that is the descendant of this Type 0 font.
    public AdobeCMap      Encoding;   //Name of a predefined CMap, or stream that defines a custom CMap.
    public AdobeCMap      ToUnicode; //It maps character codes to Unicode values. 

    /// <summary>
    /// Throws PdfParserException when the descendant font or the encoding cannot be read. Only the
    /// first descendant is used.
    /// </summary>
    public Type0Font(PdfObject pdfObject) : base(pdfObject)
    {
      List<object> arr = pdfObject.GetList("/DescendantFonts");
      if (arr != null)
      {
        PdfObject descendantFont = arr[0] as PdfObject;
        if (descendantFont == null)
        {
          // An inline descendant dictionary is wrapped in a PdfObject so CreateFont can handle it
          // like an indirect one.
          var dict = arr[0] as Dictionary<string, object>;
          if (dict != null)
          {
            descendantFont = new PdfObject(PdfObject.Parser, -1, -1);
            descendantFont.Content = dict;
          }
        }

        if (descendantFont != null)
          DescendantFont = (CIDFontBase)CreateFont(descendantFont);
      }

      if (DescendantFont == null)
        throw new PdfParserException(string.Format("Can not get descendant CID font for Type0 font [{0}].", BaseFont));

      //Encoding is CMap, that maps character codes (whose length is determined by CMap itself) to CID, which defines character selector for the descendant CID font.
      object encobj = pdfObject.GetValue("/Encoding");
      if (encobj != null)
      {
        string encStr = encobj as string; //predefined encoding name
        // An empty name falls through to the dictionary check, which fails, so the constructor
        // then throws.
        if (!string.IsNullOrEmpty(encStr))
        {
          Encoding = AdobeCMap.GetStandardCMap(encStr);
        }
        else
        {
          PdfObject encDict = encobj as PdfObject; //dictionary
          if (encDict != null)
          {
            Encoding = AdobeCMap.Create(encDict);
          }
        }
      }

      if (Encoding == null)
        throw new PdfParserException(string.Format("Can not get /Encoding for Type0 font [{0}].", BaseFont));

      //Get ToUnicode CMap
      PdfObject toUnicodeCMap = pdfObject.GetValue("/ToUnicode") as PdfObject;
      if (toUnicodeCMap != null)
      {
        ToUnicode = AdobeCMap.Create(toUnicodeCMap);
      }
    }

    public override FontAttributes GetAttributes()
    {
      return DescendantFont.GetAttributes();
    }

    public override string GetString(byte[] str)
    {
      var sb = new StringBuilder();
      int startindex = 0;
      // ReadPdfCode advances startindex by the code length that the CMap defines, so codes of one
      // to four bytes can be mixed.
      while (Encoding.ReadPdfCode(str, ref startindex, out uint pdfCode))
      {
        Encoding.TryGetCID(pdfCode, out uint cid);
        // GetUnicode may give null, and appending a null string adds nothing, so unmapped codes
        // drop out of the text.
        sb.Append(GetUnicode(pdfCode, cid));
      }
      return sb.ToString();
    }

    public string GetUnicode(uint pdfCode, uint cid)
    {
      string unicode;

      //First, if CMap information for mapping to unicode is presented, use that
      if (ToUnicode != null && ToUnicode.TryGetUnicode(pdfCode, out unicode))
        return unicode;

      string predefinedToUnicodedCMapFile;
      // For a named non-identity CMap, the UCS2 table comes from the encoding's system info, e.g.
      // Registry "Adobe" and Ordering "Japan1" give "/Adobe-Japan1-UCS2".
      if (Encoding != null && Encoding.Standard && Encoding.CMapName != "/Identity-H" && Encoding.CMapName != "/Identity-V")
      {
        if (Encoding.CIDSystemInfo == null || string.IsNullOrEmpty(Encoding.CIDSystemInfo.Registry) || string.IsNullOrEmpty(Encoding.CIDSystemInfo.Ordering))
          return null;
        predefinedToUnicodedCMapFile = string.Format("/{0}-{1}-UCS2", Encoding.CIDSystemInfo.Registry, Encoding.CIDSystemInfo.Ordering);
      }
      else
      {
        //custom CMap, or Identity-H or Identity-V
        //(Identity-H and Identity-V means Identity mapping [uppest - user space unit == glyph space unit], <lowest byte of pdfcode> = uint16 = CID)

        //Use predefined UCS2 CMap, if CIDSystemInfo is specified and one of the following:
        //- Adobe-GB1
        //- Adobe-CNS1
        //- Adobe-Japan1
        //- Adobe-Korea1
        var system = string.Concat(DescendantFont.CIDSystemInfo.Registry, "-", DescendantFont.CIDSystemInfo.Ordering);
        // DescendantFont.CIDSystemInfo must not be null here. Other collections, such as
        // Adobe-Identity, yield no text.
        if (system != "Adobe-GB1" && system != "Adobe-CNS1" && system != "Adobe-Japan1" && system != "Adobe-Korea1")
          return null;
        predefinedToUnicodedCMapFile = "/" + system + "-UCS2";
      }

      //UCS-2 CMap (/Adobe-Japan1-UCS2  or /Identity-H)
      //Maps from two-byte CID or <lowest byte of pdfcode> = uint16 = CID directly to Unicode.
      AdobeCMap cmap = AdobeCMap.GetStandardCMap(predefinedToUnicodedCMapFile);
      // The UCS2 table is looked up by CID, not by the source code.
      if (cmap == null || !cmap.TryGetUnicode(cid, out unicode))
        return null;

      return unicode;
    }

    /// <summary>
    /// Gets CID glyph description on the base of source character code. Can also return the GlyphId direct from CMap.
    /// </summary>
    /// <param name="pdfCode">Source character code.</param>
    /// <param name="cid">The CID for glyph selection.</param>
    /// <param name="cidWidth">Unscaled CID width.</param>
    /// <param name="cidVerticalMetrics">If the font is vertical the CIDVerticalMetrics object is returned.</param>
    /// <param name="glyphId">CID to GID map. Returns the GID (GlyphId) from CID.</param>
    public void GetPdfCodeInfo(uint pdfCode, out uint cid, out double cidWidth, out CIDVerticalMetrics cidVerticalMetrics, out ushort glyphId)
    {
      // An unmapped code falls back to CID 0. Width and vertical metrics fall back to the notdef
      // CID for the code's range, but the glyph still comes from the original CID.
      uint notdefCID;
      if (!Encoding.TryGetCID(pdfCode, out cid))
        cid = 0;

      if (!DescendantFont.TryGetCIDWidth(cid, out cidWidth))
      {
        if (Encoding.TryGetNotDefCID(pdfCode, out notdefCID))
          DescendantFont.TryGetCIDWidth(notdefCID, out cidWidth);
      }

      if (!DescendantFont.TryGetCIDVerticalMetrics(cid, out cidVerticalMetrics))
      {
        if (Encoding.TryGetNotDefCID(pdfCode, out notdefCID))
          DescendantFont.TryGetCIDVerticalMetrics(notdefCID, out cidVerticalMetrics);
      }

      DescendantFont.TryCIDToGID(cid, out glyphId);
    }

    /// <summary>
    /// Measures the length of string in unscaled text units.
    /// </summary>
    public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount)
    {
      // prevIndex lets index - prevIndex give the byte length of each code, so only a one-byte
      // code 32 counts as a space; a two-byte <0020> does not.
      int index = 0, prevIndex = 0;
      charCount = 0;
      spaceCount = 0;
      width = 0;

      while (Encoding.ReadPdfCode(str, ref index, out uint pdfCode))
      {
        GetPdfCodeInfo(pdfCode, out uint cid, out double cidWidth, out CIDVerticalMetrics cidVertMetrics, out ushort glyphId);
        if ((index - prevIndex) == 1 && pdfCode == 32)
          spaceCount++;
        width += cidWidth;
        charCount++;
        prevIndex = index;
      }
    }

    /// <summary>
    /// A null encoding gives false, so the font counts as horizontal.
    /// </summary>
    public override bool Vertical =>
      Encoding?.WMode == 1;        
  }
}
