using System;
using System.Collections;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Data
{
  /// <summary>
  /// Represents an abstract class that serves as the base class for schema objects.
  /// </summary>
  public abstract class SchemaBase : BaseComponent
  {
    private IComponent owner;
    private ArrayList defComponents = new ArrayList();

    /// <summary>
    /// Gets or sets the schema object used by this component.
    /// </summary>
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    [LocalizedCategory( "Schema" )]
    [Browsable( false )]
    public abstract C1.Data.SchemaObjects.Schema Schema
    {
      get;
      set;
    }

    /// <summary>
    /// Initializes a new instance of the SchemaBase class.
    /// </summary>
    protected SchemaBase()
    {
    }

    /// <summary>
    /// Initializes a new instance of the SchemaBase class.
    /// </summary>
    /// <param name="owner">An IComponent object to which this SchemaBase object is connected (the owner of this object).</param>
    [EditorBrowsable( EditorBrowsableState.Never )]
    protected SchemaBase( IComponent owner )
    {
      this.owner = owner;
    }

    internal void RegisterComponent( Component defComponent )
    {
      // Duplicates are ignored, so each component is held once.
      if (defComponents.IndexOf( defComponent ) == -1)
        defComponents.Add( defComponent );
    }

    internal void UnregisterComponent( Component defComponent )
    {
      if (defComponents.IndexOf( defComponent ) != -1)
        defComponents.Remove( defComponent );
    }

    /// <summary>
    /// Returns the first registered table logic whose Table matches, or null.
    /// </summary>
    internal C1TableLogic FindTableLogic( string tableName )
    {
      foreach (Component component in defComponents)
      {
        C1TableLogic intTable = component as C1TableLogic;
        if ((intTable != null) && (intTable.Table == tableName))
          return intTable;
      }
      return null;
    }

    internal C1DataSetLogic FindDataSetLogic( string dataSetName )
    {
      foreach (Component component in defComponents)
      {
        C1DataSetLogic intSet = component as C1DataSetLogic;
        if ((intSet != null) && (intSet.DataSetDef == dataSetName))
          return intSet;
      }
      return null;
    }

    internal ICollection DefComponents
    {
      get { return defComponents; }
    }

    internal bool InDesignMode
    {
      get
      {
        // Also counts as design mode when the owner component is sited in a designer, even if this
        // component itself is not.
        if (DesignMode)
          return true;
        if ((owner == null) || (owner.Site == null))
          return false;
        return owner.Site.DesignMode;
      }
    }

    /// <summary>
    /// Gets an IComponent object to which this SchemaBase object is connected (the owner of this object).
    /// </summary>
    protected internal IComponent Owner
    {
      get { return owner; }
    }
  }
}
