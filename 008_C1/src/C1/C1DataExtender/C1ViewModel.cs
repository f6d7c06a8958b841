/*
 * Maintains a view definition over the DataSet of a DataSetOwner, and the definition can be driven
 * from either of two sources. One source is SQL SELECT text in DefinitionStatement, which is
 * parsed, resolved against the DataSet and loaded into a tree of ViewNode/ViewJoin objects plus
 * column definitions. The other is those objects edited directly, in which case BuildStatement
 * regenerates the SQL text from them. In both modes CheckConsistency binds tables and relations,
 * classifies joins as Main or Lookup, expands the defined columns into ColumnsEffective with
 * unique aliases and a primary key, and prepares the WHERE filter that EvaluateFilter runs per
 * row. BeginUpdate/EndUpdate nest through a counter: while it is positive, rebuild requests only
 * set pending flags, and the outermost EndUpdate performs one rebuild. DataSet change
 * notifications go through Revalidate, and every completed rebuild notifies the owner and raises
 * DefinitionChanged.
 */
namespace C1.C1DataExtender
{
  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Globalization;
  using System.Text;

  using C1.C1DataExtender.SqlDOM;

  /// <summary>
  /// An object that encapsulates SQL view definition.
  /// </summary>
  /// <remarks>
  /// C1ViewModel allows to create SQL queries selecting relational data inside a dataset.
  /// </remarks>
  public class C1ViewModel
  {
    /// <summary>
    /// Selects which side is authoritative. In Statement mode the SQL text is parsed and loaded
    /// into the node tree. In ViewModel mode the nodes and columns are the source, and Rebuild
    /// regenerates DefinitionStatement through BuildStatement.
    /// </summary>
    internal enum ManagementMode
    {
      Statement = 0,
      ViewModel = 1
    }
    //------------------------------------

    private readonly DataSetOwner owner;
    /// <summary>
    /// Holds either the text assigned through the setter or the text written directly by
    /// BuildStatement. BuildStatement bypasses the setter, so its output never triggers a re-parse.
    /// </summary>
    private string definitionStatement = "";
    /// <summary>
    /// Top of the ViewNode tree; the RootNode setter keeps this node's RootOfViewModel pointing
    /// back to this model.
    /// </summary>
    private ViewNode rootNode;

    /// <summary>
    /// Set when Rebuild is requested inside an update; EndUpdate prefers a pending full Rebuild
    /// over a pending RebuildEffective and then clears both flags.
    /// </summary>
    private bool rebuildPending;
    private bool rebuildEffectivePending;

    /// <summary>
    /// Nesting depth of BeginUpdate calls; InUpdate is true while it is above zero.
    /// </summary>
    private int updateCount;

    /// <summary>
    /// These three node collections are always marked stale together by MarkNodesStale at the start
    /// of every Rebuild.
    /// </summary>
    private readonly AllViewNodes2 allViewNodes;
    private readonly ActiveViewNodes mainViewNodes;
    private readonly ViewNodeFlattener innerJoinChildNodes;

    /// <summary>
    /// True only after CheckConsistency passes every step. While false, ColumnsEffective returns an
    /// empty collection, PrimaryKey returns null and HasFilter returns false.
    /// </summary>
    private bool isConsistent;

    /// <summary>
    /// Filled by BuildEffectiveColumns with the key columns of Main nodes; it is exposed only while
    /// the model is consistent.
    /// </summary>
    private ViewModelColumn[] primaryKey;

    private C1ViewModel.ManagementMode managedBy;

    /// <summary>
    /// Two stages of statement handling. Clearing the parsed flag also clears the resolved flag,
    /// and clearing the resolved flag in Statement mode clears consistency (see the property
    /// setters).
    /// </summary>
    private bool statementParsed;
    private bool statementSemanticsResolved;

    /// <summary>
    /// A single parse tree, reused for every parse of DefinitionStatement and then read by
    /// LoadFromStatement.
    /// </summary>
    private readonly ViewSelectQuery statementDom = new ViewSelectQuery();

    /// <summary>
    /// True while EnsureConsistency processes a statement. It stops BeginUpdate and Rebuild from
    /// switching ManagedBy to ViewModel while LoadFromStatement rebuilds nodes and columns.
    /// </summary>
    private bool processingStatement;

    /// <summary>
    /// Definitions as given by the user or loaded from the statement; columnsEffective holds their
    /// expansion into concrete bound columns.
    /// </summary>
    private readonly ViewModelColumnDefinitionCollection columnsDefined;
    private readonly ViewModelColumnEffectiveCollection columnsEffective;

    /// <summary>
    /// Runs the code generated from the filter tree against rows; whereTransformer holds that tree
    /// and produces the code.
    /// </summary>
    private readonly RowExpressionEvaluator whereEvaluator;

    private readonly ViewModelColumnResolver whereTransformer;

    /// <summary>
    /// Raw WHERE text; it is regenerated into the SQL by BuildStatement and parsed by BuildFilter
    /// in ViewModel mode.
    /// </summary>
    private string filterCondition;

    //------------------------------------

    private DefinitionChangedHandler definitionChanged;

    //------------------------------------

    internal C1ViewModel(DataSetOwner owner)
    {
      // A model without an owner cannot reach a DataSet, so construction fails at once.
      if (owner == null)
      {
        throw new ArgumentNullException();
      }
      this.owner = owner;
      // Each helper collection receives this model so it can read the node tree; none of them is
      // populated here.
      allViewNodes = new AllViewNodes2(this);
      mainViewNodes = new ActiveViewNodes(this);
      innerJoinChildNodes = new ViewNodeFlattener(this);
      columnsDefined = new ViewModelColumnDefinitionCollection(this);
      columnsEffective = new ViewModelColumnEffectiveCollection(this);
      whereEvaluator = new RowExpressionEvaluator();
      whereTransformer = new ViewModelColumnResolver(this);
    }

    //------------------------------------

    /// <summary>
    /// Gets or sets the SQL statement that defines view (SELECT statement).
    /// </summary>
    /// <remarks>
    /// Setting <b>DefinitionStatement</b> automatically sets <see cref="RootNode"/>
    /// and refreshes <see cref="ColumnsDefined"/>, <see cref="ColumnsEffective"/>
    /// and <see cref="FilterCondition"/> respectively.
    /// The SQL statement is parsed immediatelly when property value is set. 
    /// Syntax errors and references to non-existing entities prevent
    /// view model from becoming consistent.
    /// </remarks>
    internal string DefinitionStatement
    {
      get
      {
        return definitionStatement;
      }
      set
      {
        // Assignments made between BeginUpdate and EndUpdate are dropped, not deferred: the new
        // text is never stored.
        if (InUpdate)
        {
          return;
        }
        //------------------------
        string statement = NullHelper.c(value) ? "" : value;
        if (definitionStatement != statement)
        {
          definitionStatement = statement;
        }
        //------------------------
        ManagedBy = ManagementMode.Statement;
        // Runs even when the text is unchanged, because OnStatementChanged clears the parsed flag
        // and forces a fresh parse and load.
        OnStatementChanged();
      }
    }

