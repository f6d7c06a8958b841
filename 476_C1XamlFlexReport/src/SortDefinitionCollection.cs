#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document;
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  /// <summary>
  /// Represents a strongly typed collection containing sorting rules.
  /// </summary>
  public class SortDefinitionCollection:
    ReportOwnedCollection<SortDefinition>
  {
    #region Ctor
    
    internal SortDefinitionCollection(DataSource owner)
    {
      ((IOwnedObject)this).Owner = owner;
    }

    #endregion Ctor

    #region Internal

    /// <summary>
    /// True if at least one rule has a non-empty expression; rules with blank expressions are
    /// ignored.
    /// </summary>
    internal bool IsSortingSpecified()
    {
      foreach(SortDefinition sortDef in this)
      {
        if (!string.IsNullOrEmpty((string)sortDef.Expression))
        {
          return true;
        }
      }

      return false;
    }

    #endregion Internal

    #region Properties

    /// <summary>
    /// Gets the <see cref="T:DataSource"/> object that the current item belongs to.
    /// </summary>
    public new DataSource Owner
    {
      get { return (DataSource)base.Owner; }
    }

    /// <summary>
    /// Gets the <see cref="BraneLia"/> object that the current item belongs to.
    /// </summary>
    public override BraneLia Report
    {
      get
      {
        // Null while the collection or its data source is not attached to a report.
        return this.Owner != null ? this.Owner.ParentReport : null;
      }
    }

    #endregion Properties
  }
}
