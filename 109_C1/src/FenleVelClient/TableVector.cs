using System;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the columns and rows of a table.
    /// </summary>
    [C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
    internal abstract class TableVector : IComparable, IStyleOwner, IDocumentLocation
    { 

    /// <summary>
    /// Bit flags stored together in m_flags and serialized as one "Flags" attribute; each must be a
    /// distinct power of two so that setting one never clears another.
    /// </summary>
    internal const int f_canSplit              = 0x0001;
    /// <summary>
    /// Stored inverted, so a zero flags value means visible; Visible negates it on both get and
    /// set.
    /// </summary>
    internal const int f_isHidden              = 0x0002;
    internal const int f_isSplittable          = 0x0004;
    internal const PageBreakBehaviorEnum PageBreakBehaviorDefault = PageBreakBehaviorEnum.Default;
    internal const TableSizingModeEnum TableSizingModeDefault = TableSizingModeEnum.Default;

    /// <summary>
    /// Auto is the default size, and ShouldSerializeSize skips writing it.
    /// </summary>
    [XmlAttribute("Size")]
    private Unit m_size = Unit.Auto;

    [C1.FenleVelClient.Serialization.C1ParentReference]
        private TableVectorCollection m_owner;	// the collection that owns me

    [XmlAttribute("Number")]
    private int m_ordinal;

    [XmlAttribute("Flags")]
    private int m_flags = 0;

    [C1.FenleVelClient.Serialization.C1ReferenceDest]
    [XmlElement("Style")]
    private Style m_style;
    [C1.FenleVelClient.Serialization.C1ReferenceDest]
    [XmlElement("SellaRex")]
    private Style m_sellaRex;

	/// <summary>
	/// The field is never initialized explicitly, so it starts as the enum's zero value;
	/// DefaultValue only affects serialization.
	/// </summary>
	[XmlAttribute("PageBreakBehavior")]
	[DefaultValue(PageBreakBehaviorEnum.Default)]
	private PageBreakBehaviorEnum m_pageBreakBehavior;
	
	[XmlAttribute("SizingMode")]
	[DefaultValue(TableSizingModeEnum.Default)]
	private TableSizingModeEnum m_sizingMode;

    internal TableVector() { }
    /// <summary>
    /// The ordinal is the vector's position in its collection and is shifted in place by
    /// InsertRange and RemoveRange through OrdinalInt.
    /// </summary>
    internal TableVector(TableVectorCollection owner, int ordinal)
    {
        this.m_owner = owner;
        this.m_ordinal = ordinal;
    }
	
    protected bool ShouldSerializeSize()
    {
        return !m_size.IsAuto;
    }

    protected bool ShouldSerializeStyle()
    {
        // A style is written only when fh() is false or it has children; otherwise the lazily
        // created style adds nothing and is omitted.
        return (this.m_style != null && (!this.m_style.fh() || this.m_style.ChildCount > 0));
    }
	
    protected bool ShouldSerializeSellaRex()
    {
        return (this.m_sellaRex != null && (!this.m_sellaRex.fh() || this.m_sellaRex.ChildCount > 0));
    }

    internal bool HasFlag(int v)
    {
        return g.b(this.m_flags, v);
    }

    internal void AssignFlag(int v, bool val)
    {
        g.d(ref this.m_flags, v, val);
    }
	
    /// <summary>
    /// Passes the styles of this vector to the specified document helper.
    /// </summary>
    internal void Resolve(C1PrintDocument.gt resolver)
    {
        if (this.m_style != null)
        {
            resolver.e(this.m_style);
        }
        if (this.m_sellaRex != null)
        {
            resolver.e(this.m_sellaRex);
        }
    }

    internal TableVectorCollection OwnerInt
    {
        get { return this.m_owner; }
        set { this.m_owner = value; }
    }

    internal int OrdinalInt
    {
        get { return this.m_ordinal; }
        set { this.m_ordinal = value; }
    }

    /// <summary>
    /// Copies the settings and styles of another vector, except its ordinal.
    /// </summary>
    /// <param name="source"></param>
    public virtual void Synchronize(TableVector source)
    {
        // Flags, size, modes and styles are copied; the ordinal and owner stay as they are, since
        // the target already sits at its own position.
        m_flags = source.m_flags;
        m_pageBreakBehavior = source.m_pageBreakBehavior;
        m_size = source.m_size;
        m_sizingMode = source.m_sizingMode;
        // styles
        if (source.m_style != null)
        {
            // Going through the Style getter creates the local style on demand before br copies
            // the source into it, so it is never shared with the source.
            this.Style.br(source.m_style);
        }
        else
        {
            // A source without a style clears ours, so a stale style is not left behind.
            this.m_style = null;
        }
        if (source.m_sellaRex != null)
        {
            this.SellaRex.br(source.m_sellaRex);
        }
        else
        {
            this.m_sellaRex = null;
        }
    }

    #region Public Properties ...
    /// <summary>
    /// Returns the <see cref="TableVectorCollection" /> object that owns this TableVector object. 
    /// </summary>
    /// <returns>A <see cref="TableVectorCollection" /> object.</returns>
    public TableVectorCollection Owner { get { return this.m_owner; } }

    /// <summary>
    /// Throws if the vector has no owner, for example one made by the parameterless constructor
    /// before its owner is set.
    /// </summary>
    public RenderTable Table { get { return (this.m_owner.Owner); } }

    /// <summary>Returns the zero-based index of the table vector in the
    /// <see cref="Owner" /> collection.</summary>
    /// <returns>An integer value.</returns>
    public int Ordinal { get { return this.m_ordinal; } }

    /// <summary>
    /// Gets the number of this vector, i.e. its offset within its containing collection.
    /// </summary>
    [Obsolete("Use Ordinal instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int Number { get { return this.m_ordinal; } }

    /// <summary>Gets or sets the size of a row or column using a <see cref="Unit"/> object .</summary>
    public Unit Size
    { 
        get { return this.m_size; } 
        set { this.m_size = value; } 
    }

    /// <summary>Gets or sets the page break behavior of the row or column.</summary>
    public PageBreakBehaviorEnum PageBreakBehavior
    { 
        get { return this.m_pageBreakBehavior; } 
        set { this.m_pageBreakBehavior = value; } 
    }

    /// <summary>Indicates whether the row or column can be split.</summary>
    public bool CanSplit 
    { 
        get { return HasFlag(f_canSplit); }
        set { AssignFlag(f_canSplit, value); }
    }

    /// <summary>
    /// Indicates whether the row or column is visible in a table.
    /// </summary>
    public bool Visible 
    {
        get { return !HasFlag(f_isHidden); }
        set { AssignFlag(f_isHidden, !value); }
    }

    /// <summary>Gets a style for the row or column of a table.</summary>
    public Style Style
    {
        get 
        {
            if (this.m_style == null)
            {
                // Created lazily with this vector as its owner, so reading Style on a bare vector
                // allocates a style that is then serialized only if it is non-trivial.
                this.m_style = Style.cm(this);
            }
            return m_style;
        }
    }

    /// <summary>
    /// Gets the style applied to cells of a column or row.
    /// </summary>
    public Style SellaRex
    {
        get
        {
            if (this.m_sellaRex == null)
            {
                this.m_sellaRex = Style.cm(this);
            }
            return m_sellaRex;
        }
    }

    /// <summary>
    /// Gets or sets the sizing mode of the row or column.
    /// </summary>
    public TableSizingModeEnum SizingMode
    {
        get { return m_sizingMode; }
        set { m_sizingMode = value; }
    }
    #endregion

    #region IComparable

    int IComparable.CompareTo(object obj)
    {
      TableVector m = obj as TableVector;
      if (m != null)
      {
          // Ordering is by ordinal alone; subtraction cannot overflow for the non-negative
          // ordinals used here.
          return this.m_ordinal - m.m_ordinal;
      }
      // A plain boxed int is accepted too, so a sorted list can be searched by ordinal; any other
      // type throws InvalidCastException.
      return this.m_ordinal - (int)obj;
    }

    #endregion IComparable

    #region IStyleOwner

    object IStyleOwner.eq(int id)
    {
      return null;  /* no styles here */
    }

    /// <summary>
    /// Inherited values come from the groups covering this ordinal, in the order r returns them;
    /// the first group that supplies the value wins.
    /// </summary>
    object IStyleOwner.eo(int id)
    {
        // look for specified style in all owning vector groups
        System.Collections.ArrayList grs = m_owner.Groups.r(this.m_ordinal);
        if (grs != null)
        {
            foreach (TableVectorGroup m in grs)
            {
                // look in local inherited style
                object val = m.Style.a4(id);
                if (val != null)
                {
                    return val;
                }
            }
        }

        return null;
    }

    object IStyleOwner.ep(int id)
    {
      return null;
    }

    Style IStyleOwner.Style
    { get { return this.Style; } }

    IStyleOwner IStyleOwner.AmbientParent
    { get { return Table; } }
    Dictionary IStyleOwner.Dictionary
    { get { return ((IStyleOwner)this.Table).Dictionary; } }
    EmbeddedFontCollection IStyleOwner.EmbeddedFonts
    { get { return ((IStyleOwner)this.Table).EmbeddedFonts; } }

    #endregion IStyleOwner
    }
}