    /// <summary>
    /// Gets or sets <see cref="ViewNode"/> representing FROM clause of the view in SQL statement built by DataExtender.
    /// </summary>
    /// <remarks>
    /// The supplied <see cref="ViewNode"/> must not be a child node and must not be used by another view model.<br/>
    /// <br/>
    /// It is also acceptable to set <b>null</b> value to this property; in that case all column definitions are removed
    /// and <see cref="ColumnsEffective"/> becomes empty.
    /// </remarks>
    public ViewNode RootNode
    {
      get
      {
        return rootNode;
      }
      set
      {
        if (rootNode != value)
        {
          // Rejects a node that is a join child (it has a ParentJoin) or is already the root of a
          // model. Assigning the current root again is filtered out by the equality test above.
          if (value != null && (value.ParentJoin != null || value.RootOfViewModel != null))
          {
            throw new ArgumentException("ViewNode is used in another C1ViewModel.");
          }
          //-------------------
          if (rootNode != null)
          {
            // Detaches the old root first so that it can later be attached to another model.
            rootNode.RootOfViewModel = null;
          }
          if (value != null)
          {
            value.RootOfViewModel = this;
          }
          rootNode = value;
          if (rootNode == null)
          {
            // With no root, every column definition is dropped; RemoveColumnsOf also calls
            // Rebuild, so the model is still rebuilt.
            RemoveColumnsOf(null);
          }
          else
          {
            Rebuild();
          }
        }
      }
    }

    /// <summary>
    /// Gets a collection storing definitions of view columns.
    /// </summary>
    /// <remarks>
    /// The columns are stored in the same order as they data rows will be fetched from SELECT request.
    /// </remarks>
    public ViewModelColumnDefinitionCollection ColumnsDefined
    {
      get
      {
        return columnsDefined;
      }
    }

    /// <summary>
    /// Gets a collection storing actual definitions of view columns.
    /// </summary>
    /// <remarks>
    /// The columns are stored in the same order as they data rows will be fetched from SELECT request.
    /// </remarks>
    public ViewModelColumnEffectiveCollection ColumnsEffective
    {
      get
      {
        if (!IsConsistent)
        {
          // Inconsistent models hand out a fresh empty collection, so changes to it never reach
          // the internal one; ColumnsEffectiveInternal bypasses this check.
          return new ViewModelColumnEffectiveCollection(this);
        }
        return columnsEffective;
      }
    }

    /// <summary>
    /// Gets or sets filter expression as in SQL WHERE statement.
    /// </summary>
    /// <remarks>
    /// The expression can contain names of <see cref="ViewNode"/> aliases and table names.
    /// Table names are to be escaped for using in WHERE statement as needed.
    /// </remarks>
    public string FilterCondition
    {
      get
      {
        return filterCondition;
      }
      set
      {
        if (filterCondition != value)
        {
          filterCondition = value;
          // Resets the transformer before rebuilding. Outside statement processing, Rebuild
          // switches management to ViewModel, so setting a filter from code makes the SQL text a
          // generated one.
          WhereExpressionTransformer.ClearState();
          Rebuild();
        }
      }
    }

    internal ViewModelColumnEffectiveCollection ColumnsEffectiveInternal
    {
      get
      {
        return columnsEffective;
      }
    }

    private ViewModelColumnResolver WhereExpressionTransformer
    {
      get
      {
        return whereTransformer;
      }
    }

    //------------------------------------

    /// <summary>
    /// Starts a series of associated operations to avoid redundant re-calculation.
    /// </summary>
    /// <remarks>Each BeginUpdate should be linked to EndUpdate by "try ... finally" structure.</remarks>
    public void BeginUpdate()
    {
      // The outermost BeginUpdate made outside statement processing makes the objects
      // authoritative; nested calls only deepen the count.
      if (updateCount == 0 && !processingStatement)
      {
        ManagedBy = ManagementMode.ViewModel;
      }
      updateCount++;
    }

    /// <summary>
    /// Finishes a series of associated operations to avoid redundant re-calculation, and immediatelly re-calculates view model.
    /// </summary>
    public void EndUpdate()
    {
      // An EndUpdate without a matching BeginUpdate is ignored rather than driving the counter
      // negative.
      if (updateCount > 0)
      {
        updateCount--;
        if (updateCount == 0)
        {
          // A full Rebuild already covers effective columns, so RebuildEffective runs only when no
          // full rebuild was requested.
          if (rebuildPending)
          {
            Rebuild();
          }
          else if (rebuildEffectivePending)
          {
            RebuildEffective();
          }
          rebuildPending = rebuildEffectivePending = false;
        }
      }
    }

    //------------------------------------

    /// <summary>Occurs when view model has been prepared.</summary>
    internal event DefinitionChangedHandler DefinitionChanged
    {
      add
      {
        definitionChanged += value;
      }
      remove
      {
        definitionChanged -= value;
      }
    }

    //------------------------------------

    internal void HandleColumnsChanged(CollectionChangeEventArgs e)
    {
      // Refresh always revalidates. An Add is handled only while the model is inconsistent. A
      // Remove is handled only when the model is consistent and the removed table, relation or
      // column is in use. Any other action is ignored.
      switch (e.Action)
      {
        case CollectionChangeAction.Refresh:
          Revalidate();
          break;
        case CollectionChangeAction.Add:
          if (!IsConsistent)
          {
            Revalidate();
          }
          break;
        case CollectionChangeAction.Remove:
          if (IsConsistent && IsUsed(e.Element))
          {
            Revalidate();
          }
          break;
      }
    }

    internal void HandleTableChanged(DataTable table, CollectionChangeEventArgs e)
    {
      // Any table change revalidates unconditionally; the table and the event arguments are not
      // inspected.
      Revalidate();
    }

    internal void OnDataStructureChanged()
    {
      Revalidate();
    }

    //------------------------------------

