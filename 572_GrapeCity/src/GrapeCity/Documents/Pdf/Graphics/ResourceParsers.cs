/*
 * Reads a PDF resource dictionary into one typed collection per resource category, and hands out
 * resource names for objects when content is written. ResourceDictionary.Parser creates the
 * dictionary and calls Read. Read resolves every entry of each category subdictionary with a
 * category-specific parser and stores non-null results under their keys. Unrecognised top-level
 * entries are kept in m_UnknownProps. The same file holds the parsers for XObjects, Properties
 * entries and transparency group dictionaries, plus a reduced graphics state that carries only the
 * alpha values and the soft mask. The font queries follow form XObjects into their own resource
 * dictionaries, and a visited set stops repeated or cyclic visits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.Graphics.Patterns;
using GrapeCity.Documents.Pdf.Graphics.Shadings;
using GrapeCity.Documents.Pdf.Layers;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Primitives;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.Text.Truetype;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Graphics
{
  /// <summary>
  /// Graphics state that stores only stroke alpha, non-stroke alpha and soft mask, all in Data;
  /// every other property reads as null and throws NotSupportedException when set.
  /// </summary>
  internal class GraphicsStateParamsLite : GraphicsStateParams
  {
    /// <summary>
    /// A struct field, so assigning Data elsewhere copies the two alpha bytes, while SoftMask stays
    /// a shared reference.
    /// </summary>
    public Values Data;

    public override float? LineWidth 
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override LineCapStyle? LineCapStyle
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override LineJoinStyle? LineJoinStyle
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override float? MiterLimit
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override PdfDashPattern LineDashPattern
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override RenderingIntent? RenderingIntent
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override bool? ApplyOverprint
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override bool? ApplyNonStrokeOverprint
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override int? OverprintMode
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override FontDef Font
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override Function BlackGenerationFunction
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override Function UndercolorRemovalFunction
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override FunctionArray TransferFunction
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override float? FlatnessTolerance
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override float? SmoothnessTolerance
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override bool? AutomaticStrokeAdjustment
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override PdfBlendMode? BlendMode 
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override float? StrokeAlpha
    {
      // Alpha is kept as a byte from 0 to 255, so the getter divides by 255 and the setter
      // multiplies and rounds. For example, setting 0.5 gives Math.Round(127.5) = 128 (round half
      // to even), and reading it back yields 128/255 ≈ 0.502, so values do not round-trip exactly;
      // the setter expects values from 0 to 1.
      get => Data.StrokeAlpha == null ? null : Data.StrokeAlpha.Value / 255f;
      set
      {
        if (value != null)
          Data.StrokeAlpha = (byte)Math.Round(value.Value * 255f);
        else
          Data.StrokeAlpha = null;
      }
    }

    public override float? NonstrokeAlpha
    {
      // Same byte encoding and rounding as StrokeAlpha, applied to the non-stroking alpha.
      get => Data.NonstrokeAlpha == null ? null : Data.NonstrokeAlpha.Value / 255f;
      set
      {
        if (value != null)
          Data.NonstrokeAlpha = (byte)Math.Round(value.Value * 255f);
        else
          Data.NonstrokeAlpha = null;
      }
    }

    public override bool? AlphaIsShape 
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override bool? TextKnockout
    {
      get => null;
      set => throw new NotSupportedException();
    }

    public override SoftMaskBase SoftMask
    {
      get => Data.SoftMask;
      set => Data.SoftMask = value;
    }

    /// <summary>
    /// Equality compares both alpha bytes and the soft mask with ==; the interface is implemented
    /// explicitly, so it is reached only through IEquatable&lt;Values&gt;, for example by
    /// EqualityComparer&lt;Values&gt;.Default.
    /// </summary>
    public struct Values: IEquatable<Values>
    {
      public byte? StrokeAlpha;
      public byte? NonstrokeAlpha;
      public SoftMaskBase SoftMask;

      bool IEquatable<Values>.Equals(Values other)
      {
        return StrokeAlpha == other.StrokeAlpha &&
               NonstrokeAlpha == other.NonstrokeAlpha &&
               SoftMask == other.SoftMask;
      }
    }
  }

  /// <summary>
  /// Group attributes dictionary; every entry whose key is not in GetKnownProps() is copied into
  /// m_UnknownProps so that it is preserved.
  /// </summary>
  internal class GroupAttributesDict: PdfIndirectSerializableObject
  {
    private protected PdfDict m_UnknownProps;

    internal class Parser : PdfObjParser<GroupAttributesDict, IPdfDictHolder>
    {
      public static readonly Parser Instance = new();

      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out GroupAttributesDict obj)
      {
        // A dictionary whose S entry names Transparency becomes a GroupTransparency with typed
        // fields; any other group type keeps all of its entries as unknown properties.
        if (value.GetName(PdfKeys.S) == PdfKeys.Transparency)
          obj = new GroupTransparency();
        else
          obj = new GroupAttributesDict();

        return obj.Read(parser.Doc, value);
      }
    }

    /// <summary>
    /// Virtual, so that base Read excludes the subclass's key set; the subclass hides the static
    /// field with new, and hiding alone would not change what base Read sees.
    /// </summary>
    private protected virtual HashSet<string> GetKnownProps()
    {
      return s_KnownProps;
    }

    private protected virtual bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      pdh.CopyToExcluding(ref m_UnknownProps, GetKnownProps());
      return true;
    }

    /// <summary>
    /// Empty in the base class, so a plain GroupAttributesDict keeps every entry of its dictionary
    /// as unknown.
    /// </summary>
    private protected static readonly HashSet<string> s_KnownProps = new();
  }

  internal class GroupTransparency: GroupAttributesDict
  {
    private protected static new readonly HashSet<string> s_KnownProps;

    static GroupTransparency()
    {
      s_KnownProps = new HashSet<string>(GroupAttributesDict.s_KnownProps);
      s_KnownProps.Add(PdfKeys.Type);
      s_KnownProps.Add("S");
      s_KnownProps.Add(PdfKeys.CS);
      s_KnownProps.Add("I");
      s_KnownProps.Add("K");
    }

    private const bool c_DefIsolated = false;
    private const bool c_DefKnockout = false;

    public ColorSpace ColorSpace;
    public bool Isolated;
    public bool Knockout;

    private protected override HashSet<string> GetKnownProps()
    {
      return s_KnownProps;
    }

    private protected override bool Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      if (!base.Read(doc, pdh))
        return false;
      ColorSpace = pdh.Value.GetObject(doc, PdfKeys.CS, ColorSpace.Parser.Instance);
      Isolated = pdh.GetBool("I", c_DefIsolated);
      Knockout = pdh.GetBool("K", c_DefKnockout);
      return true;
    }
  }

  /// <summary>
  /// Chooses the XObject class from Subtype: Image and Alpha both produce a PdfImage, and Form
  /// produces a FormXObject. A missing or other subtype returns false with a null result.
  /// </summary>
  internal class XObjectParser: PdfObjParser<IXObject, PdfStreamObject>
  {
    public static readonly XObjectParser Instance = new();

    protected override bool TryParse(PdfParser parser, PdfStreamObject value, out IXObject obj)
    {
      obj = null;
      if (!value.Value.TryGetName(PdfKeys.Subtype, out var subtype, true))
        return false;

      if (subtype == PdfKeys.Image || subtype == PdfKeys.Alpha)
      {
        obj = new PdfImage(parser.Doc);
        ((PdfImage)obj).Read(value);
        return true;
      }

      if (subtype == PdfKeys.Form)
      {
        obj = new FormXObject(parser.Doc);
        ((FormXObject)obj).Read(value);
        return true;
      }

      return false;
    }
  }

  internal class ResourcePropertiesParser: PdfObjParser<IResourceProperties, IPdfDictHolder>
  {
    public static readonly ResourcePropertiesParser Instance = new();

    /// <summary>
    /// Type OCG yields an optional content group and OCMD a membership dictionary. Any other or
    /// missing Type is wrapped as CustomResourceProperties, so this parser always succeeds.
    /// </summary>
    protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out IResourceProperties obj)
    {
      string typeKey = value.GetName(PdfKeys.Type);
      switch (typeKey)
      {
        case PdfKeys.OCG:
          obj = new OptionalContentGroup(value);
          return true;
        case PdfKeys.OCMD:
          obj = new OptionalContentMembership(parser.Doc, value);
          return true;
      }

      obj = new CustomResourceProperties(value);
      return true;
    }
  }

  /// <summary>
  /// Keeps a Properties entry of an unrecognised type as its wrapped dictionary, so it is not lost.
  /// </summary>
  internal class CustomResourceProperties: PdfDictWrapperObject, IResourceProperties
  {
    internal class Parser : PdfObjParser<CustomResourceProperties, IPdfDictHolder>
    {
      public static readonly Parser Instance = new();

      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out CustomResourceProperties obj)
      {
        obj = new CustomResourceProperties(value);
        return true;
      }
    }

    internal CustomResourceProperties(IPdfDictHolder dict)
      :base(dict)
    {
    }
  }

  internal class ResourceDictionary : PdfIndirectSerializableObject
  {
    /// <summary>
    /// Two maps kept together: a name maps to one object, but one object may appear under several
    /// names, and m_NameByObject remembers only the first name added for it.
    /// </summary>
    public abstract class ResourceCollectionBase<T>
    {
      public readonly ResourceDictionary Owner;

      protected Dictionary<string, T> m_ObjectByName = new Dictionary<string, T>();
      protected Dictionary<T, string> m_NameByObject = new Dictionary<T, string>();

      public ResourceCollectionBase(ResourceDictionary owner)
      {
        Owner = owner;
      }

      public void Clear()
      {
        m_ObjectByName.Clear();
        m_NameByObject.Clear();
      }

      public bool ContainsObject(T obj)
      {
        return m_NameByObject.ContainsKey(obj);
      }

      public bool ContainsName(string name)
      {
        return m_ObjectByName.ContainsKey(name);
      }

      /// <summary>
      /// Dictionary.Add throws on a duplicate name; a second name for an object already present is
      /// added only to the forward map, so later lookups by object return the first name.
      /// </summary>
      public void Add(T obj, string name)
      {
        m_ObjectByName.Add(name, obj);
        if (!m_NameByObject.ContainsKey(obj))
          m_NameByObject.Add(obj, name);
      }

      /// <summary>
      /// Returns the existing name if the object is known. Otherwise it starts counting at the
      /// number of distinct objects and steps up until prefix+number is unused. Example: with fonts
      /// F0 and F1 loaded from a file that also used F2, a new font with prefix F tries F2, finds
      /// it taken, and gets F3.
      /// </summary>
      public string GetResourceName(T obj, string prefix)
      {
        if (m_NameByObject.TryGetValue(obj, out var name))
          return name;
        var i = m_NameByObject.Count;
        while (true)
        {
          name = $"{prefix}{i}";
          if (!m_ObjectByName.ContainsKey(name))
          {
            m_ObjectByName.Add(name, obj);
            m_NameByObject.Add(obj, name);
            return name;
          }
          i++;
        }
      }

      public bool TryGetResourceByName(string name, out T obj)
      {
        return m_ObjectByName.TryGetValue(name, out obj);
      }

      /// <summary>
      /// Counts names, which can exceed the number of distinct objects when an object has aliases.
      /// </summary>
      public int Count => m_ObjectByName.Count;

      /// <summary>
      /// Enumerates per name, so an object stored under several names is yielded more than once.
      /// </summary>
      public IEnumerable<T> Objects => m_ObjectByName.Values;
    }

    public class ResourceCollection<T>: ResourceCollectionBase<T> where T: IPdfIndirectSerializableObject
    {
      public ResourceCollection(ResourceDictionary owner)
        : base(owner)
      {
      }
    }
    
    /// <summary>
    /// One collection per resource category; each is created in the constructor with this
    /// dictionary as owner.
    /// </summary>
    public readonly ResourceCollection<Text.Font> Fonts;
    public readonly ResourceCollection<GraphicsStateParams> GraphicsStateParams;
    public readonly ResourceCollection<IXObject> XObjects;
    public readonly ResourceCollection<ShadingBase> Shadings;
    public readonly ResourceCollection<PatternBase> Patterns;
    public readonly ResourceCollection<ColorSpace> ColorSpaces;
    public readonly ResourceCollection<IResourceProperties> Properties;

    internal class Parser : PdfObjParser<ResourceDictionary, IPdfDictHolder>
    {
      public static readonly Parser Instance = new();

      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ResourceDictionary obj)
      {
        obj = new ResourceDictionary();
        obj.Read(parser.Doc, value);
        return true;
      }
    }

    /// <summary>
    /// Stays All unless Read finds a ProcSet array, which then replaces it with only the listed
    /// procedure sets.
    /// </summary>
    public ProcSet ProcSet = ProcSet.All;

    /// <summary>
    /// Top-level entries outside s_KnownProps, copied at the end of Read so they can be kept.
    /// </summary>
    protected PdfDict m_UnknownProps;

    private static readonly HashSet<string> s_KnownProps;

    static ResourceDictionary()
    {
      s_KnownProps = new HashSet<string>
      {
        PdfKeys.ExtGState,
        PdfKeys.Pattern,
        PdfKeys.Shading,
        PdfKeys.Font,
        PdfKeys.XObject,
        PdfKeys.ColorSpace,
        PdfKeys.ProcSet,
        PdfKeys.Properties
      };
    }
    
    public ResourceDictionary()
    {
      Fonts = new ResourceCollection<Text.Font>(this);
      GraphicsStateParams = new ResourceCollection<Graphics.GraphicsStateParams>(this);
      XObjects = new ResourceCollection<IXObject>(this);
      Shadings = new ResourceCollection<ShadingBase>(this);
      Patterns = new ResourceCollection<PatternBase>(this);
      ColorSpaces = new ResourceCollection<ColorSpace>(this);
      Properties = new ResourceCollection<IResourceProperties>(this);
    }

    /// <summary>
    /// For each category, each key of its subdictionary is resolved with that category's parser,
    /// and the result is stored under the same key. Entries that parse to null are dropped, and
    /// because the category key is known, they also do not survive in m_UnknownProps.
    /// </summary>
    protected virtual void Read(GcPdfDocument doc, IPdfDictHolder pdh)
    {
      #region ExtGState
      if (pdh.TryGetDict(PdfKeys.ExtGState, out var dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, GraphicsStateParamsDict.Parser.Instance);
          if (obj != null)
            GraphicsStateParams.Add(obj, k);
        }
      }
      #endregion
      #region Pattern
      if (pdh.TryGetDict(PdfKeys.Pattern, out dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, PatternBase.Parser.Instance);
          if (obj != null)
            Patterns.Add(obj, k);
        }
      }
      #endregion
      #region Shading
      if (pdh.TryGetDict(PdfKeys.Shading, out dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, ShadingBase.Parser.Instance);
          if (obj != null)
            Shadings.Add(obj, k);
        }
      }
      #endregion
      #region Font
      if (pdh.TryGetDict(PdfKeys.Font, out dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, Text.Font.Parser.Instance);
          if (obj != null)
            Fonts.Add(obj, k);
        }
      }
      #endregion
      #region XObject
      if (pdh.TryGetDict(PdfKeys.XObject, out dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, XObjectParser.Instance);
          // Если obj == null, то тип объекта не поддерживается
          if (obj != null)
            XObjects.Add(obj, k);
        }
      }
      #endregion
      #region ColorSpace
      if (pdh.TryGetDict(PdfKeys.ColorSpace, out dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, ColorSpace.Parser.Instance);
          if (obj != null)
            ColorSpaces.Add(obj, k);
        }
      }
      #endregion
      #region ProcSet
      // Array names are matched against the enum member names via ToString; names other than PDF,
      // Text, ImageB, ImageC and ImageI are ignored, and an empty array leaves None.
      if (pdh.TryGetNameArray(PdfKeys.ProcSet, out var a, false))
      {
        ProcSet = ProcSet.None;
        if (a.Contains(ProcSet.PDF.ToString()))
          ProcSet |= ProcSet.PDF;
        if (a.Contains(ProcSet.Text.ToString()))
          ProcSet |= ProcSet.Text;
        if (a.Contains(ProcSet.ImageB.ToString()))
          ProcSet |= ProcSet.ImageB;
        if (a.Contains(ProcSet.ImageC.ToString()))
          ProcSet |= ProcSet.ImageC;
        if (a.Contains(ProcSet.ImageI.ToString()))
          ProcSet |= ProcSet.ImageI;
      }
      #endregion
      #region Properties
      if (pdh.TryGetDict(PdfKeys.Properties, out dict))
      {
        foreach (var k in dict.Value.Keys)
        {
          var obj = dict.GetObject(doc, k, 
            ResourcePropertiesParser.Instance);
          if (obj != null)
            Properties.Add(obj, k);
        }
      }
      #endregion

      // Runs after all categories are read; only keys outside the known set are copied.
      pdh.CopyToExcluding(ref m_UnknownProps, s_KnownProps);
    }

    /// <summary>
    /// The result has empty collections and ProcSet set to All.
    /// </summary>
    internal static ResourceDictionary CreateDefault()
    {
      var r = new ResourceDictionary();
      return r;
    }

    /// <summary>
    /// Empties every collection but keeps ProcSet and m_UnknownProps.
    /// </summary>
    public void Clear()
    {
      Fonts.Clear();
      GraphicsStateParams.Clear();
      XObjects.Clear();
      Shadings.Clear();
      Patterns.Clear();
      ColorSpaces.Clear();
      Properties.Clear();
    }

    public void GetFonts(HashSet<Text.Font> fonts)
    {
      GetFonts(fonts, new HashSet<ResourceDictionary>());
    }

    /// <summary>
    /// Adds this dictionary's fonts, then recurses into the resource dictionary of every form
    /// XObject. visited.Add returns false for a dictionary already seen, which stops cycles between
    /// forms that reference each other.
    /// </summary>
    private void GetFonts(HashSet<Text.Font> fonts, HashSet<ResourceDictionary> visited)
    {
      if (!visited.Add(this))
        return;
      foreach (var f in Fonts.Objects)
      {
        if (!fonts.Contains(f))
          fonts.Add(f);
      }
      foreach (var o in XObjects.Objects)
      {
        if (o is FormXObject fo && fo.ResourceDictionary != null)
          fo.ResourceDictionary.GetFonts(fonts, visited);
      }
    }

    public bool IsFontUsed(Text.Font font)
    {
      return IsFontUsed(font, new HashSet<ResourceDictionary>());
    }

    /// <summary>
    /// Checks this dictionary's fonts, then the form XObjects' dictionaries in turn. Returning
    /// false for an already visited dictionary is sound, because had it held the font, the search
    /// would already have returned true.
    /// </summary>
    private bool IsFontUsed(Text.Font font, HashSet<ResourceDictionary> visited)
    {
      if (!visited.Add(this))
        return false;
      if (Fonts.ContainsObject(font))
        return true;
      foreach (var o in XObjects.Objects)
      {
        if (o is FormXObject fo && 
            fo.ResourceDictionary != null && 
            fo.ResourceDictionary.IsFontUsed(font, visited))
          return true;
      }
      return false;
    }

    public string GetFontResourceName(Text.Font font, string prefix = "F") 
      => Fonts.GetResourceName(font, prefix);

    public string GetGraphicsStateParamsResourceName(GraphicsStateParams graphicsStateParams)
      => GraphicsStateParams.GetResourceName(graphicsStateParams, "GS");

    public string GetXObjectResourceName(IXObject xObject)
      => XObjects.GetResourceName(xObject, "I");

    public string GetShadingResourceName(ShadingBase shading)
      => Shadings.GetResourceName(shading, "SH");

    public string GetPatternResourceName(PatternBase pattern)
      => Patterns.GetResourceName(pattern, "P");

    public string GetColorSpaceResourceName(ColorSpace colorSpace)
      => ColorSpaces.GetResourceName(colorSpace, "CS");

    public string GetResourcePropertiesResourceName(IResourceProperties properties)
      => Properties.GetResourceName(properties, "RP");

    /// <summary>
    /// These lookups return null for a name that is not in the collection, rather than throwing.
    /// </summary>
    public ColorSpace GetColorSpace(string name)
    {
      ColorSpaces.TryGetResourceByName(name, out var r);
      return r;
    }

    public GraphicsStateParams GetGraphicsStateParams(string name)
    {
      GraphicsStateParams.TryGetResourceByName(name, out var r);
      return r;
    }

    public Text.Font GetFont(string name)
    {
      Fonts.TryGetResourceByName(name, out var r);
      return r;
    }

    public ShadingBase GetShading(string name)
    {
      Shadings.TryGetResourceByName(name, out var r);
      return r;
    }

    public PatternBase GetPattern(string name)
    {
      Patterns.TryGetResourceByName(name, out var r);
      return r;
    }

    public IXObject GetXObject(string name)
    {
      XObjects.TryGetResourceByName(name, out var r);
      return r;
    }
  }
}
