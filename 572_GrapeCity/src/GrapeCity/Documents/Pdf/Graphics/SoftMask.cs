/*
 * Soft-mask values of a graphics state: either a name or a dictionary with a mask group. The
 * Parser maps the string None to one shared instance, any other string to SoftMaskNamed, and a
 * dictionary to a SoftMask filled by Read. Other values fail. The indirect-serialization interface
 * routes its object id and load hook to virtual members, and only SoftMask stores an id.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Graphics.Shadings;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Graphics
{
  internal abstract class SoftMaskBase : IPdfIndirectSerializableObject
  {
    protected SoftMaskBase()
    {
    }

    /// <summary>
    /// The parser returns this same instance whenever it reads the name None.
    /// </summary>
    public static readonly SoftMaskBase None = new SoftMaskNamed("None");

    /// <summary>
    /// The base reports an empty id and ignores writes; SoftMask overrides it to keep one.
    /// </summary>
    internal virtual PdfObjID OldObjID { get => PdfObjID.Empty; set { } }

    #region Parser
    internal class Parser : PdfObjParser<SoftMaskBase, object>
    {
      protected override bool TryParse(PdfParser parser, object value, out SoftMaskBase obj)
      {
        obj = null;
        if (value is string s)
        {
          if (s == "None")
            obj = SoftMaskBase.None;

          else
            obj = new SoftMaskNamed(s);
          return true;
        }

        if (value is IPdfDictHolder pdh)
        {
          obj = new SoftMask();
          // Parsing succeeds only when Read finds both the S and G entries.
          return  ((SoftMask)obj).Read(parser.Doc, pdh);
        }

        obj = null;
        return false;
      }

      public static readonly Parser Instance = new Parser();
    }

    internal virtual void Loaded(GcPdfDocument doc)
    {
    }

    #endregion

    #region IPdfIndirectSerializableObject
    /// <summary>
    /// Explicit interface members forward to the virtual OldObjID and Loaded, so subclasses
    /// customize them by overriding.
    /// </summary>
    PdfObjID IPdfIndirectSerializableObject.OldObjID { get => OldObjID; set => OldObjID = value; }
    void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
    {
      Loaded(doc);
    }
    #endregion
  }

  internal class SoftMaskNamed:SoftMaskBase
  {
    private string _name;
    internal SoftMaskNamed(string name)
    {
      _name = name;
    }

    public string Name => _name;
  }

  [SuppressMessage("ReSharper", "InconsistentNaming")]
  internal class SoftMask : SoftMaskBase
  {
    #region fields
    /// <summary>
    /// Backing store for the overridden OldObjID.
    /// </summary>
    private PdfObjID _oldObjID;
    internal PdfEnum<SoftMaskType> Subtype;
    internal FormXObject m_FormXObject;
    internal float[] BC;
    internal Functions.Function TR;
    #endregion

    internal SoftMask()
    {
    }

    internal override PdfObjID OldObjID { get => _oldObjID; set =>_oldObjID = value; }

    internal bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      //必須項目、見つからなければエラー
      if (!pdh.TryGetPdfEnum<SoftMaskType>("S", out Subtype))
        return false;

      //これも必須
      m_FormXObject = pdh.GetObject<FormXObject, FormXObject, PdfStreamObject>(doc, "G", FormXObject.Parser.Instance);
      if (m_FormXObject == null)
        return false;

      // BC and TR are optional, and their results are not checked, so their absence does not fail
      // the read.
      pdh.TryGetFloatArray("BC", out BC,true);
      this.TR = pdh.GetObject<Functions.Function, Functions.Function, IPdfDictHolder>(doc, "TR", Functions.Function.Parser.Instance);
      return true;
    }

    public FormXObject FormXObject => m_FormXObject;

  }
}
