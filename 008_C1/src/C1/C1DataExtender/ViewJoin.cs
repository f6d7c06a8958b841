namespace C1.C1DataExtender
{
  using System;
  using System.ComponentModel;
  using System.Data;

  /// <summary>Represents a join relation.</summary>
  /// <remarks>The <see cref="ViewJoin"/> is also responsible for storing a <see cref="ViewNode"/> "child" node implisite with the join made.</remarks>
  public class ViewJoin
  {
    //------------------------------------
    private ViewNode parentNode;

    private ViewNode childNode;

    private DataRelation joinRelation;
    private string joinRelationName;
    //------------------------------------

    private JoinTypeEnum joinType = JoinTypeEnum.Outer; //Default join is "Outer"

    /// <summary>
    /// Stays null until DetectDirection finds the child table at one end of the relation.
    /// </summary>
    private Nullable<bool> isOneToMany = null; //Initially does not exist

    private JoinSemanticsEnum joinSemantics;
    //------------------------------------

    /// <summary>Initializes a new instance of the <see cref="ViewJoin"/> class using data retrieval relation and tables aliases as arguments.</summary>
    /// <param name="childRelation">Data retrieval relation.</param>
    /// <param name="childTable">Table on the child side of the join.</param>
    /// <param name="childTableAlias">Alias of the child table.</param>
    public ViewJoin(DataRelation childRelation, DataTable childTable, string childTableAlias)
    {
      joinRelation = childRelation;
      childNode = new ViewNode(childTable, null, this, childTableAlias);
      // Throws if the child table is neither end of the relation, and also when the relation is
      // null.
      DetectDirection();
      if (!isOneToMany.HasValue) 
        throw new ArgumentException("The specified relation doesn't correspond to specified child table.");
    }



    /// <summary>Initializes a new instance of the <see cref="ViewJoin"/> class using data retrieval relation as an argument.</summary>
    /// <param name="childRelation">Data retrieval relation.</param>
    /// <param name="childTable">Table on the child side of the join.</param>
    public ViewJoin(DataRelation childRelation, DataTable childTable) : this(childRelation, childTable, "")
    {
    }
    //------------------------------------

    /// <summary>Initializes a new instance of the <see cref="ViewJoin"/> class using data retrieval relation name and tables aliases as arguments.</summary>
    /// <param name="childRelationName">Name of the data retrieval relation.</param>
    /// <param name="childTableName">Name of the table on the child side of the join.</param>
    /// <param name="childTableAlias">Alias of the child table.</param>
    public ViewJoin(string childRelationName, string childTableName, string childTableAlias)
    {
      joinRelationName = childRelationName;
      // The relation and table are resolved by name later, so direction is not checked here.
      childNode = new ViewNode(null, childTableName, this, childTableAlias);
    }

    /// <summary>Initializes a new instance of the <see cref="ViewJoin"/> class using data retrieval relation name as an argument.</summary>
    /// <param name="childRelationName">Name of the data retrieval relation.</param>
    /// <param name="childTableName">Name of the table on the child side of the join.</param>
    public ViewJoin(string childRelationName, string childTableName) : this(childRelationName, childTableName, "")
    {
    }
    //------------------------------------

    /// <summary>Gets or sets <see cref="ViewNode"/> which is on parent side of join relation.</summary>
    /// <remarks>ParentNode becomes known after the host <see cref="ViewNode"/> was added to ViewModel.</remarks>
    public ViewNode ParentNode
    {
      get
      {
        return parentNode;
      }
      internal set
      {
        if (parentNode != value)
        {
          //"ViewJoin" vs "ViewNode" compatibility check
          if (JoinRelation != null && value != null && value.Table != null)
          {
            // For one-to-many, the parent node must hold the relation's parent table, otherwise
            // its child table. The check is skipped while that table is unbound.
            DataTable checkTable = IsOneToMany ? JoinRelation.ParentTable : JoinRelation.ChildTable;
            if (value.Table != checkTable)
            {
              throw new ArgumentException();
            }
          }
          //------------------------
          parentNode = value;
        }
      }
    }

    /// <summary>Gets <see cref="ViewNode"/> which is on child side of join relation.</summary>
    public ViewNode ChildNode
    {
      get
      {
        return childNode;
      }
    }
    //------------------------------------

    /// <summary>Gets or sets join type which defines if records retrieved from child node are read when needed or not.</summary>
    [DefaultValue(JoinTypeEnum.Outer)]
    public JoinTypeEnum JoinType
    {
      get
      {
        return joinType;
      }
      set
      {
        if (joinType != value)
        {
          joinType = value;
          RefreshParent();
        }
      }
    }
    //------------------------------------

    /// <summary>Gets data retrieval relation, which semantics this join is implied with.</summary>
    public DataRelation JoinRelation
    {
      get
      {
        return joinRelation;
      }
    }
    /// <summary>Gets name of <see cref="DataRelation"/> which is used as data retrieval relation.</summary>
    public string JoinRelationName
    {
      get
      {
        //Repair an empty name
        if (joinRelationName == null || joinRelationName.Trim() == "")
        {
          if (joinRelation != null)
          {
            joinRelationName = joinRelation.RelationName;
          }
          else
          {
            joinRelationName = "";
          }
        }
        return joinRelationName;
      }
    }
    //------------------------------------

    /// <summary>Gets data retrieval semantics of the <see cref="ViewJoin"/> regarding selection view model columns.</summary>
    public JoinSemanticsEnum JoinSemantics
    {
      get
      {
        return joinSemantics;
      }
      internal set
      {
        joinSemantics = value;
      }
    }
    //------------------------------------

    internal bool IsOneToMany
    {
      get
      {
        DetectDirection();
        // An unknown direction is reported as one-to-many, which makes the join main in
        // CountMainJoins.
        if (!isOneToMany.HasValue)
        {
          return true;
        }
        return isOneToMany.Value;
      }
    }
    //------------------------------------

    internal bool ResolveRelation(DataSet dataSet)
    {
      joinRelation = JoinRelationName != null ? dataSet.Relations[JoinRelationName] : null;
      // The direction is reset so the next IsOneToMany call recomputes it against the bound
      // tables.
      isOneToMany = null;
      return joinRelation != null;
    }

    internal void SetRelationName(string name)
    {
      bool nameChanged = joinRelationName != name;
      joinRelationName = name;
      // The relation is always cleared, but the view model is refreshed only if the name actually
      // changed.
      joinRelation = null;
      if (nameChanged)
      {
        RefreshParent();
      }
    }
    //------------------------------------

    private void RefreshParent()
    {
      if (ParentNode != null)
      {
        ParentNode.RefreshViewModel();
      }
    }

    private void InvalidateParent()
    {
      if (ParentNode != null)
      {
        ParentNode.InvalidateViewModel();
      }
    }

    private void DetectDirection()
    {
      // Once known, the direction is cached until ResolveRelation resets it.
      if (this.isOneToMany.HasValue || joinRelation == null)
      {
        return;
      }
      // The child side is tested first, so a self-relation counts as one-to-many.
      if (joinRelation.ChildTable == ChildNode.Table)
      {
        isOneToMany = true;
        return;
      }
      if (joinRelation.ParentTable == ChildNode.Table)
      {
        isOneToMany = false;
        return;
      }
    }
  }
}