    internal void Rebuild()
    {
      // Cached node lists are invalidated even when the rebuild itself is deferred.
      MarkNodesStale();
      if (InUpdate)
      {
        rebuildPending = true;
        return;
      }
      // Outside statement processing, any rebuild makes the objects authoritative and re-runs the
      // whole consistency check.
      if (!processingStatement)
      {
        ManagedBy = ManagementMode.ViewModel;
        CheckConsistency();
      }
      if (ManagedBy == ManagementMode.ViewModel)
      {
        // In Statement mode the user's SQL text is kept as written and is not regenerated.
        BuildStatement();
      }
      // Structural rebuilds report OnStructureChanged and raise the event with false;
      // RebuildEffective uses OnBindingsChanged and true instead.
      ViewModelOwner.OnStructureChanged();
      OnDefinitionChanged(new FlagEventArgs(false));
    }

    internal void RebuildEffective()
    {
      // Effective columns are cleared at once, even when the rest of the work is deferred to
      // EndUpdate; CheckConsistency refills them.
      columnsEffective.Clear();
      if (InUpdate)
      {
        rebuildEffectivePending = true;
        return;
      }
      if (!processingStatement)
      {
        ManagedBy = ManagementMode.ViewModel;
        CheckConsistency();
      }
      if (ManagedBy == ManagementMode.ViewModel)
      {
        BuildStatement();
      }
      ViewModelOwner.OnBindingsChanged();
      OnDefinitionChanged(new FlagEventArgs(true));
    }

    //------------------------------------

    internal void RemoveColumnsOf(ViewNode node)
    {
      // The update bracket makes the Rebuild below, and any rebuild requested while columns are
      // removed, run once at the final EndUpdate.
      BeginUpdate();
      try
      {
        if (ColumnsDefined.Count != 0)
        {
          if (node == null)
          {
            ColumnsDefined.Clear();
          }
          else
          {
            //Remove all of column definitions relative to specified ViewNode and all of it descendants.
            Collection<ViewNode> removedViewNodes = new Collection<ViewNode>();
            AllViewNodes2.CollectNodes(node, removedViewNodes);
            foreach (ViewNode viewNode in removedViewNodes)
            {
              // Iterates backwards so that RemoveAt does not shift entries that have not yet been
              // visited.
              for (int i = ColumnsDefined.Count - 1; i >= 0; i--)
              {
                if (ColumnsDefined[i].ViewNode == viewNode)
                {
                  ColumnsDefined.RemoveAt(i);
                }
              }
              //Avoid annoying walking around the removedViewNodes
              if (ColumnsDefined.Count == 0)
              {
                break;
              }
            }
          }
        }
        //------------------------
        Rebuild();
      }
      finally
      {
        EndUpdate();
      }
    }

    //------------------------------------

    private void OnStatementChanged()
    {
      // Inside an update the new text is not parsed at all; the setter has already returned before
      // reaching here in that case.
      if (InUpdate)
      {
        return;
      }
      //------------------------
      IsStatementParsed = false;
      // With the parsed flag cleared, EnsureConsistency parses, resolves and reloads the statement
      // from scratch.
      EnsureConsistency();
    }

    private void Revalidate()
    {
      // In Statement mode only identifier resolution is redone, which reloads nodes and columns
      // against the current DataSet; text that is not yet parsed is left alone.
      if (ManagedBy == ManagementMode.Statement)
      {
        if (IsStatementParsed)
        {
          IsStatementSemanticsResolved = false;
          EnsureConsistency();
        }
      }
      else
      {
        // In ViewModel mode consistency is forced false and checked again; Rebuild then repeats
        // CheckConsistency and notifies listeners.
        IsConsistent = false;
        EnsureConsistency();
        Rebuild();
      }
    }

    internal bool IsConsistent
    {
      get
      {
        return isConsistent;
      }
      set
      {
        isConsistent = value;
      }
    }

    private RowExpressionEvaluator WhereExpressionEvaluator
    {
      get
      {
        return whereEvaluator;
      }
    }

    private void CheckConsistency()
    {
      // The short-circuit order matters. Tables and relations are bound before CountMainJoins
      // reads join directions, and CountMainJoins assigns JoinSemantics before column building
      // reads node semantics. BuildFilter comes last because FixReferences searches the effective
      // columns. The root may have at most one Main join.
      isConsistent = ViewModelOwner.DataSet != null && RootNode != null && ValidateViewNodes() && CountMainJoins(RootNode) < 2 && BuildEffectiveColumns() && BuildFilter();
    }

    //------------------------------------

    internal AllViewNodes2 AllViewNodes
    {
      get
      {
        return allViewNodes;
      }
    }

    internal ActiveViewNodes MainViewNodes
    {
      get
      {
        return mainViewNodes;
      }
    }

    internal ViewNodeFlattener UtmostInnerJoinChildNodes
    {
      get
      {
        return innerJoinChildNodes;
      }
    }

    internal ViewModelColumn[] PrimaryKey
    {
      get
      {
        return IsConsistent ? primaryKey : null;
      }
    }

    //------------------------------------

    internal bool HasFilter
    {
      get
      {
        // A consistent model whose transformer holds no tree has no filter, and EvaluateFilter
        // then accepts every row.
        return IsConsistent && WhereExpressionTransformer.OperandTree2 != null;
      }
    }

    internal EomOperandElement WhereExpressionTree
    {
      get
      {
        return WhereExpressionTransformer.OperandTree2;
      }
    }

    /// <summary>Determines whether specified row may be used in this view.</summary>
    /// <param name="row">Row to evaluate.</param>
    /// <param name="cultureInfo"><see cref="CultureInfo"/> to use when comparing the values.</param>
    /// <param name="ignoreCase">true to ignore case (m/M); othersie, false.</param>
    /// <returns>true if the row satisfies FilterCondition property filter clause, or if no filter was defined; otherwise, false.</returns>
    internal bool EvaluateFilter(ViewRowSet row, CultureInfo cultureInfo, bool ignoreCase)
    {
      // Without a filter the evaluator is never called and every row passes.
      return !HasFilter || WhereExpressionEvaluator.EvaluateBool(row, cultureInfo, ignoreCase);
    }

    //------------------------------------

    internal static ViewNode GetRootViewNode(ViewNode node)
    {
      if (node == null)
      {
        throw new ArgumentNullException();
      }
      //The highest used chain of inner joins origin
      ViewNode highestNode = node;
      // Climbs while the parent join is inner, stopping at the root or at the first outer join.
      // For A -inner-> B -outer-> C -inner-> D, starting at D gives C and starting at B gives A.
      while (highestNode.ParentJoin != null && highestNode.ParentJoin.ParentNode != null && highestNode.ParentJoin.JoinType == JoinTypeEnum.Inner)
      {
        highestNode = highestNode.ParentJoin.ParentNode;
      }
      return highestNode;
    }

