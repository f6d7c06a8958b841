using C1.Data.SchemaObjects;

namespace C1.Data
{
	internal class TableSource
	{
    protected QueryBuilderBase session;
		protected TableView tableView;
		protected Table table;
		protected TableSource parent;
    protected JoinFieldCollection fields;
		private JoinConditionCollection joinConditions;
		private ViewRelation viewRelation;
		private SimpleRelation simpleRelation;

		internal TableSource(QueryBuilderBase session, TableView tableView, TableSource parent, ViewRelation viewRelation)
		{
			this.session = session;
			this.tableView = tableView;
			this.table = this.tableView.Table;
			this.parent = parent;
			this.viewRelation = viewRelation;
			if (this.viewRelation != null)
			{
				this.simpleRelation = this.viewRelation.Relation as SimpleRelation;
				this.joinConditions = this.viewRelation.BuildJoinConditions();
			}
			this.BuildFields();
		}

    internal TableSource(QueryBuilderBase session, Table table)
    {
      this.session = session;
      this.tableView = null;
      this.table = table;
      this.BuildFields();
    }

		private void BuildFields()
		{
			this.fields = new JoinFieldCollection();
			for (int ord = 0; ord < table.Fields.Count; ++ord)
			{
				TableField field = this.table.Fields[ord];
        JoinField fieldRef = new JoinField(this, ord, field);
        fields.Add(fieldRef);
			}
		}

		#region _
		/// <summary>
		/// Gets the query builder that owns this source
		/// </summary>
    internal QueryBuilderBase Session
		{
			get
			{
				return this.session;
			}
		}

		/// <summary>
		/// Gets the tableview 
		/// </summary>
    internal TableView TableView
		{
			get
			{
				return this.tableView;
			}
		}

		/// <summary>
		/// Gets the table
		/// </summary>
    internal Table Table
		{
			get
			{
        return this.table;
			}
		}

		/// <summary>
		/// Gets the parent table source
		/// </summary>
    internal TableSource Parent
		{
			get
			{
				return this.parent;
			}
		}

		/// <summary>
		/// Gets the child field collection
		/// </summary>
    internal JoinFieldCollection Fields
		{
			get
			{
				return this.fields;
			}
		}

		/// <summary>
		/// Gets the join condition 
		/// </summary>
    internal JoinConditionCollection JoinConditions
		{
			get
			{
				return this.joinConditions;
			}
		}

		/// <summary>
		/// Gets the simplerelation
		/// </summary>
    internal SimpleRelation SimpleRelation
		{
			get
			{
        return this.simpleRelation;
			}
		}

		/// <summary>
		/// Gets the viewrelation
		/// </summary>
    internal ViewRelation ViewRelation
		{
			get
			{
				return this.viewRelation;
			}
		}

		/// <summary>
		/// Gets the name of the tableview
		/// </summary>
    internal string Name
		{
			get
			{
				if (this.tableView == null)
					return this.table.Name;  
				else
					return this.tableView.Name;  
			}
		}

		#endregion _
	}
}
