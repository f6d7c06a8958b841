/*
 * Describes one footer cell: the source column (by index or, failing that, by property name), a
 * caption, and either an aggregate function or a free expression with flags. Each setter stores a
 * new value only when it differs from the old one, then calls bh on the attached View if there is
 * one. The two read-only helpers give the precedence rules: a column index overrides the property
 * name, and an aggregate overrides the expression.
 */
namespace C1.Win.BrateTra
{
  [System.ComponentModel.TypeConverterAttribute(typeof(C1.Win.BrateTra.Util.DisablePropConverter))]
  public class AggregateDefinition
  {
    /// <summary>
    /// -1 means no column index is set, and PropertyName is used instead.
    /// </summary>
    private int m_col = -1;
    private string m_caption = "";
    private string m_name = "";
    private string m_expression = "";
    private C1.Win.BrateTra.AggregateEnum m_aggregation;
    private C1.Win.BrateTra.AggregateFlags m_aggregateFlags = C1.Win.BrateTra.AggregateFlags.ExcludeNodes;

    /// <summary>
    /// Hidden from the designer and never serialized; FooterDescription assigns it whenever its
    /// Grid or its aggregate collection changes.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public C1.Win.BrateTra.BrateTraBase View { get; set; }

    [C1Description("FootersAggregateDefPropName", "Gets or sets the name of column should be used. It is used if Column property is not filled (equals -1).")]
    [C1Category("Column")]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string PropertyName
    {
      get
      {
        // A stored null is reported as an empty string.
        return m_name ?? "";
      }

      set
      {
        // The inequality check keeps repeated assignments of the same value from calling bh again.
        if (m_name != value)
        {
          m_name = value;
          View?.bh();
        }
      }
    }

    /// <summary>
    /// True for any index of 0 or more. For example, Column 2 gives true and the default -1 gives
    /// false.
    /// </summary>
    internal bool IsPropertyNameReadOnly()
    {
      return Column > -1;
    }

    [C1Description("FootersAggregateDefColumn", "Gets or sets the index of column should be used.")]
    [C1Category("Column")]
    [System.ComponentModel.DefaultValueAttribute(-1)]
    public int Column
    {
      get
      {
        return m_col;
      }

      set
      {
        if (m_col != value)
        {
          m_col = value;
          View?.bh();
        }
      }
    }

    [C1Description("FootersAggregateDefCaption", "Gets or sets a caption for the cell.")]
    [C1Category("Data")]
    [System.ComponentModel.DefaultValueAttribute("")]
    public string Caption
    {
      get
      {
        return m_caption ?? "";
      }

      set
      {
        if (m_caption != value)
        {
          m_caption = value;
          View?.bh();
        }
      }
    }

    [C1Description("FootersAggregateDefAggregate", "Gets or sets an aggregate for the cell.")]
    [C1Category("Data")]
    [System.ComponentModel.DefaultValueAttribute(C1.Win.BrateTra.AggregateEnum.None)]
    public C1.Win.BrateTra.AggregateEnum Aggregate
    {
      get
      {
        return m_aggregation;
      }

      set
      {
        if (m_aggregation != value)
        {
          m_aggregation = value;
          View?.bh();
        }
      }
    }

    [C1Description("FootersAggregateDefAggregateFlags", "Gets or sets the aggregate flags for the cell.")]
    [C1Category("Data")]
    [System.ComponentModel.DefaultValueAttribute(C1.Win.BrateTra.AggregateFlags.ExcludeNodes)]
    public C1.Win.BrateTra.AggregateFlags AggregateFlags
    {
      get
      {
        return m_aggregateFlags;
      }

      set
      {
        if (m_aggregateFlags != value)
        {
          m_aggregateFlags = value;
          View?.bh();
        }
      }
    }

    [C1Description("FootersAggregateDefExpression", "Gets or sets en expression for the cell. It is used if the Aggregate property is not set (equals AggregateEnum.None).")]
    [C1Category("Data")]
    [System.ComponentModel.DefaultValueAttribute("")]
    [System.ComponentModel.BrowsableAttribute(true)]
    [System.ComponentModel.EditorAttribute(typeof(ExpressionUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public string Expression
    {
      get
      {
        // Unlike Caption and PropertyName, this getter returns the stored value as is, with no
        // null-to-empty substitution.
        return m_expression;
      }

      set
      {
        if (m_expression != value)
        {
          m_expression = value;
          View?.bh();
        }
      }
    }

    internal bool IsExpressionReadOnly()
    {
      // Any aggregate other than None locks the expression, so Expression only matters while
      // Aggregate is None.
      return Aggregate != C1.Win.BrateTra.AggregateEnum.None;
    }
  }
}
