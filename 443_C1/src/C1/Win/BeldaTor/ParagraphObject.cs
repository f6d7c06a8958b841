using System;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Represents an object inside <see cref="RenderParagraph" /> - either text or an inline container.
  /// </summary>
  public abstract class ParagraphObject : DocumentObject
  {
    private String _toolTip;
    private C1Hyperlink _hyperlink;

    /// <summary>
    /// Number of text positions the object takes in the paragraph.
    /// </summary>
    protected internal abstract int TextContentLength { get; }
    protected internal abstract string TextContent { get; }

    /// <summary>
    /// Assigns the properties from the source to this object.
    /// </summary>
    /// <param name="source">Source object.</param>
    public override void AssignFrom(object source)
    {
      // Hyperlink is cloned so the copy never shares it with the source; the tooltip string is
      // shared.
      ParagraphObject po = source as ParagraphObject;
      if (po != null)
      {
        _toolTip = po._toolTip;
        if (po._hyperlink == null)
          _hyperlink = null;
        else
          _hyperlink = po._hyperlink.Clone();
      }
    }

    /// <summary>
    /// Gets or sets a hyperlink object.
    /// </summary>
    public C1Hyperlink Hyperlink
    {
      get { return _hyperlink; }
      set { _hyperlink = value; }
    }

    /// <summary>
    /// Gets or sets tooltip text.
    /// </summary>
    public String ToolTip
    {
      get { return _toolTip; }
      set { _toolTip = value; }
    }
  }

  /// <summary>
  /// Represents a container for textual cotent in <see cref="RenderParagraph"/>.
  /// </summary>
  public class ParagraphText : ParagraphObject
  {
    private string _text;

    /// <summary>
    /// Creates a new instance of <see cref="ParagraphText"/>.
    /// </summary>
    /// <returns>A new <see cref="ParagraphText"/> object.</returns>
    public override object CreateSame()
    {
      return new ParagraphText();
    }

    /// <summary>
    /// Assigns properties from the source.
    /// </summary>
    /// <param name="source">An instance of ParagraphText type to assign from.</param>
    public override void AssignFrom(object source)
    {
      // Base copies tooltip and hyperlink before the text.
      base.AssignFrom(source);
      ParagraphText pt = source as ParagraphText;
      if (pt != null)
      {
        _text = pt._text;
      }
    }

    protected internal override int TextContentLength
    {
      get 
      {
        // A null text counts as zero length.
        if (_text != null)
          return _text.Length;
        else
          return 0;
      }
    }

    protected internal override string TextContent
    {
      get { return _text; }
    }

    /// <summary>
    /// Gets or sets paragraph text.
    /// </summary>
    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }
  }

  /// <summary>
  /// Represents a container for inline objects within <see cref="RenderParagraph"/>.
  /// </summary>
  public class ParagraphInlineContainer : ParagraphObject, IRenderObjectOwner
  {
    private RenderObject _content;

    /// <summary>
    /// Creates a new instance of <see cref="ParagraphInlineContainer"/> object.
    /// </summary>
    /// <returns>A new <see cref="ParagraphInlineContainer"/> object.</returns>
    public override object CreateSame()
    {
      return new ParagraphInlineContainer();
    }

    /// <summary>
    /// Assigns properties from the source.
    /// </summary>
    /// <param name="source">An instance of <see cref="ParagraphInlineContainer"/> type to assign from.</param>
    public override void AssignFrom(object source)
    {
      // Base copies tooltip and hyperlink before the content.
      base.AssignFrom(source);
      ParagraphInlineContainer pic = source as ParagraphInlineContainer;
      if (pic != null)
      {
        if (pic._content == null)
          Content = null;
        else
          Content = (RenderObject)pic._content.Clone();
      }
    }

    protected internal override int TextContentLength
    {
      // An inline container takes exactly one text position.
      get { return 1; }
    }

    protected internal override string TextContent
    {
      // A one-character text stands for the inline object, matching its length of 1.
      get { return "A"; }
    }


    /// <summary>
    /// Gets or sets document object to display in this inline container.
    /// </summary>
    public RenderObject Content
    {
      get { return _content; }
      set 
      {
        // Assigning the same object again does nothing, so it is not detached and reattached.
        if (Object.ReferenceEquals(_content, value))
          return;

        // The old content is detached before the new one is attached, so it never keeps this as
        // owner.
        if (_content != null)
          _content.Owner = null;

        _content = value;

        if (_content != null)
          _content.Owner = this;
      }
    }
  }

  /// <summary>
  /// Represents collection of <see cref="ParagraphObject"/> objects - textual and object containers.
  /// </summary>
  public class ParagraphObjectCollection : DocumentObjectCollection<ParagraphObject>
  {
    protected override void SetOwner(object value)
    {
      // Only a RenderParagraph or null may own this collection; anything else throws
      // ArgumentException.
      if (value != null && !(value is RenderParagraph))
        throw new ArgumentException();
      base.SetOwner(value);
    }

    /// <summary>
    /// Gets or sets <see cref="RenderParagraph"/> type object,
    /// owning this colleciton.
    /// </summary>
    public new RenderParagraph Owner
    {
      // The cast holds because SetOwner lets only a RenderParagraph through.
      get { return (RenderParagraph)base.Owner; }
      internal set { base.Owner = value; }
    }
  }

  /// <summary>
  /// Represenst a collection of <see cref="RenderParagraph" /> types.
  /// </summary>
  public class RenderParagraphCollection : RenderObjectCollection<RenderParagraph>
  {
    /// <summary>
    /// Initializes a new instance of <see cref="RenderParagraphCollection"/> class.
    /// </summary>
    public RenderParagraphCollection()
    {
    }
  }
}
