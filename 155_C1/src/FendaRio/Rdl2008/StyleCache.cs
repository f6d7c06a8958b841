/*
 * Turns RDL style settings into rendering styles and provides shared helpers for building render
 * objects. A chain of record classes reads border, background, padding and text settings from a
 * Style in a script context, with each class adding fields to its base. Each level's InitStyle
 * calls its base first and then writes its own properties. StyleCache uses records as dictionary
 * keys through their value-based Equals and GetHashCode, so records with equal settings share one
 * style created under the owner document's root style. Utils converts RDL values such as sizes,
 * borders, fonts, images, alignment and page breaks into layout-engine values, and its
 * SetStyleProp and SetStyleSize write a property only when it differs from the style default.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.FendaRio.Rdl2008
{
  #region StyleRec's
  #region base class
  /// <summary>
  /// Base of the style records; a record's InitStyle copies its settings onto a freshly created
  /// style, and derived records also serve as cache keys.
  /// </summary>
  internal abstract class StyleRecBase
  {
    #region public interface
    public abstract void InitStyle(C1.FenleVel.Style style);
    #endregion public interface
  }
  #endregion base class
  #region common for all report itens
  internal class ReportItemStyleRec : StyleRecBase
  {
    #region ctor()/init()
    public ReportItemStyleRec(Style style, IScriptContext context)
    {
      // Reads all four borders in one call, evaluating any expressions against the given script
      // context.
      style.GetBorders(context, out LeftBorder, out TopBorder, out RightBorder, out BottomBorder);
    }
    #endregion ctor()/init()

    #region object model
    public BorderRec LeftBorder;
    public BorderRec TopBorder;
    public BorderRec RightBorder;
    public BorderRec BottomBorder;
    #endregion object model

    #region overridden methods
    /// <summary>
    /// Combines the four border hashes; records that compare equal must produce the same value,
    /// which the StyleCache dictionary relies on.
    /// </summary>
    public override int GetHashCode()
    {
      return
        LeftBorder.GetHashCode() ^
        TopBorder.GetHashCode() &
        RightBorder.GetHashCode() ^
        BottomBorder.GetHashCode();
    }

    /// <summary>
    /// The is test also accepts derived records; each derived override checks its own type and
    /// compares its own fields, then calls this.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (!(obj is ReportItemStyleRec))
        return false;
      ReportItemStyleRec other = (ReportItemStyleRec)obj;
      return
        LeftBorder.Equals(other.LeftBorder) &&
        TopBorder.Equals(other.TopBorder) &&
        RightBorder.Equals(other.RightBorder) &&
        BottomBorder.Equals(other.BottomBorder);
    }
    #endregion overridden methods

    #region protected interface
    /// <summary>
    /// Passes false for isLineReportItem, so a Default border style produces no line here, the same
    /// as None.
    /// </summary>
    public override void InitStyle(C1.FenleVel.Style style)
    {
      Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BorderLeft, Utils.CreateLineDef(LeftBorder, false));    
      Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BorderTop, Utils.CreateLineDef(TopBorder, false));
      Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BorderRight, Utils.CreateLineDef(RightBorder, false));
      Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BorderBottom, Utils.CreateLineDef(BottomBorder, false));
    }
    #endregion protected interface
  }

  internal class ReportItemBackgroundStyleRec : ReportItemStyleRec
  {
    #region ctor()/init()
    /// <summary>
    /// The base constructor reads the borders first; the background color and image are then
    /// evaluated in the same context.
    /// </summary>
    public ReportItemBackgroundStyleRec(Style style, IScriptContext context)
      : base (style, context)
    {
      BackgroundColor = style.GetBackgroundColor(context);
      BackgroundImage = style.GetBackgroundImage(context);
    }
    #endregion ctor()/init()

    #region object model
    public System.Drawing.Color BackgroundColor;
    public BackgroundImageRec BackgroundImage;
    #endregion object model

    #region overridden methods
    /// <summary>
    /// XORs the base hash with the background fields, matching the fields that Equals compares.
    /// </summary>
    public override int GetHashCode()
    {
      return
        base.GetHashCode() ^
        BackgroundColor.GetHashCode() ^
        BackgroundImage.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (!(obj is ReportItemBackgroundStyleRec))
        return false;
      ReportItemBackgroundStyleRec other = (ReportItemBackgroundStyleRec)obj;
      // base.Equals receives obj itself, so the border comparison runs against the same other
      // record.
      return
        base.Equals(obj) &&
        BackgroundColor == other.BackgroundColor &&
        BackgroundImage.Equals(other.BackgroundImage);
    }
    #endregion overridden methods

    #region protected interface
    /// <summary>
    /// The base call writes the borders first; the back color is always set, while image properties
    /// are written only when an image is defined.
    /// </summary>
    public override void InitStyle(C1.FenleVel.Style style)
    {
      base.InitStyle(style);

      style.BackColor = C1.FenleVel.Utils.FromWpfColor(BackgroundColor);
      if (BackgroundImage.Defined)
      {
        // Database images are decoded from their stored bytes, embedded images are passed on as
        // their reference string unchanged, and external ones are loaded from a file path; a
        // failed load yields null, which is stored as the property value.
        switch (BackgroundImage.Source)
        {
          case ImageSource.Database:
            style.SetPropValue(C1.FenleVel.Style.StyleProps.BackgroundImage, Utils.CreateImage(BackgroundImage.ImageData));
            break;
          case ImageSource.Embedded:
            style.SetPropValue(C1.FenleVel.Style.StyleProps.BackgroundImage, BackgroundImage.ImageReference);
            break;
          case ImageSource.External:
            style.SetPropValue(C1.FenleVel.Style.StyleProps.BackgroundImage, Utils.CreateImage(BackgroundImage.ImageReference));
            break;
        }

        // Each repeat mode sets all five tiling flags explicitly, and Default behaves like Repeat.
        // Fit and Clip differ only in the clip flag, which SetStyleProp drops when its key is
        // negative. Any unlisted value throws.
        switch(BackgroundImage.RepeatType)
        {
          case BackgroundRepeatType.Default:
          case BackgroundRepeatType.Repeat:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatHorz, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatVert, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResize, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResizeHorz, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageClip, false);
            break;
          case BackgroundRepeatType.RepeatX:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatHorz, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatVert, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResize, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResizeHorz, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageClip, false);
            break;
          case BackgroundRepeatType.RepeatY:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatHorz, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatVert, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResize, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResizeHorz, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageClip, false);
            break;
          case BackgroundRepeatType.Fit:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatHorz, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatVert, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResize, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResizeHorz, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageClip, false);
            break;
          case BackgroundRepeatType.Clip:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatHorz, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageRepeatVert, false);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResize, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageResizeHorz, true);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageClip, true);
            break;
          default:
            throw new NotImplementedException();
        }

        // Maps each of the nine positions to a horizontal and vertical alignment pair, and an edge
        // position centers the other axis; for example, Top gives Center horizontally and Top
        // vertically. Default is treated as Center.
        switch (BackgroundImage.Position)
        {
          case BackgroundImagePosition.Left:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Left);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Center);
            break;
          case BackgroundImagePosition.Default:
          case BackgroundImagePosition.Center:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Center);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Center);
            break;
          case BackgroundImagePosition.Right:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Right);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Center);
            break;
          case BackgroundImagePosition.Top:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Center);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Top);
            break;
          case BackgroundImagePosition.TopLeft:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Left);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Top);
            break;
          case BackgroundImagePosition.TopRight:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Right);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Top);
            break;
          case BackgroundImagePosition.Bottom:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Center);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Bottom);
            break;
          case BackgroundImagePosition.BottomLeft:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Left);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Bottom);
            break;
          case BackgroundImagePosition.BottomRight:
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignHorz, ImageAlignHorzEnum.Right);
            Utils.SetStyleProp(style, C1.FenleVel.Style.StyleProps.BackgroundImageAlignVert, ImageAlignVertEnum.Bottom);
            break;
          default:
            throw new NotImplementedException();
        }
      }
    }
    #endregion protected interface
  }

  internal class ContainerStyleRec : ReportItemBackgroundStyleRec
  {
    #region ctor()/init()
    /// <summary>
    /// The padding fields start empty rather than being read from the style, so InitStyle skips
    /// both padding lines unless a caller assigns them afterward.
    /// </summary>
    public ContainerStyleRec(Style style, IScriptContext context)
      : base (style, context)
    {
      PaddingRight = ReportSize.Empty;
      PaddingBottom = ReportSize.Empty;
    }
    #endregion ctor()/init()

    #region object model
    public ReportSize PaddingRight;
    public ReportSize PaddingBottom;
    #endregion object model

    #region overridden methods
    public override int GetHashCode()
    {
      return
        base.GetHashCode() ^
        PaddingRight.GetHashCode() ^
        PaddingBottom.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (!(obj is ContainerStyleRec))
        return false;
      ContainerStyleRec other = (ContainerStyleRec)obj;
      return
        base.Equals(obj) &&
        PaddingRight == other.PaddingRight &&
        PaddingBottom == other.PaddingBottom;
    }
    #endregion overridden methods

    #region protected interface
    public override void InitStyle(C1.FenleVel.Style style)
    {
      base.InitStyle(style);

      // Null or empty sizes are skipped, so the style keeps its own padding for that side.
      if (!ReportSize.IsNullOrEmpty(PaddingRight))
        style.Padding.Right = (C1.FenleVel.Unit)PaddingRight;
      if (!ReportSize.IsNullOrEmpty(PaddingBottom))
        style.Padding.Bottom = (C1.FenleVel.Unit)PaddingBottom;
    }
    #endregion protected interface
  }

  internal class NoRowsStyleRec : ReportItemBackgroundStyleRec
  {
    #region ctor()/init()
    /// <summary>
    /// Reads every text-related setting on top of the borders and background read by the base
    /// constructors.
    /// </summary>
    public NoRowsStyleRec(Style style, IScriptContext context)
      : base(style, context)
    {
      Font = style.GetFont(context);
      Color = style.GetColor(context);
      Language = style.GetLanguage(context);
      Calendar = style.GetCalendar(context);
      NumeralLanguage = style.GetNumeralLanguage(context);
      NumeralVariant = style.GetNumeralVariant(context);
      TextAlign = style.GetTextAlign(context);
      Direction = style.GetTextDirection(context);
      LineHeight = style.GetLineHeight(context);
      WritingMode = style.GetWritingMode(context);
      VerticalAlign = style.GetVerticalAlign(context);
      Padding = style.GetPadding(context);
    }
    #endregion ctor()/init()

    #region object model
    public FontRec Font;
    public System.Drawing.Color Color;
    public string Language;
    public Calendar Calendar;
    public string NumeralLanguage;
    public int NumeralVariant;
    public TextAlign TextAlign;
    public TextDirection Direction;
    public ReportSize LineHeight;
    public WritingMode WritingMode;
    public VerticalAlign VerticalAlign;
    public PaddingRec Padding;
    #endregion object model

    #region overridden methods
    /// <summary>
    /// Null and empty strings, and a null or empty LineHeight, contribute nothing to the hash. Such
    /// records can share a hash and are then told apart by Equals, which does distinguish null from
    /// empty strings.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = base.GetHashCode();

      hashCode ^= Font.GetHashCode();
      hashCode ^= Color.GetHashCode();
      if (!string.IsNullOrEmpty(Language))
        hashCode ^= Language.GetHashCode();
      hashCode ^= Calendar.GetHashCode();
      if (!string.IsNullOrEmpty(NumeralLanguage))
        hashCode ^= NumeralLanguage.GetHashCode();
      hashCode ^= NumeralVariant;
      hashCode ^= (int)TextAlign;
      hashCode ^= (int)Direction;
      if (!ReportSize.IsNullOrEmpty(LineHeight))
        hashCode ^= LineHeight.GetHashCode();
      hashCode ^= (int)WritingMode;
      hashCode ^= (int)VerticalAlign;
      hashCode ^= Padding.GetHashCode();

      return hashCode;
    }

    public override bool Equals(object obj)
    {
      if (!(obj is NoRowsStyleRec))
        return false;
      NoRowsStyleRec other = (NoRowsStyleRec)obj;
      return
        base.Equals(obj) &&
        Font.Equals(other.Font) &&
        Color == other.Color &&
        Language == other.Language &&
        Calendar == other.Calendar &&
        NumeralLanguage == other.NumeralLanguage &&
        NumeralVariant == other.NumeralVariant &&
        TextAlign == other.TextAlign &&
        Direction == other.Direction &&
        LineHeight == other.LineHeight &&
        WritingMode == other.WritingMode &&
        VerticalAlign == other.VerticalAlign &&
        Padding.Equals(other.Padding);
    }
    #endregion overridden methods

    #region protected interface
    /// <summary>
    /// SetVerticalAlign runs before SetWritingMode, so for vertical text the writing-mode step can
    /// overwrite the vertical alignment just written. Language, calendar, numeral settings,
    /// direction and line height take part in Equals but are not copied onto the style; records
    /// that differ only in those get separate, identical styles.
    /// </summary>
    public override void InitStyle(C1.FenleVel.Style style)
    {
      base.InitStyle(style);

      style.Font = Utils.CreateFont(Font);
      style.TextColor = C1.FenleVel.Utils.FromWpfColor(Color);
      Utils.SetTextAlign(style, TextAlign);
      // Each padding side goes through SetStyleSize, which stores a value only when it differs
      // from the default and clears the property for a null size.
      Utils.SetStyleSize(style, C1.FenleVel.Style.StyleProps.PaddingLeft, Padding.Left);
      Utils.SetStyleSize(style, C1.FenleVel.Style.StyleProps.PaddingTop, Padding.Top);
      Utils.SetStyleSize(style, C1.FenleVel.Style.StyleProps.PaddingRight, Padding.Right);
      Utils.SetStyleSize(style, C1.FenleVel.Style.StyleProps.PaddingBottom, Padding.Bottom);
      Utils.SetVerticalAlign(style, VerticalAlign);
      Utils.SetWritingMode(WritingMode, VerticalAlign, style);
    }
    #endregion protected interface
  }
  #endregion common for all report itens
  #endregion StyleRec's

  #region StyleCache
  /// <summary>
  /// Class to hold rendering styles specific for report instancce.
  /// </summary>
  internal class StyleCache
  {
    #region object model
    /// <summary>
    /// The owner supplies the document whose root style receives every style the cache creates.
    /// </summary>
    public StyleCache(FendaRioReport owner)
    {
      _owner = owner;
    }
    #endregion

    #region public
    /// <summary>
    /// Looks styles up by value, so a record equal to one seen before returns the same style
    /// object. On a miss, a new child style is added under the document's root style, filled by
    /// InitStyle and then stored. For example, two text boxes with identical borders and background
    /// map to one style.
    /// </summary>
    public C1.FenleVel.Style GetStyle(StyleRecBase rec)
    {
      C1.FenleVel.Style style;
      if (_data.TryGetValue(rec, out style))
        return style;
      style = _owner.Doc.Style.Children.Add();
      rec.InitStyle(style);
      _data.Add(rec, style);
      return style;
    }
    /// <summary>
    /// Empties only the lookup; styles already added to the document remain among its style
    /// children.
    /// </summary>
    public void Clear()
    {
      _data.Clear();
    }
    #endregion

    #region Implementation
    private FendaRioReport _owner;
    /// <summary>
    /// The records themselves are the keys, so a record must not change after being stored, or its
    /// hash no longer matches its entry.
    /// </summary>
    private Dictionary<StyleRecBase, C1.FenleVel.Style> _data = new Dictionary<StyleRecBase, C1.FenleVel.Style>();
    #endregion
  }
  #endregion StyleCache

  #region Utils
  internal static class Utils
  {
    #region render support
    /// <summary>
    /// Shared two-operand Max and Min functions that BuildSize uses to combine a fixed size with
    /// the auto size.
    /// </summary>
    internal static readonly C1.FenleVel.LengthExp.OpFunction s_Max =
      new C1.FenleVel.LengthExp.OpFunction(C1.FenleVel.LengthExp.Max, 2);
    internal static readonly C1.FenleVel.LengthExp.OpFunction s_Min =
      new C1.FenleVel.LengthExp.OpFunction(C1.FenleVel.LengthExp.Min, 2);
    /// <summary>
    /// Describes one neighbour that constrains a position: which of its edges to follow and the gap
    /// to keep from that edge.
    /// </summary>
    struct ReportItemInfo
    {
      public ReportItemInfo(ReportItem reportItem, DimensionEnum coord, double delta)
      {
        ReportItem = reportItem;
        Coord = coord;
        Delta = delta;
      }
      public ReportItem ReportItem;
      public DimensionEnum Coord;
      public double Delta;
    }

    /// <summary>
    /// Builds a reference to the named neighbour's edge and adds the gap when it is not zero by the
    /// comparer; for example, a gap of 0.25 gives that edge + 0.25 in the given units.
    /// </summary>
    private static C1.FenleVel.LengthBase GetCoord(C1.FenleVel.Utils.FC fc, C1.FenleVel.UnitTypeEnum units, ReportItemInfo rii)
    {
      C1.FenleVel.LengthRef lr =
        new C1.FenleVel.LengthRef(new C1.FenleVel.LengthRef.UnitRefElem(rii.ReportItem.Name),
        rii.Coord);
      if (fc.EQ(rii.Delta, 0))
        return lr;
      else
        return new C1.FenleVel.LengthExp(lr,
          new C1.FenleVel.LengthAbs(rii.Delta, units), C1.FenleVel.LengthExp.Add);
    }

    /// <summary>
    /// With no neighbours, the stored coordinate is used as an absolute length, and one neighbour
    /// gives its single expression. Several neighbours give their operands followed by a Max
    /// function over all of them, so the item starts after the furthest one.
    /// </summary>
    private static C1.FenleVel.LengthBase GetCoord(C1.FenleVel.Utils.FC fc, double coord, C1.FenleVel.UnitTypeEnum units, List<ReportItemInfo> items)
    {
      if (items.Count <= 0)
        return new C1.FenleVel.LengthAbs(coord, units);
      else if (items.Count == 1)
        return GetCoord(fc, units, items[0]);
      else
      {
        object[] data = new object[items.Count + 1];
        for (int i = 0; i < items.Count; ++i)
          data[i] = GetCoord(fc, units, items[i]);
        data[data.Length - 1] = new C1.FenleVel.LengthExp.OpFunction(C1.FenleVel.LengthExp.Max, items.Count);
        return new C1.FenleVel.LengthExp(data);
      }
    }

    /// <summary>
    /// Positions an item relative to its neighbours so it moves when they grow. Items wholly above
    /// with an overlapping horizontal extent constrain Y through their bottom edge. Items wholly to
    /// the left with an overlapping vertical extent constrain X through their right edge. For
    /// example, with Top 5 and items above ending at 3 and 4, Y = Max(A.Bottom + 2, B.Bottom + 1),
    /// which is 5 at design size.
    /// </summary>
    public static void SetObjectCoords(ReportItem reportItem, C1.FenleVel.RenderObject renderObject, ReportItemList ril)
    {
      List<ReportItemInfo> listV = new List<ReportItemInfo>();
      List<ReportItemInfo> listH = new List<ReportItemInfo>();
      C1.FenleVel.Utils.FC fc = reportItem.FC;
      C1.FenleVel.RectangleD bbox = reportItem.GetBounds();
 
      foreach (ReportItem item in ril)
      {
        // Skips the item itself, compared by reference.
        if (item == reportItem)
          continue;
        C1.FenleVel.RectangleD itemBounds = item.GetBounds();
        if (fc.LEQ(itemBounds.Bottom, bbox.Top) &&
          fc.IsPiecesIntersect(itemBounds.X, itemBounds.Right, bbox.X, bbox.Right))
          listV.Add(new ReportItemInfo(item, DimensionEnum.Bottom, bbox.Top - itemBounds.Bottom));
        if (fc.LEQ(itemBounds.Right, bbox.Left) &&
          fc.IsPiecesIntersect(itemBounds.Y, itemBounds.Bottom, bbox.Y, bbox.Bottom))
          listH.Add(new ReportItemInfo(item, DimensionEnum.Right, bbox.Left - itemBounds.Right));
      }
      // X follows the left neighbours and Y follows the upper ones, both in document units.
      renderObject.X = (C1.FenleVel.Unit)GetCoord(fc, bbox.X, C1.FenleVel.UnitTypeEnum.Document, listH);
      renderObject.Y = (C1.FenleVel.Unit)GetCoord(fc, bbox.Y, C1.FenleVel.UnitTypeEnum.Document, listV);
    }
    #endregion

    #region Common scripting language support
    /// <summary>
    /// Tries the conversion that matches the declared type. When the converter reports failure, the
    /// original object is returned unchanged, so a caller may still get a value of another type.
    /// Unlisted data types pass through as they are.
    /// </summary>
    public static object ObjToDataType(object obj, DataType dataType)
    {
      switch (dataType)
      {
      default:
        return obj;
      case DataType.Boolean:
        {
          bool rv = false;
          if (RdlReportScriptEngine.ToBool(obj, ref rv))
            return rv;
          return obj;
        }
      case DataType.DateTime:
        {
          DateTime rv = DateTime.Now;
          if (RdlReportScriptEngine.ToDateTime(obj, ref rv))
            return rv;
          return obj;
        }
      case DataType.Float:
        {
          double rv = 0;
          if (RdlReportScriptEngine.ToFloat(obj, ref rv))
            return rv;
          return obj;
        }
      case DataType.Integer:
        {
          int rv = 0;
          if (RdlReportScriptEngine.ToInt(obj, ref rv))
            return rv;
          return obj;
        }
      case DataType.String:
        {
          string rv = string.Empty;
          if (RdlReportScriptEngine.ToString(obj, ref rv))
            return rv;
          return obj;
        }
      }
    }
    #endregion

    #region Common C1.TalleRen support
    /// <summary>
    /// Turns a design size into a length that honours grow and shrink: CanGrow takes the larger of
    /// the size and the auto size, CanShrink the smaller, both give plain auto, and None keeps the
    /// fixed size. For example, with size 2 and content needing 3, CanGrow gives 3 and CanShrink
    /// gives 2. Any other flag value throws.
    /// </summary>
    public static C1.FenleVel.Unit BuildSize(double size, SizingFlags sizing)
    {
      switch (sizing)
      {
      default:
        throw new ShouldNeverBeHereException();
      case SizingFlags.None:
        return new C1.FenleVel.Unit(size, UnitTypeEnum.Document);
      case SizingFlags.CanGrow:
        return (C1.FenleVel.Unit)
          new C1.FenleVel.LengthExp(new C1.FenleVel.LengthAbs(size, UnitTypeEnum.Document),
            LengthBase.Auto, s_Max);
      case SizingFlags.CanShrink:
        return (C1.FenleVel.Unit)
          new C1.FenleVel.LengthExp(new C1.FenleVel.LengthAbs(size, UnitTypeEnum.Document),
            LengthBase.Auto, s_Min);
      case SizingFlags.CanGrowShrink:
        return C1.FenleVel.Unit.Auto;
      }
    }

    /// <summary>
    /// Follows the same rules as the double overload, but the size keeps its own units through
    /// ToUnit and ToLength.
    /// </summary>
    public static C1.FenleVel.Unit BuildSize(ReportSize size, SizingFlags sizing)
    {
      switch (sizing)
      {
      default:
        throw new ShouldNeverBeHereException();
      case SizingFlags.None:
        return size.ToUnit();
      case SizingFlags.CanGrow:
        return (C1.FenleVel.Unit)
          new C1.FenleVel.LengthExp(size.ToLength(),
            LengthBase.Auto, s_Max);
      case SizingFlags.CanShrink:
        return (C1.FenleVel.Unit)
          new C1.FenleVel.LengthExp(size.ToLength(),
            LengthBase.Auto, s_Min);
      case SizingFlags.CanGrowShrink:
        return C1.FenleVel.Unit.Auto;
      }
    }

    /// <summary>
    /// Decodes the image bytes; a decoding failure returns null instead of throwing.
    /// </summary>
    public static System.Drawing.Image CreateImage(byte[] imageData)
    {
      System.IO.MemoryStream ms = new System.IO.MemoryStream(imageData);
      try
      {
        return System.Drawing.Image.FromStream(ms);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Absolute file URIs are reduced to their local path, and other absolute URIs, such as http,
    /// return null. Relative or non-URI strings are used directly as a file path. Any load failure
    /// returns null.
    /// </summary>
    public static System.Drawing.Image CreateImage(string imageReference)
    {
      Uri uri;
      if (Uri.TryCreate(imageReference, UriKind.RelativeOrAbsolute, out uri) && uri.IsAbsoluteUri)
        if (uri.Scheme == Uri.UriSchemeFile)
          try
          {
            imageReference = uri.LocalPath;
          }
          catch
          {
            return null;
          }
        else
          return null;

      try
      {
        return System.Drawing.Image.FromFile(imageReference);
      }
      catch
      {
        return null;
      }
    }

    public static C1.FenleVel.LineDef CreateLineDef(BorderRec border, bool isLineReportItem)
    {
      return CreateLineDef(border.Color, border.Style, border.Width, isLineReportItem);
    }

    /// <summary>
    /// None never draws, and Default draws nothing for ordinary items but a solid line for line
    /// items. Other styles map to dash patterns, with Solid and Double drawn solid; width and color
    /// are converted as given.
    /// </summary>
    public static C1.FenleVel.LineDef CreateLineDef(System.Drawing.Color color, BorderStyle style, ReportSize width, bool isLineReportItem)
    {
      if (style == BorderStyle.None)
        return null;
      else if (style == BorderStyle.Default && !isLineReportItem)
        return null;
      DashStyle ds = DashStyle.Solid;
      switch (style)
      {
      case BorderStyle.DashDot:
        ds = DashStyle.DashDot;
        break;
      case BorderStyle.DashDotDot:
        ds = DashStyle.DashDotDot;
        break;
      case BorderStyle.Dashed:
        ds = DashStyle.Dash;
        break;
      case BorderStyle.Dotted:
        ds = DashStyle.Dot;
        break;
      case BorderStyle.Double:
        ds = DashStyle.Solid;
        break;
      }

      return new C1.FenleVel.LineDef(width.ToUnit(), C1.FenleVel.Utils.FromWpfColor(color), ds);
    }

    /// <summary>
    /// Underline maps to the underline flag and Overline to the strikeout flag. Bold and ExtraBold
    /// set bold while other weights stay regular, and only Italic adds italic.
    /// </summary>
    public static System.Drawing.Font CreateFont(FontRec font)
    {
      System.Drawing.FontStyle pfs = System.Drawing.FontStyle.Regular;
      switch (font.Decoration)
      {
      case TextDecoration.Underline:
        pfs |= System.Drawing.FontStyle.Underline;
        break;
      case TextDecoration.Overline:
        pfs |= System.Drawing.FontStyle.Strikeout;
        break;
      }
      if (font.Style == FontStyle.Italic)
        pfs |= System.Drawing.FontStyle.Italic;
      switch (font.Weight)
      {
      case FontWeight.Bold:
      case FontWeight.ExtraBold:
        pfs |= System.Drawing.FontStyle.Bold;
        break;
      }
      return new System.Drawing.Font(font.Family, font.Size, pfs);
    }

    /// <summary>
    /// A null size clears the property only when the default is not already null. A non-null size
    /// is stored only when its length differs from the default, so values equal to the default are
    /// never stored explicitly.
    /// </summary>
    public static void SetStyleSize(C1.FenleVel.Style style, int styleProp, ReportSize value)
    {
      if (value == null)
      {
        if (style.GetDefaultPropValue(styleProp) != null)
          style.SetPropValue(styleProp, null);
        return;
      }
      LengthBase lb = value.ToLength();
      if (!lb.Equals(style.GetDefaultPropValue(styleProp)))
        style.SetPropValue(styleProp, lb);
    }

    /// <summary>
    /// Applies the same default-aware rule as SetStyleSize to arbitrary values; the value's Equals
    /// decides, so boxed enums and numbers compare by value.
    /// </summary>
    public static void SetStyleProp(C1.FenleVel.Style style, int styleProp, object value)
    {
      if (styleProp < 0) // a property the style has no key for (StyleProps.BackgroundImageClip)
        return;
      if (value == null)
      {
        if (style.GetDefaultPropValue(styleProp) != null)
          style.SetPropValue(styleProp, null);
        return;
      }
      if (!value.Equals(style.GetDefaultPropValue(styleProp)))
        style.SetPropValue(styleProp, value);
    }

    /// <summary>
    /// A null break or an unlisted location does nothing, and Between only adds a warning. Start
    /// and End become column breaks before and after the object, and StartAndEnd sets both.
    /// </summary>
    public static void SetPageBreak(C1.FenleVel.RenderObject renderObject, ReportItem reportItem, PageBreak pageBreak)
    {
      if (pageBreak == null)
        return;
      switch (pageBreak.BreakLocation)
      {
      default:
        return;
      case BreakLocation.Between:
        reportItem.Report.AddWarning(reportItem, C1.FenleVel.Localization.Strings.FendaRioReportStrings.UnsupportedBreakLocation,
          pageBreak.BreakLocation,
          reportItem.GetType().Name
        );
        return;
      case BreakLocation.Start:
        renderObject.BreakBefore = BreakEnum.Column;
        return;
      case BreakLocation.End:
        renderObject.BreakAfter = BreakEnum.Column;
        return;
      case BreakLocation.StartAndEnd:
        renderObject.BreakBefore = BreakEnum.Column;
        renderObject.BreakAfter = BreakEnum.Column;
        return;
      }
    }

    /// <summary>
    /// Default and General align left like Left; any value not listed throws.
    /// </summary>
    public static void SetTextAlign(C1.FenleVel.Style style, TextAlign align)
    {
      switch (align)
      {
      case TextAlign.Center:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignHorz, C1.FenleVel.AlignHorzEnum.Center);
        return;
      case TextAlign.Default:
      case TextAlign.General:
      case TextAlign.Left:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignHorz, C1.FenleVel.AlignHorzEnum.Left);
        return;
      case TextAlign.Right:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignHorz, C1.FenleVel.AlignHorzEnum.Right);
        return;
      }
      throw new ShouldNeverBeHereException();
    }

    /// <summary>
    /// Default is treated as Top; unlisted values leave the alignment unchanged.
    /// </summary>
    public static void SetVerticalAlign(C1.FenleVel.Style style, VerticalAlign align)
    {
      switch (align)
      {
      default:
        return;
      case VerticalAlign.Default:
      case VerticalAlign.Top:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignVert, C1.FenleVel.AlignVertEnum.Top);
        return;
      case VerticalAlign.Middle:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignVert, C1.FenleVel.AlignVertEnum.Center);
        return;
      case VerticalAlign.Bottom:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignVert, C1.FenleVel.AlignVertEnum.Bottom);
        return;
      }
    }

    /// <summary>
    /// Vertical text is rotated 270 degrees, and its vertical alignment is swapped: Top or Default
    /// becomes Bottom, Bottom becomes Top, and Middle keeps the alignment already set. Horizontal
    /// and Default do nothing, and other modes throw.
    /// </summary>
    public static void SetWritingMode(WritingMode writingMode, VerticalAlign verticalAlign, C1.FenleVel.Style style)
    {
      switch (writingMode)
      {
      case WritingMode.Default:
      case WritingMode.Horizontal:
        return;
      case WritingMode.Vertical:
        SetStyleProp(style, C1.FenleVel.Style.StyleProps.TextAngle, 270f);
        switch (verticalAlign)
        {
        case VerticalAlign.Default:
        case VerticalAlign.Top:
          SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignVert, C1.FenleVel.AlignVertEnum.Bottom);
          return;
        case VerticalAlign.Bottom:
          SetStyleProp(style, C1.FenleVel.Style.StyleProps.AlignVert, C1.FenleVel.AlignVertEnum.Top);
          return;
        }
        return;
      }
      throw new ShouldNeverBeHereException();
    }

    /// <summary>
    /// Keep-together lets an object split only when it is too large to fit; otherwise it splits
    /// whenever needed. Both rules apply to both axes.
    /// </summary>
    public static void SetKeepTogether(C1.FenleVel.RenderObject renderObject, bool keepTogether)
    {
      if (keepTogether)
      {
        renderObject.SplitVertBehavior = SplitBehaviorEnum.SplitIfLarge;
        renderObject.SplitHorzBehavior = SplitBehaviorEnum.SplitIfLarge;
      }
      else
      {
        renderObject.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
        renderObject.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
      }
    }
    #endregion
  }
  #endregion
}
