/*
 * Models a report text box and renders it into a document object picked by its content: a
 * RenderEmpty for no paragraphs or one paragraph without runs, a RenderText for one paragraph with
 * one run, a RenderParagraph for one paragraph with several runs, and a RenderArea of
 * RenderParagraphs for two or more paragraphs. Each render path returns a style record of
 * evaluated style values, which InternalRender turns into a shared style through StyleCache. Only
 * the first run of the first paragraph may take a value already stored in the script context for
 * this text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using RenderParagraph = C1.FenleVel.RenderParagraph;

namespace C1.FendaRio.Rdl2008
{
  [C1ClassSerialization(true)]
  public class Textbox : ReportItem, IValueReportItem
  {
    /// <summary>
    /// Each default sets both a field's initial value and the value given in that field's
    /// DefaultValue attribute, so the two stay in step.
    /// </summary>
    private const bool c_DefCanGrow = false;
    private const bool c_DefCanShrink = false;
    private const bool c_DefKeepTogether = true;
    private const DataElementStyle c_DefDataElementStyle = DataElementStyle.Auto;

    [XmlElement("CanGrow")]
    [DefaultValue(c_DefCanGrow)]
    private bool _canGrow = c_DefCanGrow;

    [XmlElement("CanShrink")]
    [DefaultValue(c_DefCanShrink)]
    private bool _canShrink = c_DefCanShrink;

    [XmlElement("HideDuplicates")]
    private string _hideDuplicates;

    [XmlElement("ToggleImage")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private ToggleImage _toggleImage;

    [XmlElement("UserSort")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private UserSort _userSort;

    [XmlElement("DataElementStyle")]
    [DefaultValue(c_DefDataElementStyle)]
    private DataElementStyle _dataElementStyle = DataElementStyle.Auto;

    [XmlElement("KeepTogether")]
    [DefaultValue(c_DefKeepTogether)]
    private bool _keepTogether = c_DefKeepTogether;

    [XmlElement("Paragraphs")]
    [C1TypeSerialization(C1TypeSerializationEnum.Content)]
    private Paragraphs _paragraphs;

    #region Constructors

    /// <summary>
    /// All three sub-objects are created here and never reassigned, so ToggleImage, UserSort and
    /// Paragraphs never return null; the Paragraphs collection gets this text box as its owner.
    /// </summary>
    public Textbox()
    {
      _toggleImage = new ToggleImage();
      _userSort = new UserSort();
      _paragraphs = new Paragraphs(this);
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Follows the ShouldSerialize&lt;Member&gt; naming pattern and defers to the toggle image's
    /// own ShouldSerialize to decide whether its element is written; ShouldSerializeUserSort below
    /// does the same for the user sort.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
#pragma warning disable CS3004
    private bool ShouldSerializeToggleImage()
#pragma warning restore CS3004
    {
      return _toggleImage.ShouldSerialize();
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
#pragma warning disable CS3004
    private bool ShouldSerializeUserSort()
#pragma warning restore CS3004
    {
      return _userSort.ShouldSerialize();
    }

    /// <summary>
    /// The base part is always copied, the Textbox fields only when source is a Textbox.
    /// Sub-objects are copied into this instance's existing objects, so references handed out
    /// earlier stay valid.
    /// </summary>
    public override void AssignFrom(ReportElement source)
    {
      base.AssignFrom(source);
      Textbox textbox = source as Textbox;
      if (textbox != null)
      {
        _canGrow = textbox._canGrow;
        _canShrink = textbox._canShrink;
        _hideDuplicates = textbox._hideDuplicates;
        _toggleImage.AssignFrom(textbox._toggleImage);
        _userSort.AssignFrom(textbox._userSort);
        _dataElementStyle = textbox._dataElementStyle;
        _keepTogether = textbox._keepTogether;
        _paragraphs.AssignFrom(textbox._paragraphs);
      }
    }

    #endregion

    #region ScriptHostOwner

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
    {
      base.ScriptHostOwnerGetChildren(children);

      // Paragraphs
      foreach (Paragraph paragraph in _paragraphs)
      {
        children.Add(paragraph);
      }
    }

    /// <summary>
    /// Returns the display text of a run and passes its raw value out through value. When isFirst
    /// is true and the context already holds a value for this text box, that value is used and the
    /// run is not evaluated; otherwise the run is evaluated. A null value gives an empty string, a
    /// run style without a format gives value.ToString(), and any other format goes through Visual
    /// Basic's Strings.Format.
    /// </summary>
    private string GetTextRunText(TextRun textRun, bool isFirst, out object value)
    {
      if (!isFirst || !CurrentContext.GetReportItemValue(this, out value))
      {
        textRun.GetValue(CurrentContext, out value);
      }

      if (value == null)
      {
        return string.Empty;
      }

      string format = textRun.Style.GetFormat(CurrentContext);

      if (string.IsNullOrEmpty(format))
      {
        return value.ToString();
      }

      return Microsoft.VisualBasic.Strings.Format(value, format);
    }

    #endregion

    #region Rendering.

    /// <summary>
    /// Used when there is nothing to show; the empty object still gets the box's base style
    /// settings and padding through TextboxStyleRec.
    /// </summary>
    private TextboxRenderResult RenderAsRenderEmpty()
    {
      var result = new TextboxRenderResult();
      C1.FenleVel.RenderEmpty renderTextbox = new C1.FenleVel.RenderEmpty(Doc);
      result.RenderObject = renderTextbox;
      // Create StyleRec
      TextboxStyleRec styleRec = new TextboxStyleRec(Style, CurrentContext);
      result.StyleRec = styleRec;
      return result;
    }

    /// <summary>
    /// Direction and alignment come from the paragraph style; an alignment of General or 0 is
    /// resolved by the value: a number such as 42 aligns Right, and anything IsNumber rejects, such
    /// as "abc", aligns Left.
    /// </summary>
    private void GetTextAlignDirection(Style style, object value, out TextDirection td, out TextAlign ta)
    {
      td = style.GetTextDirection(CurrentContext);
      ta = style.GetTextAlign(CurrentContext);
      if (ta == TextAlign.General || ta == (TextAlign)0x00)
      {
        if (C1.FenleVel.Utils.IsNumber(value))
        {
          ta = TextAlign.Right;
        }
        else
        {
          ta = TextAlign.Left;
        }
      }
    }

    /// <summary>
    /// Only called for one paragraph holding exactly one run. The run's font and color go into the
    /// RenderTextStyleRec together with the box and paragraph settings, so a single style carries
    /// box, paragraph and run settings.
    /// </summary>
    private TextboxRenderResult RenderAsRenderText()
    {
      var result = new TextboxRenderResult();

      Paragraph paragraph = _paragraphs[0];
      TextRun textRun = paragraph.TextRuns[0];

      // Render to a RenderText.
      C1.FenleVel.RenderText renderTextbox = new C1.FenleVel.RenderText(Doc);
      object value;
      renderTextbox.Text = GetTextRunText(textRun, true, out value);
      // UserData keeps the text box and the raw, unformatted value next to the rendered object.
      renderTextbox.UserData = new RenderObjectUserData(this, value);

      TextAlign textAlign;
      TextDirection direction;
      GetTextAlignDirection(paragraph.Style, value, out direction, out textAlign);
      // Create StyleRec
      RenderTextStyleRec styleRec = new RenderTextStyleRec(Style, textRun.Style, paragraph, CurrentContext, textAlign, direction);
      result.RenderObject = renderTextbox;
      result.StyleRec = styleRec;
      return result;
    }

    /// <summary>
    /// Only called for one paragraph with two or more runs: each run becomes a ParagraphText whose
    /// parent style comes from StyleCache for that run's TextRunStyleRec, and the first run's value
    /// sets the alignment and the UserData.
    /// </summary>
    private TextboxRenderResult RenderAsRenderParagraph()
    {
      var result = new TextboxRenderResult();

      Paragraph paragraph = _paragraphs[0];

      // Render to a RenderParagraph.
      C1.FenleVel.RenderParagraph renderParagraph = new RenderParagraph(Doc);

      object firstTextValue = null;
      for (int i = 0; i < paragraph.TextRuns.Count; i++)
      {
        TextRun textRun = paragraph.TextRuns[i];
        C1.FenleVel.ParagraphText paragraphText = new ParagraphText();
        object value;

        paragraphText.Text = GetTextRunText(textRun, (i == 0), out value);
        if (i == 0)
        {
          firstTextValue = value;
        }

        // Create StyleRec.
        TextRunStyleRec styleRec = new TextRunStyleRec(textRun.Style, CurrentContext);
        C1.FenleVel.Style style = StyleCache.GetStyle(styleRec);
        paragraphText.Style.Parents = style;

        renderParagraph.Content.Add(paragraphText);
      }

      renderParagraph.UserData = new RenderObjectUserData(this, firstTextValue);

      TextAlign textAlign;
      TextDirection direction;
      GetTextAlignDirection(paragraph.Style, firstTextValue, out direction, out textAlign);
      // Create StyleRec
      var styleRenderParagraph = new RenderParagraphStyleRec(Style, paragraph, CurrentContext, textAlign, direction);
      result.RenderObject = renderParagraph;
      result.StyleRec = styleRenderParagraph;
      return result;
    }

    /// <summary>
    /// Used for two or more paragraphs: each becomes its own RenderParagraph child of one
    /// RenderArea. Horizontal or Default writing stacks blocks top to bottom; Vertical stacks them
    /// left to right and inserts each new paragraph at index 0, so with paragraphs p0, p1, p2 the
    /// children end as p2, p1, p0 and p0 sits rightmost.
    /// </summary>
    private TextboxRenderResult RenderAsRenderArea()
    {
      var result = new TextboxRenderResult();

      WritingMode writingMode = Style.GetWritingMode(CurrentContext);
      VerticalAlign verticalAlign = Style.GetVerticalAlign(CurrentContext);

      // Render to a RenderArea.
      C1.FenleVel.RenderArea renderTextbox = new C1.FenleVel.RenderArea(Doc);
      switch (writingMode)
      {
        case WritingMode.Default:
        case WritingMode.Horizontal:
          renderTextbox.Stacking = C1.FenleVel.StackingRulesEnum.BlockTopToBottom;
          break;
        case WritingMode.Vertical:
          renderTextbox.Stacking = C1.FenleVel.StackingRulesEnum.BlockLeftToRight;
          break;
      }

      object firstTextValue = null;
      for (int n = 0; n < _paragraphs.Count; n++)
      {
        Paragraph paragraph = _paragraphs[n];

        // Render to a RenderParagraph.
        C1.FenleVel.RenderParagraph renderParagraph = new RenderParagraph(Doc);
        renderParagraph.SplitHorzBehavior = C1.FenleVel.SplitBehaviorEnum.SplitIfNeeded;

        object firstParagraphValue = null;
        for (int i = 0; i < paragraph.TextRuns.Count; i++)
        {
          TextRun textRun = paragraph.TextRuns[i];
          C1.FenleVel.ParagraphText paragraphText = new ParagraphText();
          object value;

          // Only the first run of the first paragraph (n == 0 and i == 0) may use the value stored
          // in the context.
          string text = GetTextRunText(textRun, (n == 0 && i == 0), out value);
          // A paragraph made of a single run with empty text gets a line break as its text; with
          // two or more runs, empty texts stay empty.
          if(paragraph.TextRuns.Count == 1 && string.IsNullOrEmpty(text))
          {
            text = Environment.NewLine;
          }
          paragraphText.Text = text;
          // Each paragraph's first run value drives that paragraph's alignment; the very first one
          // also goes into the area's UserData.
          if (i == 0)
          {
            firstParagraphValue = value;
            if (n == 0)
            {
              firstTextValue = value;
            }
          }

          // Create StyleRec.
          TextRunStyleRec runStyleRec = new TextRunStyleRec(textRun.Style, CurrentContext);
          C1.FenleVel.Style style = StyleCache.GetStyle(runStyleRec);
          paragraphText.Style.Parents = style;

          renderParagraph.Content.Add(paragraphText);
        }

        TextAlign textAlign;
        TextDirection direction = TextDirection.LTR;
        GetTextAlignDirection(paragraph.Style, firstParagraphValue, out direction, out textAlign);
        // Create StyleRec
        var styleRenderParagraph = new ParagraphStyleRec(paragraph, CurrentContext, textAlign);
        // Assign style to render paragraph
        C1.FenleVel.Style paragraphStyle = StyleCache.GetStyle(styleRenderParagraph);
        renderParagraph.Style.Parents = paragraphStyle;

        // The box's writing mode and vertical alignment are also set on each paragraph's own
        // style.
        Utils.SetWritingMode(writingMode, verticalAlign, renderParagraph.Style);

        switch (writingMode)
        {
          case WritingMode.Default:
          case WritingMode.Horizontal:
            renderTextbox.Children.Add(renderParagraph);
            break;
          case WritingMode.Vertical:
            renderParagraph.Width = C1.FenleVel.Unit.Auto;
            renderTextbox.Children.Insert(0, renderParagraph);
            break;
        }
      }

      renderTextbox.UserData = new RenderObjectUserData(this, firstTextValue);

      // Create StyleRec
      TextboxStyleRec styleRec = new TextboxStyleRec(Style, CurrentContext);
      result.RenderObject = renderTextbox;
      result.StyleRec = styleRec;
      return result;
    }

    /// <summary>
    /// Picks the render path from the counts: for example one paragraph with three runs renders as
    /// a RenderParagraph, and two paragraphs render as a RenderArea even when their runs are empty.
    /// </summary>
    internal override RenderResult InternalRender(IProgressNotify progressNotify)
    {
      TextboxRenderResult result;
      if (_paragraphs.Count <= 0)
      {
        // No paragraphs, render as RenderEmpty.
        result = RenderAsRenderEmpty();
      }
      else if (_paragraphs.Count == 1)
      {
        if (_paragraphs[0].TextRuns.Count <= 0)
        {
          // No TextRuns, render as RenderEmpty.
          result = RenderAsRenderEmpty();
        }
        else if (_paragraphs[0].TextRuns.Count == 1)
        {
          result = RenderAsRenderText();
        }
        else
        {
          result = RenderAsRenderParagraph();
        }
      }

      else
      {
        result = RenderAsRenderArea();
      }

      // Equal style records map to one cached style, which becomes the parent of the render
      // object's style instead of being set on it directly.
      C1.FenleVel.Style style = StyleCache.GetStyle(result.StyleRec);
      result.RenderObject.Style.Parents = style;

      Utils.SetKeepTogether(result.RenderObject, _keepTogether);

      // CanGrow and CanShrink are handed on with the rendered object; keep-together was already
      // applied to it above.
      return new RenderResult(result.RenderObject, CanGrow, CanShrink, TablixBehavior.Textbox, FLRBehavior.Textbox);
    }

    /// <summary>
    /// Cache key for one run's style. All six fields take part in Equals and GetHashCode, but
    /// InitStyle applies only Font and Color, so language, calendar and numeral settings only split
    /// otherwise equal entries.
    /// </summary>
    private class TextRunStyleRec : StyleRecBase
    {
      public FontRec Font;
      public Color Color;
      public string Language;
      public Calendar Calendar;
      public string NumeralLanguage;
      public int NumeralVariant;

      public TextRunStyleRec(Style style, IScriptContext context)
      {
        Font = style.GetFont(context);
        Color = style.GetColor(context);
        Language = style.GetLanguage(context);
        Calendar = style.GetCalendar(context);
        NumeralLanguage = style.GetNumeralLanguage(context);
        NumeralVariant = style.GetNumeralVariant(context);
      }

      #region Overrides

      /// <summary>
      /// Combined by XOR; null and empty strings add nothing, so they hash alike even though
      /// string.Compare in Equals treats null and empty as different, which a hash allows.
      /// </summary>
      public override int GetHashCode()
      {
        int hash = Font.GetHashCode() ^ Color.GetHashCode();
        if (!string.IsNullOrEmpty(Language))
        {
          hash = hash ^ Language.GetHashCode();
        }
        hash = hash ^ (int)Calendar;
        if (!string.IsNullOrEmpty(NumeralLanguage))
        {
          hash ^= NumeralLanguage.GetHashCode();
        }
        hash ^= NumeralVariant;
        return hash;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is TextRunStyleRec))
        {
          return false;
        }

        TextRunStyleRec rec = (TextRunStyleRec)obj;
        return this.Font.Equals(rec.Font) && this.Color == rec.Color &&
          string.Compare(this.Language, rec.Language) == 0 && this.Calendar == rec.Calendar &&
          string.Compare(this.NumeralLanguage, rec.NumeralLanguage) == 0 && this.NumeralVariant == rec.NumeralVariant;
      }

      public override void InitStyle(C1.FenleVel.Style style)
      {
        style.Font = Utils.CreateFont(Font);
        style.TextColor = C1.FenleVel.Utils.FromWpfColor(Color);
      }

      #endregion Overrides
    }

    /// <summary>
    /// Cache key for a paragraph's alignment, line height, indents and spacing, each evaluated once
    /// at construction. LineHeight, LeftIndent and RightIndent are part of the key but are not
    /// applied by InitStyle.
    /// </summary>
    private class ParagraphStyleRec : StyleRecBase
    {
      public TextAlign TextAlign;
      public ReportSize LineHeight;
      public ReportSize LeftIndent;
      public ReportSize RightIndent;
      public ReportSize HangingIndent;
      public ReportSize SpaceBefore;
      public ReportSize SpaceAfter;

      public ParagraphStyleRec(Paragraph paragraph, IScriptContext context, TextAlign textAlign)
      {
        TextAlign = textAlign;
        LineHeight = paragraph.Style.GetLineHeight(context);
        // Each size is evaluated through the paragraph's script host with its own index and falls
        // back to ReportSize.Empty.
        LeftIndent = RdlReportScriptEngine.GetReportSize(this, paragraph.LeftIndent, context, paragraph.Host, 0, ReportSize.Empty);
        RightIndent = RdlReportScriptEngine.GetReportSize(this, paragraph.RightIndent, context, paragraph.Host, 1, ReportSize.Empty);
        HangingIndent = RdlReportScriptEngine.GetReportSize(this, paragraph.HangingIndent, context, paragraph.Host, 2, ReportSize.Empty);
        SpaceBefore = RdlReportScriptEngine.GetReportSize(this, paragraph.SpaceBefore, context, paragraph.Host, 3, ReportSize.Empty);
        SpaceAfter = RdlReportScriptEngine.GetReportSize(this, paragraph.SpaceAfter, context, paragraph.Host, 4, ReportSize.Empty);
      }

      #region Overrides

      public override int GetHashCode()
      {
        int hash = (int)TextAlign;
        // Null size fields are left out of the hash.
        if (LineHeight != null)
        {
          hash ^= LineHeight.GetHashCode();
        }
        if (LeftIndent != null)
        {
          hash ^= LeftIndent.GetHashCode();
        }
        if (RightIndent != null)
        {
          hash ^= RightIndent.GetHashCode();
        }
        if (HangingIndent != null)
        {
          hash = hash ^ HangingIndent.GetHashCode();
        }
        if (SpaceBefore != null)
        {
          hash ^= SpaceBefore.GetHashCode();
        }
        if (SpaceAfter != null)
        {
          hash ^= SpaceAfter.GetHashCode();
        }
        return hash;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is ParagraphStyleRec))
        {
          return false;
        }

        ParagraphStyleRec rec = (ParagraphStyleRec)obj;
        return
          this.TextAlign == rec.TextAlign &&
          this.LineHeight == rec.LineHeight &&
          this.LeftIndent == rec.LeftIndent &&
          this.RightIndent == rec.RightIndent &&
          this.HangingIndent == rec.HangingIndent &&
          this.SpaceBefore == rec.SpaceBefore &&
          this.SpaceAfter == rec.SpaceAfter;
      }

      public override void InitStyle(C1.FenleVel.Style style)
      {
        Utils.SetTextAlign(style, TextAlign);
        // we put the left and right indent on the item and adjust the padding accordingly
        // Hanging indent is a signed size in points that specifies the hanging indent size in points. 
        Utils.SetStyleSize(style, StylePropEnum.TextIndentPos, HangingIndent);
        // SpaceBefore and SpaceAfter become the top and bottom margins of the paragraph.
        Utils.SetStyleSize(style, StylePropEnum.MarginTop, SpaceBefore);
        Utils.SetStyleSize(style, StylePropEnum.MarginBottom, SpaceAfter);
      }

      #endregion
    }

    /// <summary>
    /// Style record for the whole box: the base record plus padding. SetPadding is virtual so
    /// RenderTextBaseStyleRec can widen the horizontal padding.
    /// </summary>
    private class TextboxStyleRec : ReportItemBackgroundStyleRec
    {
      public PaddingRec Padding;

      public TextboxStyleRec(Style style, IScriptContext context)
        : base(style, context)
      {
        Padding = style.GetPadding(context);
      }

      protected virtual void SetPadding(C1.FenleVel.Style style, PaddingRec padding)
      {
        Utils.SetStyleSize(style, StylePropEnum.PaddingLeft, Padding.Left);
        Utils.SetStyleSize(style, StylePropEnum.PaddingTop, Padding.Top);
        Utils.SetStyleSize(style, StylePropEnum.PaddingRight, Padding.Right);
        Utils.SetStyleSize(style, StylePropEnum.PaddingBottom, Padding.Bottom);
      }

      #region Overrides

      public override int GetHashCode()
      {
        return base.GetHashCode() ^ Padding.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        if (!(obj is TextboxStyleRec))
        {
          return false;
        }

        TextboxStyleRec rec = (TextboxStyleRec)obj;
        return base.Equals(obj) && Padding.Equals(rec.Padding);
      }

      public override void InitStyle(C1.FenleVel.Style style)
      {
        base.InitStyle(style);
        SetPadding(style, Padding);
      }

      #endregion Overrides
    }

    /// <summary>
    /// Record for a box with one paragraph, used by the RenderText and RenderParagraph paths: it
    /// adds the paragraph's settings, vertical alignment, text direction and writing mode to the
    /// box record.
    /// </summary>
    private class RenderTextBaseStyleRec : TextboxStyleRec
    {
      public ParagraphStyleRec ParagraphStyle;
      public TextDirection Direction;
      public WritingMode WritingMode;
      public VerticalAlign VerticalAlign;

      public RenderTextBaseStyleRec(Style style, Paragraph paragraph, IScriptContext context,
        TextAlign textAlign, TextDirection textDirection)
        : base(style, context)
      {
        ParagraphStyle = new ParagraphStyleRec(paragraph, context, textAlign);
        VerticalAlign = style.GetVerticalAlign(context);
        Direction = textDirection;
        WritingMode = style.GetWritingMode(context);
      }

      /// <summary>
      /// Left and right indents are folded into padding: a left padding of 2pt and a left indent of
      /// 10pt give the box a left padding of 12pt; top and bottom padding stay as given.
      /// </summary>
      protected override void SetPadding(C1.FenleVel.Style style, PaddingRec padding)
      {
        Utils.SetStyleSize(style, StylePropEnum.PaddingLeft, Padding.Left + ParagraphStyle.LeftIndent);
        Utils.SetStyleSize(style, StylePropEnum.PaddingTop, Padding.Top);
        Utils.SetStyleSize(style, StylePropEnum.PaddingRight, Padding.Right + ParagraphStyle.RightIndent);
        Utils.SetStyleSize(style, StylePropEnum.PaddingBottom, Padding.Bottom);
      }

      #region Overrides

      public override int GetHashCode()
      {
        return base.GetHashCode() ^ ParagraphStyle.GetHashCode() ^ (int)VerticalAlign ^ (int)Direction ^ (int)WritingMode;
      }

      public override bool Equals(object obj)
      {
        if (!(obj is RenderTextBaseStyleRec))
        {
          return false;
        }

        RenderTextBaseStyleRec rec = (RenderTextBaseStyleRec)obj;
        return base.Equals(obj) && ParagraphStyle.Equals(rec.ParagraphStyle) && VerticalAlign == rec.VerticalAlign && WritingMode == rec.WritingMode && Direction == rec.Direction;
      }

      /// <summary>
      /// Box settings and padding first, then the paragraph's alignment and spacing, then vertical
      /// alignment and writing mode.
      /// </summary>
      public override void InitStyle(C1.FenleVel.Style style)
      {
        base.InitStyle(style);
        ParagraphStyle.InitStyle(style);
        Utils.SetVerticalAlign(style, VerticalAlign);
        Utils.SetWritingMode(WritingMode, VerticalAlign, style);
      }

      #endregion Overrides
    }

    /// <summary>
    /// Adds no fields; unlike RenderTextStyleRec it leaves run fonts to each ParagraphText's own
    /// style.
    /// </summary>
    private class RenderParagraphStyleRec : RenderTextBaseStyleRec
    {
      public RenderParagraphStyleRec(Style style, Paragraph paragraph, IScriptContext context, TextAlign textAlign, TextDirection textDirection)
        : base(style, paragraph, context, textAlign, textDirection)
      {
      }
    }

    /// <summary>
    /// Adds the run's style to the key; InitStyle applies it after the base record, so the run's
    /// font and color are set on the same style as the box settings.
    /// </summary>
    private class RenderTextStyleRec : RenderTextBaseStyleRec
    {
      public TextRunStyleRec TextRunStyle;

      public RenderTextStyleRec(Style style, Style textRunStyle, Paragraph paragraph, IScriptContext context, TextAlign textAlign, TextDirection textDirection)
        : base(style, paragraph, context, textAlign, textDirection)
      {
        TextRunStyle = new TextRunStyleRec(textRunStyle, context);
      }

      #region Overrides

      public override int GetHashCode()
      {
        return base.GetHashCode() ^ TextRunStyle.GetHashCode();
      }

      public override bool Equals(object obj)
      {
        if (!(obj is RenderTextStyleRec))
        {
          return false;
        }

        RenderTextStyleRec rec = (RenderTextStyleRec)obj;
        return base.Equals(obj) && TextRunStyle.Equals(rec.TextRunStyle);
      }

      public override void InitStyle(C1.FenleVel.Style style)
      {
        base.InitStyle(style);
        TextRunStyle.InitStyle(style);
      }

      #endregion Overrides
    }

    /// <summary>
    /// Pairs a render object with its style record until InternalRender resolves the record through
    /// StyleCache.
    /// </summary>
    private struct TextboxRenderResult
    {
      public C1.FenleVel.RenderObject RenderObject;
      public TextboxStyleRec StyleRec;
    }

    #endregion

    #region Public Properties

    public bool CanGrow
    {
      get { return _canGrow; }
      set { _canGrow = value; }
    }

    public bool CanShrink
    {
      get { return _canShrink; }
      set { _canShrink = value; }
    }

    public string HideDuplicates
    {
      get { return _hideDuplicates; }
      set { _hideDuplicates = value; }
    }

    public ToggleImage ToggleImage
    {
      get { return _toggleImage; }
    }

    public UserSort UserSort
    {
      get { return _userSort; }
    }

    public DataElementStyle DataElementStyle
    {
      get { return _dataElementStyle; }
      set { _dataElementStyle = value; }
    }

    public bool KeepTogether
    {
      get { return _keepTogether; }
      set { _keepTogether = value; }
    }

    public Paragraphs Paragraphs
    {
      get { return _paragraphs; }
    }

    #endregion

    #region IValueReportItem interface

    string IValueReportItem.Name
    {
      get { return Name; }
    }

    /// <summary>
    /// Computes the text box's value from the first run of the first paragraph, without the stored
    /// context value that GetTextRunText may use. With no paragraphs, or no runs in the first
    /// paragraph, the value is null and the result is true; otherwise the result is the run's
    /// GetValue result.
    /// </summary>
    bool IValueReportItem.Calculate(IScriptContext context, out object value)
    {
      value = null;
      if (_paragraphs.Count <= 0)
      {
        return true;
      }

      Paragraph paragraph = _paragraphs[0];
      if (paragraph.TextRuns.Count <= 0)
      {
        return true;
      }

      object textRunValue = null;
      TextRun textRun = paragraph.TextRuns[0];
      bool ok = textRun.GetValue(context, out textRunValue);

      value = textRunValue;

      return ok;
    }

    #endregion
  }
}
