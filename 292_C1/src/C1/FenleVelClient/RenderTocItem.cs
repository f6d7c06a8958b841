using System;
using System.ComponentModel;
using App.Attributes;
using Reporting.Serialization;

namespace C1.FenleVelClient
{
 /// <summary>
 /// Represents a single item in the RenderToc.
 /// </summary>
 [ClassOnly]
 internal class RenderTocItem : RenderParagraph
 {
  /// <summary>
  /// Creates an instance of the RenderTocItem class.
  /// </summary>
  public RenderTocItem()
   : base()
  {
  }

  /// <summary>
  /// Creates an instance of the RenderTocItem class with specified RenderToc owner.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public RenderTocItem(RenderToc renderToc)
   : base(renderToc.Document)
  {
   // The item adds itself to the owner's children, so the caller must not add it again.
   renderToc.Children.Add(this);
  }

  /// <summary>
  /// Attaches this object to the specified parent; only a RenderToc is accepted.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected internal override void AttachToParent(RenderObject parent)
  {
   // The base attach runs before the parent type is checked, so the exception is thrown after the
   // attach has already happened.
   base.AttachToParent(parent);
   if (parent != null && !(parent is RenderToc))
    throw new Exception(string.Format("The [{0}] object can't be a parent for RenderTocItem. Only RenderToc " +
     "can contains the RenderTocItem.", parent.GetType().Name));
  }

  /// <summary>
  /// Gets the RenderToc object storing this item.
  /// </summary>
  public RenderToc RenderToc
  {
   get { return Parent as RenderToc; }
  }

  /// <summary>
  /// Returns true when content have text.
  /// </summary>
  override public bool HasText
  {
   get
   {
    // With page numbers shown, an item still counts as having text even when it has no content of
    // its own.
    return base.HasContent || (this.RenderToc != null && this.RenderToc.ShowPageNumbers);
   }
  }

  override public int TextLength
  {
   // Three characters are added to the base length for every item, whatever its content.
   get { return base.TextLength + "???".Length; }
  }

  /// <summary>
  /// Gets or sets the indentation level of item in the RenderToc object.
  /// </summary>
  public int Level
  {
   get
   {
    // No indent means level 1.
    object ind = Style.GetPropValue(RenderStylePropertyID.TextIndent, null);
    if (ind == null)
     return 1;

    // Both lengths are converted to inches at the document's creation DPI so that different units
    // compare correctly.
    LengthAbs levelSpacing = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
    double levelSpacingInInches = ColorComparer.UnitConverter(levelSpacing.Value, levelSpacing.Units, UnitTypeEnum.Inch,
     Document.CreationDpi, Document.CreationDpi);
    double indInInches = ColorComparer.UnitConverter(((LengthAbs)ind).Value, ((LengthAbs)ind).Units, UnitTypeEnum.Inch,
     Document.CreationDpi, Document.CreationDpi);
    // Zero or negative spacing returns level 1, which avoids dividing by it. For example, 0.5 in
    // spacing with a 1.2 in indent gives (int)2.4 + 1 = 3.
    if (indInInches < levelSpacingInInches || levelSpacingInInches <= 0)
     return 1;
    else
     return (int)(indInInches / levelSpacingInInches) + 1;
   }
   set
   {
    // Level 1 removes the indent instead of storing zero. Values below 1 fall to the else branch
    // and give zero or negative indents.
    if (value == 1)
     Style.SetPropValue(RenderStylePropertyID.TextIndent, null);
    else
    {
     // The indent is spacing × (level − 1) in the spacing's own units. For example, level 3 with
     // 0.5 in spacing gives 1.0 in.
     LengthAbs levelSpacing = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
     Style.SetPropValue(RenderStylePropertyID.TextIndent, new LengthAbs(
      (levelSpacing.Value * value) - levelSpacing.Value, levelSpacing.Units));
    }
   }
  }
 }
}