    //------------------------------------

    internal DataSetOwner ViewModelOwner
    {
      get
      {
        return owner;
      }
    }

    //------------------------------------

    private bool InUpdate
    {
      get
      {
        return updateCount > 0;
      }
    }

    internal C1ViewModel.ManagementMode ManagedBy
    {
      get
      {
        return managedBy;
      }
      private set
      {
        managedBy = value;
      }
    }

    //--------------------------------------

    private bool IsStatementParsed
    {
      get
      {
        return statementParsed;
      }
      set
      {
        statementParsed = value;
        // Losing the parse also invalidates the resolution built on it.
        if (!value)
        {
          IsStatementSemanticsResolved = false;
        }
      }
    }

    private bool IsStatementSemanticsResolved
    {
      get
      {
        return statementSemanticsResolved;
      }
      set
      {
        statementSemanticsResolved = value;
        // In ViewModel mode resolution state does not affect consistency, because the statement is
        // not the source there.
        if (ManagedBy == ManagementMode.Statement && !value)
        {
          IsConsistent = false;
        }
      }
    }

    private ViewSelectQuery StatementDOM
    {
      get
      {
        return statementDom;
      }
    }

    //------------------------------------

    private int CountMainJoins(ViewNode node)
    {
      // Classifies joins bottom-up. A join is Main when its child subtree contains a Main join or
      // when the join itself is one-to-many; otherwise it is Lookup. The return value counts Main
      // joins directly under the node.
      if (node == null)
      {
        return 0;
      }
      int mainJoinsCount = 0;
      foreach (ViewJoin join in node.Joins)
      {
        int subTreeMainJoinCount = CountMainJoins(join.ChildNode);
        // For example, root T with a join to P (child-to-parent direction, so IsOneToMany is
        // false, and no deeper joins) gets Lookup, while a join to C, where C is the relation's
        // child table, gets Main, so 1 is returned.
        if (subTreeMainJoinCount == 0 && join.IsOneToMany)
        {
          subTreeMainJoinCount = 1;
        }
        if (subTreeMainJoinCount > 0)
        {
          join.JoinSemantics = JoinSemanticsEnum.Main;
          mainJoinsCount++;
        }
        else
        {
          join.JoinSemantics = JoinSemanticsEnum.Lookup;
        }
        // Stops at two, which is already enough for CheckConsistency to fail; joins after the
        // break keep their previous semantics. Only the count returned for the root is tested by
        // CheckConsistency.
        if (mainJoinsCount > 1)
        {
          break;
        }
      }
      return mainJoinsCount;
    }

    //------------------------------------

    #region Separate consistency members

    //"ViewNodes"

    private bool ValidateViewNodes()
    {
      // Two passes are used: every node table is bound before any relation is checked, because the
      // relation check compares against the tables of both joined nodes.
      AllViewNodes2 viewNodes = AllViewNodes;
      //Doesn't matter if table is null or is not of owner's database - it will become not null
      foreach (ViewNode viewNode in viewNodes)
      {
        if (!viewNode.BindTable(ViewModelOwner.DataSet))
        {
          return false;
        }
      }
      //------------------
      foreach (ViewNode viewNode in viewNodes)
      {
        ViewJoin viewJoin = viewNode.ParentJoin;
        if (viewJoin != null)
        {
          // ResolveRelation looks the relation up by name in the DataSet and resets the cached
          // direction, so IsOneToMany is detected again.
          if (!viewJoin.ResolveRelation(ViewModelOwner.DataSet))
          {
            return false;
          }
          //------------------
          DataRelation dataRel = viewJoin.JoinRelation;
          // Both ends of the relation must be among the two tables being joined, in either order.
          // For example, a relation between tables P and C cannot join P to a third table X.
          if (dataRel.ParentTable != viewJoin.ChildNode.Table && dataRel.ParentTable != viewJoin.ParentNode.Table
          || dataRel.ChildTable != viewJoin.ChildNode.Table && dataRel.ChildTable != viewJoin.ParentNode.Table)
          {
            return false;
          }
        }
      }
      return true;
    }

    //------------------------------------

