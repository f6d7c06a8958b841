/*
 * Models grid footers as a collection of footer descriptions, each with a caption and an
 * observable list of aggregate definitions. A change to FooterCollection assigns the owning grid
 * to every footer. A footer's Grid setter or a change to its aggregate list then assigns that grid
 * as the View of each aggregate. Changes at every level end in a call to the grid's bh, and a
 * non-empty footer collection switches Transposed off.
 */
namespace C1.Win.BrateTra
{
  public class FooterDescription
  {
    private int m_pos = -1;
    private string m_caption = "";
    private System.Collections.ObjectModel.ObservableCollection<C1.Win.BrateTra.AggregateDefinition> m_aggregates;
    /// <summary>
    /// Backing field for Grid.
    /// </summary>
    private C1.Win.BrateTra.BrateTraBase CaptionView;

    internal C1.Win.BrateTra.BrateTraBase Grid
    {
      get
      {
        return this.CaptionView;
      }

      set
      {
        // Aggregate views are reassigned only when the grid actually changes.
        if (this.CaptionView != value)
        {
          this.CaptionView = value;
          foreach (AggregateDefinition ad in m_aggregates)
          {
            ad.View = Grid;
          }
        }
      }
    }

    public FooterDescription()
    {
      m_aggregates = new System.Collections.ObjectModel.ObservableCollection<AggregateDefinition>();
      m_aggregates.CollectionChanged += AggregateCollectionChanged;
    }

    void AggregateCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Every add, remove or replace reassigns View on all aggregates, so a newly added definition
      // is linked to the grid before bh runs.
      foreach (AggregateDefinition ad in m_aggregates)
      {
        ad.View = Grid;
      }

      Grid?.bh();
    }

    [C1Description("FootersDescriptionCaption", "Get or sets a caption for the footer.")]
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
          Grid?.bh();
        }
      }
    }

    [C1Description("FootersDescriptionAggregates", "Gets the AggregateDefinition collection.")]
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
    public System.Collections.ObjectModel.ObservableCollection<C1.Win.BrateTra.AggregateDefinition> Aggregates
    {
      get
      {
        return m_aggregates;
      }
    }

    /// <summary>
    /// Follows the designer's ShouldSerialize naming pattern, so the aggregate list is written out
    /// only when it is not empty.
    /// </summary>
    private bool ShouldSerializeAggregates()
    {
      return m_aggregates.Count > 0;
    }

    /// <summary>
    /// Starts at -1; setting it calls nothing on the grid.
    /// </summary>
    internal int Position
    {
      get
      {
        return m_pos;
      }

      set
      {
        m_pos = value;
      }
    }
  }

  public class FooterCollection : System.Collections.ObjectModel.ObservableCollection<FooterDescription>
  {
    private C1.Win.BrateTra.BrateTraBase view;

    public FooterCollection(C1.Win.BrateTra.BrateTraBase view)
    {
      this.view = view;
    }

    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // The base call runs first, so collection subscribers see the change before Transposed is
      // reset and the grids are assigned.
      base.OnCollectionChanged(e);
      if (Count > 0 && view.Transposed)
      {
        view.Transposed = false;
      }

      // Every footer is reassigned the grid, including those already present, not only new ones.
      foreach (FooterDescription cf in this)
      {
        cf.Grid = view;
      }

      view?.bh();
    }
  }
}
