using C1.TorveRex.Reader;
using System.Collections.Generic;

/// <summary>
/// Class for outline object.
/// </summary>
internal class PdfOutlineItem : PdfObjectWrapper
{
    /// <summary>
    /// Collection of child outlines.
    /// </summary>
    private System.Collections.Generic.List<PdfOutlineItem> m_children;

    /// <summary>
    /// Next outline's reference object.
    /// </summary>
    private PdfObject m_nextVal = null;

    /// <summary>
    /// Title.
    /// </summary>
    private string m_title;

    /// <summary>
    /// Document destination for not external links.
    /// </summary>
    private PdfDestination m_dest = null;

    /// <summary>
    /// Action to apply for external links.
    /// </summary>
    private PdfAction m_action = null;

    /// <summary>
    /// Initializes outline object.
    /// </summary>
    /// <param name="pdfObj">PDF object of the outline item.</param>
    public PdfOutlineItem(PdfObject pdfObj)
        : this(pdfObj, new HashSet<PdfObject>())
    {
    }

    /// <summary>
    /// Initializes outline object.
    /// </summary>
    /// <param name="pdfObj">PDF object of the outline item.</param>
    /// <param name="visited">Outline objects already read in this outline.</param>
    private PdfOutlineItem(PdfObject pdfObj, HashSet<PdfObject> visited)
    {
        base.Source = pdfObj;
        visited.Add(pdfObj);
        this.m_children = new System.Collections.Generic.List<PdfOutlineItem>();
        PdfObject child = base.Source.GetObjectReference("/First");
        while (child != null && visited.Add(child))
        {
            PdfOutlineItem temp = new PdfOutlineItem(child, visited);
            this.m_children.Add(temp);
            child = temp.Document;
        }
        this.m_nextVal = base.Source.GetObjectReference("/Next");
        object title = PdfObject.Unwrap(base.Source.GetObject("/Title"));
        this.m_title = title is byte[] ? PdfDocument.TextString(base.Document.DecryptStringOrStreamByKey((byte[])title, base.Source.ObjectNumber, base.Source.GenerationNumber, base.Source.isEncrypted)) : title as string;
        if (base.Document.Security != null && this.m_title != null)
        {
            this.m_title = this.m_title.Trim(new[] { '\uFEFF' });
        }
        this.m_title = PdfDocument.AsString(this.m_title);
        Dictionary<string, object> action = base.Source.GetDictionary("/A");
        if (action != null)
        {
            this.m_action = PdfAction.Create(base.Document, action);
        }
        else
        {
            this.m_dest = PdfDestination.Resolve(base.Document, base.Source.GetObject("/Dest"));
        }
    }

    /// <summary>
    /// Gets next outline(in the current level) or returns null if there is no next outline.
    /// </summary>
    public new PdfObject Document
    {
        get
        {
            return this.m_nextVal;
        }
    }

    /// <summary>
    /// Action if exists.
    /// </summary>
    public new PdfAction Source
    {
        get { return this.m_action; }
        set { this.m_action = value; }
    }

    /// <summary>
    /// Gets or sets the destination.
    /// </summary>
    public PdfDestination Destination
    {
        get { return this.m_dest; }
        set { this.m_dest = value; }
    }

    /// <summary>
    /// Gets or sets title.
    /// </summary>
    /// <remarks>
    /// setter is public and can be used to set title programmatically.
    /// </remarks>
    public string Title
    {
        get { return this.m_title; }
        set { this.m_title = value; }
    }

    /// <summary>
    /// Gets children of the outline.
    /// </summary>
    /// <remarks>
    /// If there are no children return empty collection(not null).
    /// </remarks>
    public List<PdfOutlineItem> Children
    {
        get { return this.m_children; }
    }
}