    private bool BuildEffectiveColumns()
    {
      //"ColumnsEffective"
      columnsEffective.Clear();

      //------------------

      List<ViewModelColumn> viewNodeColumns = new List<ViewModelColumn>(ColumnsDefined.Count);

      //Automatic columns generation
      if (ColumnsDefined.Count == 0)
      {
        // With no definitions, every table of every node is expanded in full.
        if (!ExpandColumn(null, viewNodeColumns))
        {
          return false;
        }
      }
      else
      {
        foreach (ViewModelColumn viewColumn in ColumnsDefined)
        {
          if (!ExpandColumn(viewColumn, viewNodeColumns))
          {
            return false;
          }
        }
      }

      //------------------

      //"PrimaryKey"
      List<ViewModelColumn> viewPkColums = new List<ViewModelColumn>();

      foreach (ViewNode viewNode in AllViewNodes)
      {
        if (viewNode.NodeSemantics == JoinSemanticsEnum.Main)
        {
          // Key columns are collected only from nodes whose semantics are Main.
          foreach (DataColumn pkDataColumn in viewNode.Table.PrimaryKey)
          {

            //Check if PK column is from a foreign key
            ViewNode realViewNode;
            DataColumn realDataColumn;
            //------------------------------------
            bool pkForeign = C1ViewModel.TryResolveJoinedColumn(viewNode, pkDataColumn, out realViewNode, out realDataColumn);
            //A foreign key, when on master side, is not retrieved as effective column
            if (!pkForeign || realViewNode.NodeSemantics != JoinSemanticsEnum.Main)
            {
              //------------------------------------

              ViewModelColumn pkViewColumn = null;

              // When TryResolveJoinedColumn succeeds, the resolved node and column are used in
              // place of the key column itself.
              DataColumn lookupColumn = pkForeign ? realDataColumn : pkDataColumn;
              ViewNode lookupNode = pkForeign ? realViewNode : viewNode;

              //We search for a column bound to the same DataColumn
              foreach (ViewModelColumn viewColumn in viewNodeColumns)
              {
                // An effective column already bound to the same DataColumn is reused as the key
                // column.
                if (viewColumn.DataColumn == lookupColumn)
                {
                  pkViewColumn = viewColumn;
                  break;
                }
              }

              if (pkViewColumn == null)
              {
                // Otherwise the key column is appended to the effective list, after the defined
                // columns, so key columns always end up present in the view.
                pkViewColumn = new ViewModelColumn(lookupNode, lookupColumn);
                pkViewColumn.TryBindColumn();
                viewNodeColumns.Add(pkViewColumn);
              }

              viewPkColums.Add(pkViewColumn); //We can do this because PrimaryKey always goes after ColumnsEffective.
            }
          }
        }
      }

      // The array is sized to the collected count; it is empty when no Main node has key columns.
      primaryKey = new ViewModelColumn[viewPkColums.Count];
      viewPkColums.CopyTo(primaryKey);

      //------------------

      //"ViewModelDefinition.ColumnsEffectively" (View column names)
      Dictionary<string, ViewModelColumn> dict = new Dictionary<string, ViewModelColumn>(viewNodeColumns.Count);

      //Build views column alias names dictionary to avoid duplicates while generating "best look" column names for not aliased columns
      bool dupliExists = true;
      // Explicit aliases are registered first. The first repeated alias sets dupliExists to false,
      // which fails the whole build and leaves ColumnsEffective empty.
      foreach (ViewModelColumn column in viewNodeColumns)
      {
        if (!NullHelper.c(column.ColumnAlias))
        {
          if (dict.ContainsKey(column.ColumnAlias))
          {
            dupliExists = false;
            break;
          }
          else
          {
            dict.Add(column.ColumnAlias, column);
          }
        }
      }

      //------------------

      if (dupliExists)
      {
        foreach (ViewModelColumn column in viewNodeColumns)
        {
          // Aliases are generated only after all explicit ones are registered, so a generated name
          // never collides with an explicit alias. Dictionary comparison is case-sensitive, so ID
          // and id count as different names.
          if (NullHelper.c(column.ColumnAlias))
          {
            // Evaluation of alias names for default columns
            // If table column name is ambigous in own column list
            //  Create identifier by concatenating alias name of ViewNode corresponding to column table and column name
            //  If identifier is still ambigous, add unique integer postfix

            string name = column.DataColumnName;
            if (dict.ContainsKey(name))
            {
              // Example: nodes o and c both have an unaliased column ID. The first becomes ID; the
              // second finds ID taken and becomes c_ID. If c_ID is also taken, c_ID2, c_ID3 and so
              // on are tried until a free name is found.
              name = column.ViewNode.TableAlias + '_' + column.DataColumnName;
              if (dict.ContainsKey(name))
              {
                int i = 2;
                for (; dict.ContainsKey(name + i.ToString()); i++) ;
                name += i.ToString();
              }
            }
            //------------------

            column.SetColumnAlias(name);
            dict.Add(column.ColumnAlias, column);
          }
        }
      }

      //------------------

      if (dupliExists)
      {
        // The list must be in columnsEffective before expressions are processed, because
        // FixReferences searches that collection.
        foreach (ViewModelColumn column in viewNodeColumns)
        {
          columnsEffective.Add(column);
        }
      }
      //------------------


      if (dupliExists)
      {
        //------------------
        //Fix expression syntax tree operands to proper view column objects...
        foreach (ViewModelColumn column in columnsEffective)
        {
          if (column.IsCalculated)
          {
            column.ExpressionTransformer.GeneratedCode2 = ""; //The exact value doesn't matter at this part, so no need in using the value set by the user.

            bool emptyExpression;
            // In ViewModel mode the tree is rebuilt from ColumnExpression text through the
            // transformer. In Statement mode the tree already came from LoadFromStatement.
            if (this.ManagedBy == ManagementMode.ViewModel)
            {
              column.ExpressionTransformer.OperandTree2 = null;

              emptyExpression = NullHelper.c(column.ColumnExpression);
              if (!emptyExpression && !column.ExpressionTransformer.IsConfigured())
              {
                dupliExists = false;
                break;
              }
            }
            else
            {
              emptyExpression = column.ExpressionTree == null;
            }

            //Empty expression is a completely valid case
            if (!emptyExpression)
            {
              // Every column reference in the expression must match an effective column, or the
              // build fails.
              if (!FixReferences(column.ExpressionTree)) //Fix the references
              {
                dupliExists = false;
                break;
              }

              //Resolve...
              if (this.ManagedBy == ManagementMode.ViewModel && !column.ExpressionTree.ResolveOperandType(VdlLikeFunctions.Instance()))
              {
                dupliExists = false;
                break;
              }

              //Fix...
              if (!column.ExpressionTransformer.TryGenerateCode())
              {
                dupliExists = false;
                break;
              }
            }
          }
        }
        // On any failure the effective list is cleared, so no partially processed column set
        // remains visible.
        if (!dupliExists)
        {
          columnsEffective.Clear();
        }
      }

      return dupliExists;
    }

    /// <summary>
    /// Expands one definition into concrete bound columns, appended to result. A null definition
    /// means every node; a definition with no column information means every column of its node's
    /// table. Any binding failure aborts the whole expansion.
    /// </summary>
    private bool ExpandColumn(ViewModelColumn definition, List<ViewModelColumn> result)
    {
      if (definition == null)
      {
        foreach (ViewNode viewNode in AllViewNodes)
        {
          if (!ExpandColumn(new ViewModelColumn(viewNode), result))
          {
            return false;
          }
        }
      }
      else
      {
        //Switch by column type
        if (definition.IsCalculated)
        {
          // The Clone is used, so the later reference fixing works on a separate tree instance
          // rather than the definition's own.
          EomOperandElement exprTree = definition.ExpressionTree == null ? null : (EomOperandElement)definition.ExpressionTree.Clone();
          ViewModelColumn viewColFinal = new ViewModelColumn(exprTree, definition.ColumnExpression, definition.ColumnAlias);
          bool ok = viewColFinal.TryBindColumn();
          if (!ok)
            return false;
          result.Add(viewColFinal);
        }
        else if (definition.DataColumn != null || !NullHelper.c(definition.DataColumnName))
        {
          // A column is given either by DataColumn or by name; TryBindColumn must succeed against
          // the bound table.
          ViewModelColumn viewColFinal = new ViewModelColumn(definition.ViewNode, definition.DataColumn, definition.DataColumnName, definition.ColumnAlias);
          bool ok = viewColFinal.TryBindColumn();
          if (!ok)
            return false;
          //A column reached through a join is not added
          if (!IsJoinedColumn(viewColFinal))
          {
            result.Add(viewColFinal);
          }
        }
        else
        {
          //New ViewModelColumn(viewColumn.ViewNode) - Add all columns of the table
          foreach (DataColumn column in definition.ViewNode.Table.Columns)
          {
            if (!ExpandColumn(new ViewModelColumn(definition.ViewNode, column), result))
            {
              return false;
            }
          }
        }
      }
      return true;
    }

