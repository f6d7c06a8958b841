using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Lowest level Style
	/// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class Style : OwnedObject, IDictionaryItemLinkOwner, C1.Xaml.Document.Util.IC1TextFormat, C1.Xaml.Document.Util.IC1Background
  {
    internal const string c_DefFontName = "Arial";
    internal const float c_DefFontSize = 10;
    internal const C1FontStyle c_DefFontStyle = C1FontStyle.Normal;
    internal const C1FontWeight c_DefFontWeight = C1FontWeight.Normal;
    internal const C1TextDecoration c_DefTextDecoration = C1TextDecoration.None;
    internal const TextPositionEnum c_DefTextPosition = TextPositionEnum.Normal;

    internal const int c_propSpacing = 0;
    internal const int c_propBorder = 1;
    internal const int c_propPadding = 2;
    internal const int c_propImageAlign = 3;
    internal const int c_propBackgroundImageAlign = 4;
    internal const int c_propBackgroundImage = 5;
    internal const int c_propBackColor = 6;
    internal const int c_propBrush = 7;
    internal const int c_propForeColor = 8;
    internal const int c_propFontName = 9;
    internal const int c_propFontSize = 10;
    internal const int c_propFontStyle = 11;
    internal const int c_propFontWeight = 12;
    internal const int c_propTextDecoration = 13;
    internal const int c_propTextPosition = 14;
    internal const int c_propTextAlignHorz = 15;
    internal const int c_propTextAlignVert = 16;
    internal const int c_propWordWrap = 17;
    internal const int c_propWordWrapMode = 18;
    internal const int c_propLineSpacing = 19;
    internal const int c_propTreatLastLineNotEndOfParagraph = 20;
    internal const int c_propEolIsEndOfParagraph = 21;
    internal const int c_propMeasureTrailingSpaces = 22;
    internal const int c_propMinOrphanLines = 23;
    internal const int c_propTextIndent = 24;
    internal const int c_propCharSpacing = 25;
    internal const int c_propCharWidth = 26;
    internal const int c_propHyperlinkAttrs = 27;
    internal const int c_propActiveHyperlinkAttrs = 28;
    internal const int c_propVisitedHyperlinkAttrs = 29;
    internal const int c_propHoverHyperlinkAttrs = 30;
    internal const int c_propRotation = 31;
    internal const int c_propShapeLine = 32;
    internal const int c_propShapeFillBrush = 33;
    internal const int c_propShapeFillColor = 34;
    internal const int c_propShadow = 35;
    internal const int c_propClientAreaOnly = 36;
    internal const int c_propCulture = 37;
    internal const int c_propRightToLeft = 38;
    internal const int c_propWritingMode = 39;
    /// <summary>
    /// c_propMaxAttrIndex must track the last property constant; adding a property means bumping
    /// both it and c_propMax.
    /// </summary>
    internal const int c_propMaxAttrIndex = c_propWritingMode;

    internal const int c_propMax = 40;

    /// <summary>
    /// Entries must stay in the same order as the c_prop constants above, because the constants are
    /// used directly as indexes into this array; the array length must equal c_propMax.
    /// </summary>
    static readonly PropDesc[] s_PropDescs = new PropDesc[c_propMax] {
      new PropDesc("Spacing", /*ambient*/false, new Thickness(), typeof(Thickness), null),
      new PropDesc("Border", /*ambient*/false, new Border(), typeof(Border), null),
      new PropDesc("Padding", /*ambient*/false, new Thickness(), typeof(Thickness), null),
      new PropDesc("ImageAlign", /*ambient*/true, Document.ImageAlign.Default, typeof(ImageAlign), null),
      new PropDesc("BackgroundImageAlign", /*ambient*/false, Document.ImageAlign.Default, typeof(ImageAlign), null),
      
      new PropDesc("BackgroundImage", /*ambient*/false, null, typeof(DictionaryImageLink), null),
      new PropDesc("BackColor", /*ambient*/false, C1Colors.Transparent, typeof(Color), null),
      new PropDesc("Brush", /*ambient*/false, null, typeof(C1Brush), null),
      new PropDesc("ForeColor", /*ambient*/true, C1Colors.Black, typeof(Color), null),
      new PropDesc("FontName", /*ambient*/true, c_DefFontName, typeof(string), null),
      
      new PropDesc("FontSize", /*ambient*/true, c_DefFontSize, typeof(float), null),
      new PropDesc("FontStyle", /*ambient*/true, C1FontStyle.Normal, typeof(C1FontStyle), null),
      new PropDesc("FontWeight", /*ambient*/true, C1FontWeight.Normal, typeof(C1FontWeight), null),
      new PropDesc("TextDecoration", /*ambient*/true, C1TextDecoration.None, typeof(C1TextDecoration), null),
      new PropDesc("TextPosition", /*ambient*/true, TextPositionEnum.Normal, typeof(TextPositionEnum), null),
      
      new PropDesc("TextAlignHorz", /*ambient*/true, AlignHorzEnum.Near, typeof(AlignHorzEnum), null),
      new PropDesc("TextAlignVert", /*ambient*/true, AlignVertEnum.Top, typeof(AlignVertEnum), null),
      new PropDesc("WordWrap", /*ambient*/true, true, typeof(bool), null),
      new PropDesc("WordWrapMode", /*ambient*/true, Document.WordWrapMode.Normal, typeof(WordWrapMode), null),
      new PropDesc("LineSpacing", /*ambient*/true, 100f, typeof(float), null),
      
      new PropDesc("TreatLastLineNotEndOfParagraph", /*ambient*/true, false, typeof(bool), null),
      new PropDesc("EolIsEndOfParagraph", /*ambient*/true, true, typeof(bool), null),
      new PropDesc("MeasureTrailingSpaces", /*ambient*/true, false, typeof(bool), null),
      new PropDesc("MinOrphanLines", /*ambient*/false, 0, typeof(int), null),
      new PropDesc("TextIndent", /*ambient*/true, 0d, typeof(double), null),
      
      new PropDesc("CharSpacing", /*ambient*/true, 0d, typeof(double), null),
      new PropDesc("CharWidth", /*ambient*/true, 100f, typeof(float), null),
      new PropDesc("HyperlinkAttrs", /*ambient*/true, C1HyperlinkAttrs.HoverDefault, typeof(C1HyperlinkAttrs), null),
      new PropDesc("ActiveHyperlinkAttrs", /*ambient*/true, null, typeof(C1HyperlinkAttrs), null),
      new PropDesc("VisitedHyperlinkAttrs",/*ambient*/true, C1HyperlinkAttrs.VisitedDefault, typeof(C1HyperlinkAttrs), null),
      
      new PropDesc("HoverHyperlinkAttrs", /*ambient*/true, C1HyperlinkAttrs.HoverDefault, typeof(C1HyperlinkAttrs), null),
      new PropDesc("Rotation", /*ambient*/false, 0f, typeof(float), null),
      new PropDesc("ShapeLine", /*ambient*/false, new Line(), typeof(Line), null),
      new PropDesc("ShapeFillBrush", /*ambient*/ false, null, null, null),
      new PropDesc("ShapeFillColor", /*ambient*/false, C1Colors.Transparent, typeof(Color), null),
       
      new PropDesc("Shadow", /*ambient*/true, null, typeof(Shadow), null),
      new PropDesc("ClientAreaOnly", /*ambient*/false, false, typeof(bool), null),
      new PropDesc("Culture", /*ambient*/true, null, typeof(CultureInfo), null),
      new PropDesc("RightToLeft", /*ambient*/true, false, typeof(bool), null),
      new PropDesc("WritingMode", /*ambient*/true, Document.WritingMode.Horizontal, typeof(WritingMode), null),
    };

    // ********************** Value Table Implementation ***********************
    private class ValuesTable : PropsHashTable<object>
    { }

    private struct PropDesc
    {
      public string Name;

      // this flag means that style property could be ambient-inherited
      public bool Ambient;
      public object DefaultValue;

      public System.Type Type;
      public System.Type SerializerType;

      public PropDesc(string name, bool ambient, object defaultValue, System.Type type, System.Type serializerType)
      {
        Name = name;
        Ambient = ambient;
        DefaultValue = defaultValue;
        Type = type;
        SerializerType = serializerType;
      }
    }

    ValuesTable _values;

    // Set value
    void SetProp(int propKey, object value)
    {
      // The values table is created lazily, so styles that never set a property store nothing.
      if (_values == null)
        _values = new ValuesTable();
      _values.SetPropValue(propKey, value);
    }

    internal int GetPropIndex(int propKey)
    {
      // -1 means this style itself has no value for the key; inherited values are not considered.
      if (_values == null)
        return -1;
      return _values.GetPropIndex(propKey);
    }

    internal void SetPropValue(int propKey, object value)
    {
      // Null means "unset": the entry is removed so the value falls back to the parent chain or
      // default, and no link or table is allocated for it.
      if (value == null)
      {
        if (_values != null)
          _values.DeletePropValue(propKey);
        return;
      }

      if (_values == null)
        _values = new ValuesTable();

      if (propKey == c_propBackgroundImage)
      {
        // The background image is kept as a single DictionaryImageLink per style; a string sets
        // its item name and any other value is cast to C1Image and sets its data, so both setters
        // update the same link.
        int valueIndex = GetPropIndex(c_propBackgroundImage);
        DictionaryImageLink link;
        if (valueIndex != -1)
          link = (DictionaryImageLink)_values.Values[valueIndex];
        else
        {
          link = new DictionaryImageLink(this);
          _values.SetPropValue(propKey, link);
        }

        if (value is string)
          link.ItemName = (string)value;
        else
          link.Data = ((C1Image)value);
      }
      else
      {
        _values.SetPropValue(propKey, value);
      }
    }

    internal object GetDefaultPropValue(int propKey)
    {
      return s_PropDescs[propKey].DefaultValue;
    }

    internal object GetPropValue(int propKey)
    {
      object result;
      if (GetPropValueNoDef(propKey, out result))
        return result;
      return s_PropDescs[propKey].DefaultValue;
    }

    /// <summary>
    /// Returns true with the first value found on this style or up the relevant chain, and false
    /// with null when no style in the chain sets it, so callers can tell "unset" apart from a
    /// stored default.
    /// </summary>
    internal bool GetPropValueNoDef(int propKey, out object value)
    {
      int valueIndex = GetPropIndex(propKey);
      if (valueIndex != -1)
      {
        value = _values.Values[valueIndex];
        return true;
      }

      Style parentStyle;
      // Ambient properties look only at the ambient parent and then at the owner's ambient parent
      // style, never at Parent; non-ambient properties look only at Parent. A property therefore
      // never mixes the two chains.
      if (s_PropDescs[propKey].Ambient)
      {
        parentStyle = AmbientParent;
        if (parentStyle != null && parentStyle.GetPropValueNoDef(propKey, out value))
          return true;

        if (Owner != null)
        {
          parentStyle = Owner.GetAmbientParentStyle();
          if (parentStyle != null && parentStyle.GetPropValueNoDef(propKey, out value))
            return true;
        }
      }
      else
      {
        parentStyle = Parent;
        if (parentStyle != null && parentStyle.GetPropValueNoDef(propKey, out value))
          return true;
      }

      value = null;
      return false;
    }

    internal void DeletePropValue(int propKey)
    {
      if (_values != null)
        _values.DeletePropValue(propKey);
    }

    // No implicit inheritance supported for styles (we have to use explicit Parent
    // property to trigger inheritance)
    StyleCollection _children;
    Style _ambientParent;
    Style _parent;
    int _childCount;

    /// <summary>
    /// Create new style instance. Should be used for style duplication through CreateSame
    /// mechanism.
    /// </summary>
    public Style()
    {
    }

    internal bool IsEmpty()
    {
      // A style counts as empty only with no stored values and no parent on either chain, because
      // any parent can still supply values.
      return (_values == null || _values.IsEmpty()) && _parent == null && _ambientParent == null;
    }

    internal C1Image GetBackgroundImage()
    {
      DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
      if (link == null)
        return null;
      return link.Data;
    }

    internal bool HasBackgroundImage()
    {
      DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
      return link != null && link.HasData;
    }

    internal Border GetBorder()
    {
      return (Border)GetPropValue(c_propBorder);
    }

    internal Line GetShapeLine()
    {
      return (Line)GetPropValue(c_propShapeLine);
    }

    internal ImageAlign GetImageAlign()
    {
      return (ImageAlign)GetPropValue(c_propImageAlign);
    }

    internal ImageAlign GetBackgroundImageAlign()
    {
      return (ImageAlign)GetPropValue(c_propBackgroundImageAlign);
    }

    /// <summary>
    /// Test the style to check if it has background
    /// </summary>
    /// <returns>true if it has</returns>
    public bool HasBackground()
    {
      // Any visible back color, any brush or a background image with data counts as a background;
      // the default transparent color with no brush and no image does not.
      if (C1Colors.IsVisible(BackColor))
        return true;

      if (Brush != null)
        return true;

      if (HasBackgroundImage())
        return true;

      return false;
    }

    /// <summary>
    /// Clear the Style
    /// </summary>
    public void Clear()
    {
      // Fields are reset directly rather than through Parent and AmbientParent, so the former
      // parents' child counts are not decreased; _childCount of this style is also forced to zero.
      _parent = null;
      _ambientParent = null;
      _values = null;
      _childCount = 0;
    }

    /// <summary>
    /// Assign parents and property values from another style, without child styles
    /// </summary>
    /// <param name="source">Style for assignment</param>
    public void AssignNonInheritedFrom(Style source)
    {
      // Assigning through the properties keeps the child counts of the old and new parents in
      // step.
      Parent = source._parent;
      AmbientParent = source._ambientParent;

      // An empty source leaves this style with no values at all, but the parents assigned above
      // are kept.
      if (source._values == null || source._values.Count <= 0)
      {
        _values = null;
        return;
      }

      if (_values == null)
        _values = new ValuesTable();

      // Flags and Keys are copied as arrays while values are rebuilt one by one, so the copy's
      // table keeps the source layout and each Values[i] still matches Keys[i].
      _values.Flags = (uint[])source._values.Flags.Clone();
      _values.Keys = (int[])source._values.Keys.Clone();
      _values.Values = new object[source._values.Values.Length];

      if (source._values.Keys != null)
      {
        for (int i = 0; i < source._values.Keys.Length; i++)
        {
          // The background image link is recreated with this style as its owner rather than
          // shared, since the link resolves dictionary items through its owner.
          if (source._values.Keys[i] == c_propBackgroundImage)
          {
            DictionaryImageLink link = new DictionaryImageLink(this);
            link.AssignFrom((DictionaryImageLink)source._values.Values[i]);
            _values.Values[i] = link;
          }
          else
          {
            // Visual primitives such as Border, Line and ImageAlign are cloned so that editing one
            // style's value never changes the source style; other values are shared as they are.
            VisualPrimitive vp = source._values.Values[i] as VisualPrimitive;
            if (vp != null)
              _values.Values[i] = vp.Clone();
            else
              _values.Values[i] = source._values.Values[i];
          }
        }
      }
    }

    /// <summary>
    /// Create a new empty instance of the same type.
    /// </summary>
    /// <returns>new style</returns>
    public override Object CreateSame()
    {
      return new Style();
    }

    /// <summary>
    /// Assign one element to another (make object identical)
    /// </summary>
    /// <param name="source">object to replicate</param>
    public override void AssignFrom(Object source)
    {
      Style src = source as Style;
      if (src != null)
      {
        AssignNonInheritedFrom(src);
        // When the source has no children, this style's collection is detached and dropped instead
        // of being emptied, so HasChildren reports false as it does for the source.
        if (src._children == null)
        {
          if (_children != null)
          {
            _children.Owner = null;
            _children = null;
          }
        }
        else
          Children.AssignFrom(src.Children);
      }
    }

    /// <summary>
    /// Gets the Style owner.
    /// </summary>
    public new IStyleOwner Owner
    {
      get { return (IStyleOwner)base.Owner; }
      internal set { base.Owner = value; }
    }

    /// <summary>
    /// Gets or sets parent Style 
    /// </summary>
    public Style Parent
    {
      get { return _parent; }
      // Each style counts how many styles point at it through Parent or AmbientParent; the old
      // parent's count drops before the new one's rises, so reassigning the same parent leaves the
      // count unchanged.
      set
      {
        if (_parent != null)
          --_parent._childCount;
        _parent = value;
        if (_parent != null)
          ++_parent._childCount;
      }
    }

    /// <summary>
    /// Sets parent Style for both inheritance and ambient stacks
    /// </summary>
    public Style Parents
    {
      // Counts this style twice in the given style's _childCount, once for each chain.
      set
      {
        Parent = value;
        AmbientParent = value;
      }
    }

    /// <summary>
    /// Gets the StyleCollection containing child styles
    /// </summary>
    public StyleCollection Children
    {
      get
      {
        if (_children == null)
        {
          _children = new StyleCollection();
          _children.Owner = this;
        }
        return _children;
      }
    }

    /// <summary>
    /// Gets value indicating whether children StyleCollection was allocated and contains elements
    /// </summary>
    public bool HasChildren
    {
      get { return _children != null && _children.Count > 0; }
    }

    /// <summary>
    /// Gets or sets ambient parent in the hierarchy 
    /// </summary>
    public Style AmbientParent
    {
      get { return _ambientParent; }
      // Shares _childCount with Parent, so a style used as both parent and ambient parent of the
      // same child is counted twice.
      set
      {
        if (_ambientParent != null)
          --_ambientParent._childCount;
        _ambientParent = value;
        if (_ambientParent != null)
          ++_ambientParent._childCount;
      }
    }

    /// <summary>
    /// Gets number of styles referring to this style as their parent or ambient parent.
    /// </summary>
    internal int ChildCount
    {
      get { return _childCount; }
    }

    /// <summary>
    /// Gets or sets Background image
    /// </summary>
    public C1Image BackgroundImage
    {
      get
      {
        DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
        if (link != null)
          return link.Data;
        return null;
      }
      set { SetPropValue(c_propBackgroundImage, value); }
    }

    /// <summary>
    /// Gets or sets background image name
    /// </summary>
    public string BackgroundImageName
    {
      get
      {
        DictionaryImageLink link = (DictionaryImageLink)GetPropValue(c_propBackgroundImage);
        if (link != null)
          return link.ItemName;
        return null;
      }
      set { SetPropValue(c_propBackgroundImage, value); }
    }

    /// <summary>
    /// Gets or sets style brush
    /// </summary>
    public C1Brush Brush
    {
      get { return (C1Brush)GetPropValue(c_propBrush); }
      set { SetPropValue(c_propBrush, value); }
    }
 
    /// <summary>
    /// Gets or sets ForeColor attribute value
    /// </summary>
    public Color ForeColor
    {
      get { return (Color)GetPropValue(c_propForeColor); }
      set { SetPropValue(c_propForeColor, value); }
    }

    /// <summary>
    /// Gets or sets rotation angle for text and shapes (does not apply to the images)
    /// </summary>
    public float Rotation
    {
      get { return (float)GetPropValue(c_propRotation); }
      set { SetPropValue(c_propRotation, value); }
    }

    /// <summary>
    /// Gets or sets text alignment horizontally
    /// </summary>
    public AlignHorzEnum TextAlignHorz
    {
      get { return (AlignHorzEnum)GetPropValue(c_propTextAlignHorz); }
      set { SetPropValue(c_propTextAlignHorz, value); }
    }

    /// <summary>
    /// Gets or sets text alignment vertically
    /// </summary>
    public AlignVertEnum TextAlignVert
    {
      get { return (AlignVertEnum)GetPropValue(c_propTextAlignVert); }
      set { SetPropValue(c_propTextAlignVert, value); }
    }

    /// <summary>
    /// Gets or sets intraline spacing in percent
    /// </summary>
    public float LineSpacing
    {
      get { return (float)GetPropValue(c_propLineSpacing); }
      set { SetPropValue(c_propLineSpacing, value); }
    }

    /// <summary>
    /// Gets or sets word-wrap attribute
    /// </summary>
    public bool WordWrap
    {
      get { return (bool)GetPropValue(c_propWordWrap); }
      set { SetPropValue(c_propWordWrap, value); }
    }

    /// <summary>
    /// Gets or sets normal c1hyperlink attributes
    /// </summary>
    public C1HyperlinkAttrs HyperlinkAttrs
    {
      get { return (C1HyperlinkAttrs)GetPropValue(c_propHyperlinkAttrs); }
      set { SetPropValue(c_propHyperlinkAttrs, value); }
    }

    /// <summary>
    /// Gets or sets visited hyperlink attributes
    /// </summary>
    public C1HyperlinkAttrs VisitedHyperlinkAttrs
    {
      get { return (C1HyperlinkAttrs)GetPropValue(c_propVisitedHyperlinkAttrs); }
      set { SetPropValue(c_propVisitedHyperlinkAttrs, value); }
    }

    /// <summary>
    /// Gets or sets highlighted hyperlink attributes
    /// </summary>
    public C1HyperlinkAttrs HoverHyperlinkAttrs
    {
      get { return (C1HyperlinkAttrs)GetPropValue(c_propHoverHyperlinkAttrs); }
      set { SetPropValue(c_propHoverHyperlinkAttrs, value); }
    }

    /// <summary>
    /// Gets or sets hyperlink attributes for active hyperlink (under mouse click)
    /// </summary>
    public C1HyperlinkAttrs ActiveHyperlinkAttrs
    {
      get { return (C1HyperlinkAttrs)GetPropValue(c_propActiveHyperlinkAttrs); }
      set { SetPropValue(c_propActiveHyperlinkAttrs, value); }
    }

    /// <summary>
    /// Gets or sets TreatLastLineNotEndOfParagraph option, which specify justified behavior for paragraph's last line.
    /// </summary>
    [Obsolete("Use JustifyLastLine instead.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool TreatLastLineNotEndOfParagraph
    {
      get { return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph); }
      set { SetPropValue(c_propTreatLastLineNotEndOfParagraph, value); }
    }

    /// <summary>
    /// Gets or sets EolIsEndOfParagraph option, which specify justified behavior for paragraph's last line.
    /// </summary>
    [Obsolete("Use JustifyEndOfLines instead.")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool EolIsEndOfParagraph
    {
      get { return (bool)GetPropValue(c_propEolIsEndOfParagraph); }
      set { SetPropValue(c_propEolIsEndOfParagraph, value); }
    }

    /// <summary>
    /// Gets or sets MeasureTrailingSpaces option
    /// </summary>
    public bool MeasureTrailingSpaces
    {
      get { return (bool)GetPropValue(c_propMeasureTrailingSpaces); }
      set { SetPropValue(c_propMeasureTrailingSpaces, value); }
    }

    /// <summary>
    /// Gets or sets padding inside of document box
    /// </summary>
    public Thickness Padding
    {
      get { return (Thickness)GetPropValue(c_propPadding); }
      set { SetPropValue(c_propPadding, value); }
    }

    /// <summary>
    /// Gets or sets spacing outside document box
    /// </summary>
    public Thickness Spacing
    {
      get { return (Thickness)GetPropValue(c_propSpacing); }
      set { SetPropValue(c_propSpacing, value); }
    }

    /// <summary>
    /// Gets or sets borders
    /// </summary>
    public IBorder Borders
    {
      get
      {
        // Returns the stored Border when set locally; otherwise a proxy that reads through
        // inheritance and copies the value onto this style on first write.
        int valueIndex = GetPropIndex(c_propBorder);
        if (valueIndex >= 0)
          return (Border)_values.Values[valueIndex];
        return new BorderProxy(this);
      }
      set
      {
        // Null removes the local border so it is inherited again; a non-Border IBorder, such as a
        // proxy, is copied into a new Border before storing.
        if (value == null)
        {
          SetPropValue(c_propBorder, null);
          return;
        }

        Border border = value as Border;
        if (border == null)
        {
          border = new Border();
          border.AssignFrom(value);
        }

        SetPropValue(c_propBorder, border);
      }
    }

    /// <summary>
    /// Gets or sets shadow
    /// </summary>
    public Shadow Shadow
    {
      get { return (Shadow)GetPropValue(c_propShadow); }
      set { SetPropValue(c_propShadow, value); }
    }

    /// <summary>
    /// Gets or sets ImageAlign attribute
    /// </summary>
    public IImageAlign ImageAlign
    {
      get
      {
        // Same pattern as Borders: a local value is returned directly, otherwise a write-through
        // proxy for this property key.
        int valueIndex = GetPropIndex(c_propImageAlign);
        if (valueIndex >= 0)
          return (ImageAlign)_values.Values[valueIndex];
        return new ImageAlignProxy(this, c_propImageAlign);
      }
      set
      {
        if (value == null)
        {
          SetPropValue(c_propImageAlign, null);
          return;
        }

        ImageAlign imgalign = value as ImageAlign;
        if (imgalign == null)
        {
          imgalign = new ImageAlign();
          imgalign.AssignFrom(value);
        }

        SetPropValue(c_propImageAlign, imgalign);
      }
    }

    /// <summary>
    /// Gets or sets BackgroundImageAlign attribute
    /// </summary>
    public IImageAlign BackgroundImageAlign
    {
      get
      {
        // Uses the background-align key, which is not ambient, unlike ImageAlign, which follows
        // the ambient chain.
        int valueIndex = GetPropIndex(c_propBackgroundImageAlign);
        if (valueIndex >= 0)
          return (ImageAlign)_values.Values[valueIndex];
        return new ImageAlignProxy(this, c_propBackgroundImageAlign);
      }

      set
      {
        if (value == null)
        {
          SetPropValue(c_propBackgroundImageAlign, null);
          return;
        }

        ImageAlign imgalign = value as ImageAlign;
        if (imgalign == null)
        {
          imgalign = new ImageAlign();
          imgalign.AssignFrom(value);
        }

        SetPropValue(c_propBackgroundImageAlign, imgalign);
      }
    }

    /// <summary>
    /// Gets or sets BackColor attribute
    /// </summary>
    public Color BackColor
    {
      get { return (Color)GetPropValue(c_propBackColor); }
      set { SetPropValue(c_propBackColor, value); }
    }

    /// <summary>
    /// Gets or sets MinOrphanLines attribute
    /// </summary>
    public int MinOrphanLines
    {
      get { return (int)GetPropValue(c_propMinOrphanLines); }
      set { SetPropValue(c_propMinOrphanLines, value); }
    }

    /// <summary>
    /// Gets or sets ClientAreaOnly attribute
    /// </summary>
    public bool ClientAreaOnly
    {
      get { return (bool)GetPropValue(c_propClientAreaOnly); }
      set { SetPropValue(c_propClientAreaOnly, value); }
    }

    /// <summary>
    /// Gets or sets ShapeStyle.FillBrush attribute
    /// </summary>
    public C1Brush ShapeFillBrush
    {
      get { return (C1Brush)GetPropValue(c_propShapeFillBrush); }
      set { SetPropValue(c_propShapeFillBrush, value); }
    }

    /// <summary>
    /// Gets or sets ShapeStyle.FillColor attribute
    /// </summary>
    public Color ShapeFillColor
    {
      get { return (Color)GetPropValue(c_propShapeFillColor); }
      set { SetPropValue(c_propShapeFillColor, value); }
    }

    /// <summary>
    /// Gets or sets shape line
    /// </summary>
    public ILine ShapeLine
    {
      get
      {
        // A local Line is returned directly; otherwise a proxy that copies the inherited line on
        // the first write.
        int valueIndex = GetPropIndex(c_propShapeLine);
        if (valueIndex >= 0)
          return (Line)_values.Values[valueIndex];
        return new LineProxy(this, c_propShapeLine);
      }

      set
      {
        if (value == null)
        {
          SetPropValue(c_propShapeLine, null);
          return;
        }

        Line shapeLine = value as Line;
        if (shapeLine == null)
        {
          shapeLine = new Line();
          shapeLine.AssignFrom(value);
        }

        SetPropValue(c_propShapeLine, shapeLine);
      }
    }

    /// <summary>
    /// Gets or sets TextIndent attribute
    /// </summary>
    public double TextIndent
    {
      get { return (double)GetPropValue(c_propTextIndent); }
      set { SetPropValue(c_propTextIndent, value); }
    }

    /// <summary>
    /// Gets or sets CharSpacing attribute
    /// </summary>
    public double CharSpacing
    {
      get { return (double)GetPropValue(c_propCharSpacing); }
      set { SetPropValue(c_propCharSpacing, value); }
    }

    /// <summary>
    /// Gets or sets CharWidth in percent returning or assigning 100% charwidth result 
    /// with the standard width of the font characters
    /// </summary>
    public float CharWidth
    {
      get { return (float)GetPropValue(c_propCharWidth); }
      set { SetPropValue(c_propCharWidth, value); }
    }

    /// <summary>
    /// Gets or sets whether lastline of paragraph considered as not end of paragraph
    /// </summary>
    public bool JustifyLastLine
    {
      // Shares its storage with the obsolete TreatLastLineNotEndOfParagraph, so the two properties
      // always read and write the same value.
      get { return (bool)GetPropValue(c_propTreatLastLineNotEndOfParagraph); }
      set { SetPropValue(c_propTreatLastLineNotEndOfParagraph, value); }
    }

    /// <summary>
    /// Gets or sets whether end-of-lines considered as end of paragraph
    /// </summary>
    public bool JustifyEndOfLines
    {
      // Stored inverted: JustifyEndOfLines true means EolIsEndOfParagraph false. With the default
      // EolIsEndOfParagraph of true, this reads false.
      get { return !((bool)GetPropValue(c_propEolIsEndOfParagraph)); }
      set { SetPropValue(c_propEolIsEndOfParagraph, !value); }
    }

    /// <summary>
    /// Gets or sets WordWrapMode attribute
    /// </summary>
    public WordWrapMode WordWrapMode
    {
      get { return (WordWrapMode)GetPropValue(c_propWordWrapMode); }
      set { SetPropValue(c_propWordWrapMode, value); }
    }

    // ******************** Font properties ************************* 

    /// <summary>
    /// Gets or sets font name
    /// </summary>
    public string FontName
    {
      get { return (string)GetPropValue(c_propFontName); }
      set { SetPropValue(c_propFontName, value); }
    }

    /// <summary>
    /// Gets or sets font size
    /// </summary>
    public float FontSize
    {
      get { return (float)GetPropValue(c_propFontSize); }
      set { SetPropValue(c_propFontSize, value); }
    }

    /// <summary>
    /// Gets or sets font style
    /// </summary>
    public C1FontStyle FontStyle
    {
      get { return (C1FontStyle)GetPropValue(c_propFontStyle); }
      set { SetPropValue(c_propFontStyle, value); }
    }

    /// <summary>
    /// Gets or sets font weight
    /// </summary>
    public C1FontWeight FontWeight
    {
      get { return (C1FontWeight)GetPropValue(c_propFontWeight); }
      set { SetPropValue(c_propFontWeight, value); }
    }

    /// <summary>
    /// Gets or sets text decoration
    /// </summary>
    public C1TextDecoration TextDecoration
    {
      get { return (C1TextDecoration)GetPropValue(c_propTextDecoration); }
      set { SetPropValue(c_propTextDecoration, value); }
    }

    /// <summary>
    /// Gets or sets text position (such as Superscript and subscript)
    /// </summary>
    public TextPositionEnum TextPosition
    {
      get { return (TextPositionEnum)GetPropValue(c_propTextPosition); }
      set { SetPropValue(c_propTextPosition, value); }
    }

    /// <summary>
    /// Gets or sets active Culture.
    /// Setting it to a value other than null overrides the inherited value for the current style scope.
    /// </summary>
    public CultureInfo Culture
    {
      get { return (CultureInfo)GetPropValue(c_propCulture); }
      set { SetPropValue(c_propCulture, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether text will be classified as right to left 
    /// </summary>
    public bool RightToLeft
    {
      get { return (bool)GetPropValue(c_propRightToLeft); }
      set { SetPropValue(c_propRightToLeft, value); }
    }

    /// <summary>
    /// Gets or sets a the language-independent UI element layout description
    /// </summary>
    public WritingMode WritingMode
    {
      get { return (WritingMode)GetPropValue(c_propWritingMode); }
      set { SetPropValue(c_propWritingMode, value); }
    }

    // ************************************ DictionaryItemLinkOwner implementation ********************

    Dictionary IDictionaryItemLinkOwner.Dictionary
    {
      get
      {
        // Without an owner there is no dictionary, so item-name image links cannot be resolved.
        if (Owner != null)
          return Owner.Dictionary;
        return null;
      }
    }

    Color C1.Xaml.Document.Util.IC1Background.GetColor()
    {
      return (Color)GetPropValue(c_propBackColor);
    }

    C1Brush C1.Xaml.Document.Util.IC1Background.GetBrush()
    {
      return (C1Brush)GetPropValue(c_propBrush);
    }

    C1Image C1.Xaml.Document.Util.IC1Background.GetImage()
    {
      // Returns null unless the resolved link holds image data, so an unresolved item name yields
      // no image.
      if (!HasBackgroundImage())
        return null;
      return GetBackgroundImage();
    }

    IImageAlign C1.Xaml.Document.Util.IC1Background.GetImageAlign()
    {
      return GetBackgroundImageAlign();
    }

    // Proxy implementation of Line interface for optimized work with hashtable values
    private struct LineProxy : ILine
    {
      public Style Owner;

      public int PropIndex;

      public LineProxy(Style owner, int propIndex)
      {
        Owner = owner;
        PropIndex = propIndex;
      }

      Line GetLine()
      {
        // Only a value stored on this style is edited in place; an inherited or default Line is
        // shared by the parent chain or the descriptor table, so it is copied onto this style
        // first and only that copy is changed.
        int valueIndex = Owner.GetPropIndex(PropIndex);
        if (valueIndex >= 0)
          return (Line)Owner._values.Values[valueIndex];

        // Property is inherited, so we should make a copy first
        Line line = new Line();
        line.AssignFrom((Line)Owner.GetPropValue(PropIndex));
        Owner.SetPropValue(PropIndex, line);

        return line;
      }

      public DashStyle Style
      {
        get { return ((Line)(Owner.GetPropValue(PropIndex))).Style; }
        set { GetLine().Style = value; }
      }

      public double Width
      {
        get { return ((Line)(Owner.GetPropValue(PropIndex))).Width; }
        set { GetLine().Width = value; }
      }

      public Color Color
      {
        get { return ((Line)(Owner.GetPropValue(PropIndex))).Color; }
        set { GetLine().Color = value; }
      }
    }

    // Proxy implementation of Border interface for optimized work with hashtable values
    private struct BorderProxy : IBorder
    {
      public const int PropIndex = c_propBorder;
      public Style Owner;

      public BorderProxy(Style owner)
      {
        Owner = owner;
      }

      IBorder GetBorder()
      {
        // Only a value stored on this style is edited in place; an inherited or default Border is
        // shared with other styles, so it is copied and stored locally before the setter changes
        // it.
        int valueIndex = Owner.GetPropIndex(c_propBorder);
        if (valueIndex >= 0)
          return (Border)Owner._values.Values[valueIndex];

        // Property is inherited, so we should make a copy first
        Border border = new Border();
        border.AssignFrom((Border)Owner.GetPropValue(c_propBorder));
        Owner.SetPropValue(c_propBorder, border);

        return border;
      }

      public ILine Left
      {
        get { return ((Border)Owner.GetPropValue(c_propBorder)).Left; }
        set { GetBorder().Left = value; }
      }

      public ILine Top
      {
        get { return ((Border)Owner.GetPropValue(c_propBorder)).Top; }
        set { GetBorder().Top = value; }
      }

      public ILine Right
      {
        get { return ((Border)Owner.GetPropValue(c_propBorder)).Right; }
        set { GetBorder().Right = value; }
      }

      public ILine Bottom
      {
        get { return ((Border)Owner.GetPropValue(c_propBorder)).Bottom; }
        set { GetBorder().Bottom = value; }
      }

      public CornerRadius CornerRadius
      {
        get { return ((Border)Owner.GetPropValue(c_propBorder)).CornerRadius; }
        set { GetBorder().CornerRadius = value; }
      }
    }

    // Proxy implementation of ImageAlign interface for optimized work with hashtable values
    private struct ImageAlignProxy : IImageAlign
    {
      public Style Owner;

      public int PropIndex;

      public ImageAlignProxy(Style owner, int propIndex)
      {
        Owner = owner;
        PropIndex = propIndex;
      }

      ImageAlign GetImageAlign()
      {
        // Only a value stored on this style is edited in place; an inherited or default ImageAlign
        // is shared with other styles, so it is copied and stored locally before the setter
        // changes it.
        int valueIndex = Owner.GetPropIndex(PropIndex);
        if (valueIndex >= 0)
          return (ImageAlign)Owner._values.Values[valueIndex];

        // Property is inherited, so we should make a copy first
        ImageAlign align = new ImageAlign();
        align.AssignFrom((ImageAlign)Owner.GetPropValue(PropIndex));
        Owner.SetPropValue(PropIndex, align);

        return align;
      }

      public ImageAlignHorzEnum AlignHorz
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).AlignHorz; }
        set { GetImageAlign().AlignHorz = value; }
      }

      public ImageAlignVertEnum AlignVert
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).AlignVert; }
        set { GetImageAlign().AlignVert = value; }
      }

      public bool StretchHorz
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).StretchHorz; }
        set { GetImageAlign().StretchHorz = value; }
      }

      public bool StretchVert
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).StretchVert; }
        set { GetImageAlign().StretchVert = value; }
      }

      public bool KeepAspectRatio
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).KeepAspectRatio; }
        set { GetImageAlign().KeepAspectRatio = value; }
      }

      public bool TileHorz
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).TileHorz; }
        set { GetImageAlign().TileHorz = value; }
      }

      public bool TileVert
      {
        get { return ((ImageAlign)(Owner.GetPropValue(PropIndex))).TileVert; }
        set { GetImageAlign().TileVert = value; }
      }

      public bool BestFit
      {
        get
        {
          ImageAlign align = (ImageAlign)(Owner.GetPropValue(PropIndex));

          // Best fit is reported only when both directions stretch and the aspect ratio is kept.
          if (align.StretchHorz && align.StretchVert)
            return align.KeepAspectRatio;

          return false;
        }

        set
        {
          ImageAlign align = GetImageAlign();

          // Compares against the value already copied onto this style, so an unchanged value still
          // makes a local copy but changes nothing else.
          if (align.BestFit == value)
            return;

          // Turning best fit off clears only KeepAspectRatio and leaves stretching set.
          if (value)
          {
            align.StretchHorz = true;
            align.StretchVert = true;
            align.KeepAspectRatio = true;
          }
          else
          {
            align.KeepAspectRatio = false;
          }
        }
      }
    }
  }
}