    private bool BuildFilter()
    {
      //"WhereExpressionTree", "WhereExpressionText"
      if (ManagedBy == ManagementMode.ViewModel)
      {
        WhereExpressionTransformer.OperandTree2 = null; //The exact value doesn't matter at this part, so no need in using the value set by the user.

        if (!NullHelper.c(filterCondition))
        {
          WhereExpressionTransformer.ExpressionText = filterCondition;
          if (!WhereExpressionTransformer.IsConfigured())
          {
            return false;
          }
        }
        else
        {
          //Resolving is not needed - exit
          return true;
        }
      }
      else
      {
        // In Statement mode the tree assigned by LoadFromStatement is used; with no tree there is
        // no filter to prepare.
        if (WhereExpressionTransformer.OperandTree2 == null)
        {
          //Resolving is not needed - exit
          return true;
        }
      }

      // The transformer reported success but produced no tree, which counts as failure.
      if (WhereExpressionTransformer.OperandTree2 == null)
      {
        return false;
      }

      if (!FixReferences(WhereExpressionTransformer.OperandTree2)) //Fix the references
      {
        return false;
      }

      // In ViewModel mode the filter must resolve to a bool-typed expression; a comparison passes,
      // while a bare numeric column does not.
      if (ManagedBy == ManagementMode.ViewModel && (
        !WhereExpressionTransformer.OperandTree2.ResolveOperandType(this.WhereExpressionEvaluator.GetSettings()) ||
        WhereExpressionTransformer.OperandTree2.OperandType != typeof(bool)))
      {
        return false;
      }

      //Re-evaluate filter using a tree during any ViewModel management
      if (WhereExpressionTransformer.TryGenerateCode())
      {
        // The generated code becomes the evaluator's text, which is what EvaluateFilter runs for
        // each row.
        WhereExpressionEvaluator.Text = WhereExpressionTransformer.GeneratedCode2;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Walks operations and function parameters recursively and binds each column reference to the
    /// effective column with the same ViewNode and DataColumn. Any other element kind passes
    /// unchanged.
    /// </summary>
    private bool FixReferences(EomOperandElement element)
    {
      if (element == null) return true;

      //Find out what this operand is...
      if (element is ViewModelColumnRef)
      {
        ViewModelColumnRef operand = (ViewModelColumnRef)element;
        if (operand.ModelColumn == null || !operand.ModelColumn.TryBindColumn()) return false;
        ViewModelColumn vc = null;
        ViewNode vn;
        DataColumn dc;
        if (!C1ViewModel.TryResolveJoinedColumn(operand.ModelColumn.ViewNode, operand.ModelColumn.DataColumn, out vn, out dc))
        {
          vn = operand.ModelColumn.ViewNode;
          dc = operand.ModelColumn.DataColumn;
        }
        foreach (ViewModelColumn c in columnsEffective)
        {
          if (c.ViewNode == vn && c.DataColumn == dc)
          {
            vc = c;
            break;
          }
        }
        // For example, a filter on o.Total fails when the effective columns hold only o.ID, even
        // though Total exists in the table.
        if (vc == null)
        {
          return false;
        }
        operand.AliasColumn = vc;
      }
      else if (element is EomOperation)
      {
        EomOperation operation = (EomOperation)element;
        if (!FixReferences(operation.Left)) return false;
        if (!FixReferences(operation.Right)) return false;
      }
      else if (element is EomFunctionCall)
      {
        EomFunctionCall function = (EomFunctionCall)element;
        foreach (EomOperandElement fop in function.Parameters)
        {
          if (!FixReferences(fop)) return false;
        }
      }
      return true;
    }
    #endregion Separate consistency members

    //------------------------------------

    //View model preparation

    private void MarkNodesStale()
    {
      // Forces all three node collections to recompute from the current tree the next time they
      // are read.
      AllViewNodes.MarkStale();
      MainViewNodes.MarkStale();
      UtmostInnerJoinChildNodes.MarkStale();
    }

    //------------------------------------

    private bool IsUsed(object element)
    {
      // At most one of these casts succeeds; any other element type is reported as unused.
      DataColumn dataColumn = element as DataColumn;
      DataTable dataTable = element as DataTable;
      DataRelation dataRelation = element as DataRelation;
      AllViewNodes2 viewNodes = AllViewNodes;

      if (dataTable != null)
      {
        foreach (ViewNode viewNode in viewNodes)
        {
          if (viewNode.Table == dataTable)
          {
            return true;
          }
        }
      }
      else if (dataRelation != null)
      {
        foreach (ViewNode viewNode in viewNodes)
        {
          if (viewNode.ParentJoin != null && viewNode.ParentJoin.JoinRelation == dataRelation)
          {
            return true;
          }
        }
      }
      else if (dataColumn != null)
      {
        // Reads the public ColumnsEffective, which is empty while inconsistent;
        // HandleColumnsChanged calls this only when the model is consistent.
        foreach (ViewModelColumn viewColumn in ColumnsEffective)
        {
          if (viewColumn.DataColumn == dataColumn)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Rebuilds the nodes, joins, column definitions and filter from the parsed statement. The
    /// update bracket defers every Rebuild triggered by these assignments until the final
    /// EndUpdate.
    /// </summary>
    private void LoadFromStatement()
    {
      BeginUpdate();
      try
      {
        // Setting the root to null clears all existing column definitions through RemoveColumnsOf.
        RootNode = null;

        WhereExpressionTransformer.ClearState();
        WhereExpressionEvaluator.Text = "";
        // The field is assigned rather than the property, so clearing the filter does not trigger
        // another Rebuild here.
        filterCondition = "";

        //Access parsed statement
        ViewSelectQuery domStatement = StatementDOM;

        SqlElementCollection<TableSource> tables = domStatement.FromClause.Tables;
        SqlElementCollection<RelationMapping> joins = domStatement.FromClause.Joins;

        SqlElementCollection<ColumnExpression2> selectColumns = domStatement.SelectClause.Columns;

        //First of all set up the view model hierarchy
        RootNode = new ViewNode(tables[0].Table, tables[0].GetAlias());

        // Maps each parsed table source to its node, so that joins, column references and filter
        // references can find their ViewNode.
        Dictionary<TableSource, ViewNode> table_node_dict = new Dictionary<TableSource, ViewNode>(tables.Count);
        table_node_dict.Add(tables[0], RootNode);

        foreach (RelationMapping join in joins)
        {
          // A join's parent must already be registered (the root or an earlier join); otherwise
          // the dictionary indexer throws KeyNotFoundException.
          ViewNode parentNode = table_node_dict[join.GetParentColumn()];
          ViewJoin vjoin = new ViewJoin(join.GetRelation(), join.GetChildColumn().Table, join.GetChildColumn().GetAlias());
          // Inner joins stay inner; every other join kind becomes an outer join.
          vjoin.JoinType = join.GetJoinKind() == global::JoinKind.Inner ? JoinTypeEnum.Inner : JoinTypeEnum.Outer;
          parentNode.Joins.Add(vjoin);
          //------------------
          table_node_dict.Add(join.GetChildColumn(), vjoin.ChildNode);
        }

        //--------------------

        //Now set up the column definitions
        foreach (ColumnExpression2 column in selectColumns)
        {
          ColumnKind type = column.GetKind();

          // A bare * clears the definitions and ignores the remaining select items; empty
          // definitions later mean that all columns are expanded automatically.
          if (type == ColumnKind.AllUsedTablesAllColumns)
          { 
            //All columns
            ColumnsDefined.Clear();
            break;
          }
          //----------------
          ViewNode viewNode = column.GetTableRef() == null ? null : table_node_dict[(TableSource)column.GetTableRef()];
          //------------------
          switch (type)
          {
          // table.* becomes a definition with only a node, which ExpandColumn turns into every
          // column of that table.
          case ColumnKind.TableNameAllColumns: //All columns of a table
            ColumnsDefined.Add(new ViewModelColumn(viewNode));
            break;
          case ColumnKind.NormalColumn: //Single column
            ColumnsDefined.Add(new ViewModelColumn(viewNode, column.GetName(), column.GetAlias()));
            break;
          case ColumnKind.VarExpressionBased: //Expression, which requires redirecting the references
            // The parser's operand is cloned, and its column references are redirected to
            // view-model references before the column is stored.
            EomOperandElement columnExpression = (EomOperandElement)column.GetOperand().Clone();

            //Fix the references
            RedirectReferences(ref columnExpression, table_node_dict);

            //Add column
            ColumnsDefined.Add(new ViewModelColumn(columnExpression, column.GetTable(), column.GetAlias()));
            break;
          }
        }

        // The FilterCondition setter clears the transformer state, so the redirected tree must be
        // assigned after it and not before.
        if (domStatement.WhereClause.HasElements) //The condition is parsed and all references are fixed
        {
          FilterCondition = domStatement.WhereClause.GetLabel();
          EomOperandElement filterExpression = (EomOperandElement)domStatement.WhereClause.GetOperand().Clone();
          RedirectReferences(ref filterExpression, table_node_dict);
          WhereExpressionTransformer.OperandTree2 = filterExpression;
        }
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// Replaces each parser column operand with a ViewModelColumnRef whose ModelColumn names the
    /// node, column and alias. Operations and function calls are walked recursively.
    /// </summary>
    private void RedirectReferences(ref EomOperandElement element, Dictionary<TableSource, ViewNode> nodes)
    {
      if (element == null)
      {
        return;
      }
      //------------------
      SqlColumnOperandResolver operColumnRef = element as SqlColumnOperandResolver; //"as" rather that "is", because we may need the same variable...
      if (operColumnRef != null)
      {
        ViewModelColumnRef newref = new ViewModelColumnRef();

        // The parent operation's Left or Right slot is also patched directly, in addition to the
        // write-back through the ref parameter.
        if (operColumnRef.Parent != null)
        {
          EomOperation parentOper = operColumnRef.Parent;
          if (parentOper.Left == operColumnRef)
          {
            parentOper.Left = newref;
          }
          if (parentOper.Right == operColumnRef)
          {
            parentOper.Right = newref;
          }
        }

        newref.OperandType = operColumnRef.OperandType;
        // A table reference missing from the node map makes the dictionary indexer throw.
        newref.ModelColumn = new ViewModelColumn(nodes[(TableSource)operColumnRef.SqlColumnRef.GetTableRef()], operColumnRef.SqlColumnRef.GetName(), operColumnRef.SqlColumnRef.GetAlias());
        element = newref;

        return;
      }

      //------------------

      EomOperation operation = element as EomOperation;
      if (operation != null)
      {
        EomOperandElement left = operation.Left;
        // Properties cannot be passed by ref, so each child goes through a local variable and is
        // written back after the call.
        RedirectReferences(ref left, nodes);
        operation.Left = left;

        EomOperandElement right = operation.Right;
        RedirectReferences(ref right, nodes);
        operation.Right = right;

        return;
      }

      //------------------

      EomFunctionCall function = element as EomFunctionCall;
      if (function != null)
      {
        // An index loop is used so that each replaced parameter can be stored back at its
        // position.
        for (int i = 0; i < function.Parameters.Count; i++)
        {
          EomOperandElement p = function.Parameters[i];
          RedirectReferences(ref p, nodes);
          function.Parameters[i] = p;
        }

        return;
      }
    }

    /// <summary>
    /// Performs the statement pipeline in stages (parse, resolve and load, then consistency),
    /// skipping the stages already done; in ViewModel mode it only re-checks when needed.
    /// </summary>
    private void EnsureConsistency()
    {
      if (ManagedBy == ManagementMode.Statement)
      {
        //Keep the statement management mode while the statement is processed
        processingStatement = true;

        // The outer finally resets processingStatement even if parsing or loading throws.
        try
        {
          BeginUpdate();

          try
          {

            //Parse SQL
            if (!IsStatementParsed)
            {
              // The old tree is dropped before parsing, so a failed parse leaves no stale nodes
              // behind.
              RootNode = null;
              IsStatementParsed = ParseStatement();
            }

            //Resolve identifiers
            if (IsStatementParsed && !IsStatementSemanticsResolved)
            {
              RootNode = null;
              IsStatementSemanticsResolved = ResolveStatement();
              if (IsStatementSemanticsResolved)
              {
                // Loading happens only after identifiers resolve against the current DataSet.
                LoadFromStatement();
              }
            }

            //Check consistency
            if (IsStatementSemanticsResolved && !IsConsistent)
            {
              CheckConsistency();
            }

          }
          finally
          {
            // EndUpdate runs the deferred Rebuild while processingStatement is still true, so that
            // Rebuild keeps Statement mode and does not overwrite the user's SQL text.
            EndUpdate();
          }
        }
        finally
        {
          processingStatement = false;
        }
      }
      else
      {
        // In ViewModel mode a model that is already consistent is left as is.
        if (IsConsistent == false)
        {
          CheckConsistency();
        }
      }
    }
    private bool ParseStatement()
    {
      // The result of IsSupported becomes the parsed flag.
      StatementDOM.Text = DefinitionStatement;
      return StatementDOM.IsSupported();
    }
    private bool ResolveStatement()
    {
      // The parser is pointed at the current DataSet and function schema before resolving; the
      // result of IsReadOnly becomes the resolved flag.
      StatementDOM.Data = ViewModelOwner.DataSet;
      StatementDOM.Schema = VdlLikeFunctions.Instance();
      return StatementDOM.IsReadOnly();
    }

    private void BuildStatement()
    {
      // Writes SELECT, the column list, FROM with nested joins, and WHERE. With no root node the
      // builder stays empty, so the stored statement ends up empty. Names pass through
      // IdentifierHelper.BracketIfNeeded.
      StringBuilder sql = new StringBuilder();

      if (RootNode != null)
      {
        sql.Append("SELECT ");
        //"Find out columns"
        if (ColumnsDefined.Count == 0)
        {
          // No definitions yields SELECT *, which LoadFromStatement reads back as automatic
          // expansion of all columns.
          sql.Append("* ");
        }
        else
        {
          for (int i = 0; i < ColumnsDefined.Count; i++)
          {
            if (i != 0)
            {
              sql.Append(", ");
            }
            ViewModelColumn column = ColumnsDefined[i];
            //Add expression...
            if (column.IsCalculated)
            {
              // Calculated columns emit their expression text unchanged, followed by their alias.
              sql.Append(column.ColumnExpression);
              sql.Append(" AS ");
              sql.Append(IdentifierHelper.BracketIfNeeded(column.ColumnAlias));
            }
            //.....or try to add a column.
            else
            {
              //Add qualifier...
              string qualName = column.ViewNode.HasAlias ? column.ViewNode.TableAlias : column.ViewNode.TableName;
              sql.Append(IdentifierHelper.BracketIfNeeded(qualName));
              sql.Append('.');
              //------------------
              //Add column name...
              string colName = column.GetColumnName();
              // A node-only definition has no column name and is emitted as qualifier.* with no
              // alias.
              if (NullHelper.c(colName))
              {
                sql.Append('*');
              }
              else
              {
                sql.Append(IdentifierHelper.BracketIfNeeded(colName));
                //Try to add alias...
                string alias = column.ColumnAlias;
                if (!NullHelper.c(alias))
                {
                  sql.Append(" AS ");
                  sql.Append(IdentifierHelper.BracketIfNeeded(column.ColumnAlias));
                }
              }
            }
          }
        }
        //------------------
        sql.Append(" FROM");
        AppendFromClause(sql, RootNode);
        //------------------
        if (!NullHelper.c(FilterCondition))
        {
          sql.Append(" WHERE ");
          // The filter text is appended exactly as the user wrote it.
          sql.Append(FilterCondition);
        }
      }

      //Redirect text of view definition to the variable backed by the property.
      definitionStatement = sql.ToString();
    }
    /// <summary>
    /// Emits the node's table, then its ON condition, then recursively each child join, so a nested
    /// tree comes out as a flat sequence of joins in pre-order.
    /// </summary>
    private void AppendFromClause(StringBuilder sql, ViewNode node)
    {
      //Add relation
      if (node.ParentJoin != null)
      {
        // Outer joins emit a plain JOIN; only inner joins get the INNER keyword.
        if (node.ParentJoin.JoinType == JoinTypeEnum.Inner)
        {
          sql.Append(" INNER");
        }
        sql.Append(" JOIN");
      }
      //------------------
      sql.Append(' ');
      sql.Append(IdentifierHelper.BracketIfNeeded(node.TableName));
      if (node.HasAlias)
      {
        sql.Append(" AS ");
        sql.Append(IdentifierHelper.BracketIfNeeded(node.TableAlias));
      }

      if (node.ParentJoin != null && node.ParentJoin.JoinRelation != null)
      {
        DataRelation r = node.ParentJoin.JoinRelation;
        sql.Append(" ON ");

        DataColumn[] pc, cc;
        // For a one-to-many join the parent node holds the relation's parent columns. In the other
        // direction the column arrays are swapped, so each side uses its own table's columns.
        if (node.ParentJoin.IsOneToMany)
        {
          pc = r.ParentColumns;
          cc = r.ChildColumns;
        }
        else
        {
          pc = r.ChildColumns;
          cc = r.ParentColumns;
        }

        string parTableQuotAlias = IdentifierHelper.BracketIfNeeded(node.ParentJoin.ParentNode.TableAlias);
        string thisTableQuotAlias = IdentifierHelper.BracketIfNeeded(node.TableAlias);

        // Pairs columns by index. For a relation P(K1,K2) to C(F1,F2) joined one-to-many from node
        // p to node c, the result is ON p.K1 = c.F1 AND p.K2 = c.F2.
        for (int i = 0; i < pc.Length; i++)
        {
          DataColumn pdc = pc[i];
          DataColumn cdc = cc[i];
          if (i != 0)
          {
            sql.Append(" AND ");
          }
          sql.Append(parTableQuotAlias);
          sql.Append('.');
          sql.Append(IdentifierHelper.BracketIfNeeded(pdc.ColumnName));
          sql.Append(" = ");
          sql.Append(thisTableQuotAlias);
          sql.Append('.');
          sql.Append(IdentifierHelper.BracketIfNeeded(cdc.ColumnName));
        }
      }

      //Add nested joins
      foreach (ViewJoin viewJoin in node.Joins)
      {
        AppendFromClause(sql, viewJoin.ChildNode);
      }
    }

    //------------------------------------

    private void OnDefinitionChanged(FlagEventArgs e)
    {
      if (definitionChanged != null)
      {
        // Handlers receive this model together with the flag that tells effective-only rebuilds
        // from structural ones.
        definitionChanged(this, e);
      }
    }

    //------------------------------------

    //Static members

    private static bool IsJoinedColumn(ViewModelColumn column)
    {
      return C1ViewModel.IsJoinedColumn(column.ViewNode, column.DataColumn);
    }

    private static bool IsJoinedColumn(ViewNode node, DataColumn column)
    {
      ViewNode realNode; DataColumn realColumn;
      return ResolveJoinedColumn(node, column, out realNode, out realColumn);
    }

    private static bool ResolveJoinedColumn(ViewNode node, DataColumn column, out ViewNode realNode, out DataColumn realColumn)
    {
      realNode = null;
      realColumn = null;
      return false;
    }

    internal static bool TryResolveJoinedColumn(ViewNode node, DataColumn column, out ViewNode realNode, out DataColumn realColumn)
    {
      realNode = null;
      realColumn = null;
      return false;
    }
  }
}
