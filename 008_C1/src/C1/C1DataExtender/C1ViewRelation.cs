namespace C1.C1DataExtender
{
	using System.Data;
	using System.ComponentModel;
	using C1.C1DataExtender.Design;

	/// <summary>
	/// The definition of an associative relationship between two <see cref="C1DataView"/> tables
	/// which is analogous to a data relation between two data tables.
	/// </summary>
	public class C1ViewRelation
	{
		/// <summary>
		/// A relation is active only while it and both views belong to the same view set and a data
		/// relation plus both table aliases resolve. The resolved fields and the column arrays are
		/// read only while active.
		/// </summary>
		private C1DataView parentView;
		private C1DataView childView;
		/// <summary>
		/// An explicit relation object takes precedence over dataSetRelationName. resolvedRelation
		/// holds what the name lookup or the alias search found.
		/// </summary>
		private System.Data.DataRelation dataSetRelation;
		private System.Data.DataRelation resolvedRelation;
		private string dataSetRelationName = "";
		private string parentTableAlias = "";
		private string resolvedParentAlias = "";
		private string childTableAlias = "";
		private C1DataViewSet viewSet;
		private string resolvedChildAlias = "";
		private bool isActive;
		private C1ViewColumn[] parentColumns;
		private C1ViewColumn[] childColumns;

		/// <summary>
		/// All constructors end here. Fields are assigned directly, so no view is notified and the
		/// relation stays inactive until it is added to a view set. A relation object given
		/// together with a name that StringHelper.c rejects throws ArgumentException.
		/// </summary>
		private C1ViewRelation(C1DataView parentView, C1DataView childView, System.Data.DataRelation dataSetRelation, string dataSetRelationName, string parentTableAlias, string childTableAlias)
		{
			if(dataSetRelation != null && !StringHelper.c(dataSetRelationName)) throw new System.ArgumentException();
			this.parentView = parentView;
			this.childView = childView;
			this.dataSetRelation = dataSetRelation;
			this.dataSetRelationName = dataSetRelationName;
			this.parentTableAlias = parentTableAlias;
			this.childTableAlias = childTableAlias;
		}

		/// <summary>
		/// The <see cref="C1ViewRelation"/> constructor.
		/// </summary>
		/// <param name="parentView">Parent view in the relation.</param>
		/// <param name="childView">Child view in the relation.</param>
		/// <param name="dataSetRelationName">Underlying dataset relation name.</param>
		/// <param name="parentTableAlias">Table alias in the <paramref name="parentView"/> where the relationship begins.</param>
		/// <param name="childTableAlias">Table alias in the <paramref name="childView"/> where the relationship ends.</param>
		public C1ViewRelation(C1DataView parentView, C1DataView childView, string dataSetRelationName, string parentTableAlias, string childTableAlias) : this(parentView, childView, (System.Data.DataRelation)null, dataSetRelationName, parentTableAlias, childTableAlias)
		{
		}

		/// <summary>
		/// The <see cref="C1ViewRelation"/> constructor.
		/// </summary>
		/// <param name="parentView">Parent view in the relation.</param>
		/// <param name="childView">Child view in the relation.</param>
		/// <param name="dataSetRelation">Underlying dataset relation.</param>
		/// <param name="parentTableAlias">Table alias in the <paramref name="parentView"/> where the relationship begins.</param>
		/// <param name="childTableAlias">Table alias in the <paramref name="childView"/> where the relationship ends.</param>
		public C1ViewRelation(C1DataView parentView, C1DataView childView, System.Data.DataRelation dataSetRelation, string parentTableAlias, string childTableAlias) : this(parentView, childView, dataSetRelation, (string)null, parentTableAlias, childTableAlias)
		{
		}

		/// <summary>
		/// The <see cref="C1ViewRelation"/> constructor.
		/// </summary>
		public C1ViewRelation() : this((C1DataView)null, (C1DataView)null, (System.Data.DataRelation)null, (string)null, (string)null, (string)null)
		{
		}

		/// <summary>
		/// The <see cref="C1ViewRelation"/> constructor.
		/// </summary>
		/// <param name="parentView">Parent view in the relation.</param>
		/// <param name="childView">Child view in the relation.</param>
		public C1ViewRelation(C1DataView parentView, C1DataView childView) : this(parentView, childView, (System.Data.DataRelation)null, (string)null, (string)null, (string)null)
		{
		}

		/// <summary>
		/// The <see cref="C1ViewRelation"/> constructor.
		/// </summary>
		/// <param name="parentView">Parent view in the relation.</param>
		/// <param name="childView">Child view in the relation.</param>
		/// <param name="dataSetRelation">Underlying dataset relation.</param>
		public C1ViewRelation(C1DataView parentView, C1DataView childView, System.Data.DataRelation dataSetRelation) : this(parentView, childView, dataSetRelation, (string)null, (string)null, (string)null)
		{
		}

		/// <summary>
		/// The <see cref="C1ViewRelation"/> constructor.
		/// </summary>
		/// <param name="parentView">Parent view in the relation.</param>
		/// <param name="childView">Child view in the relation.</param>
		/// <param name="dataSetRelationName">Underlying dataset relation name.</param>
		public C1ViewRelation(C1DataView parentView, C1DataView childView, string dataSetRelationName) : this(parentView, childView, (System.Data.DataRelation)null, dataSetRelationName, (string)null, (string)null)
		{
		}

		/// <summary>
		/// Gets or sets the parent view in the relation.
		/// </summary>
		/// <value>
		/// <para>
		/// <see cref="C1DataView"/> instance which is the parent view in the relation.
		/// </para>
		/// </value>
		[
		Editor(typeof(C1.C1DataExtender.Design.C1ViewRelationDataViewReferenceEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Browsable(false),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public C1DataView ParentView
		{
			get
			{
				return this.parentView;
			}
			set
			{
				// OnViewChanged runs with parentChanged set, so the old parent drops this relation
				// from its child relations before the state is re-evaluated.
				if(this.parentView != value)
				{
					C1DataView oldView = this.parentView;
					this.parentView = value;
					this.OnViewChanged(oldView, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the child view in the relation.
		/// </summary>
		/// <value>
		/// <para>
		/// <see cref="C1DataView"/> instance which is the child view in the relation.
		/// </para>
		/// </value>
		[
		Editor(typeof(C1.C1DataExtender.Design.C1ViewRelationDataViewReferenceEditor), typeof(System.Drawing.Design.UITypeEditor)),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		RefreshProperties(RefreshProperties.All)
		]
		public C1DataView ChildView
		{
			get
			{
				return this.childView;
			}
			set
			{
				if(this.childView != value)
				{
					C1DataView oldView = this.childView;
					this.childView = value;
					if(oldView != null && oldView.ParentRelation == this) oldView.ParentRelation = (C1ViewRelation)null;
					this.OnViewChanged(oldView, false);
				}
			}
		}

		/// <summary>
		/// Get the underlying <see cref="System.Data.DataRelation"/> object.
		/// </summary>
		[Browsable(false), RefreshProperties(RefreshProperties.All)]
		public System.Data.DataRelation DataSetRelation
		{
			get
			{
				// An explicit relation is returned even when inactive. A relation found by name or
				// by search is exposed only while active, so a stale lookup is never returned.
				if(this.dataSetRelation != null) return this.dataSetRelation;
				if(this.IsActive) return this.resolvedRelation;
				return null;
			}
			set
			{
				if(this.dataSetRelation != value)
				{
					this.dataSetRelation = value;
					this.UpdateState();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of an underlying data relation in the <see cref="ViewSet"/>'s <see cref="C1DataViewSet.DataSet"/> dataset.
		/// </summary>
		/// <value>
		/// <para>
		/// <see cref="System.String"/> object representing the name of an underlying dataset relation.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// This name is used if the <see cref="C1ViewRelation.DataSetRelation"/> property is <see langword="null"/> and the <see cref="C1ViewRelation"/> object is associated with some <see cref="C1DataViewSet"/>.
		/// </para>
		/// </remarks>
		[RefreshProperties(RefreshProperties.All)]
		public string DataSetRelationName
		{
			get
			{
				// Without a stored name, the name of the effective relation is reported, or an
				// empty string if there is none.
				if(StringHelper.c(this.dataSetRelationName))
				{
					System.Data.DataRelation relation = this.DataSetRelation;
					if(relation != null) return relation.RelationName;
					return "";
				}
				return this.dataSetRelationName;
			}
			set
			{
				if(StringHelper.b(this.dataSetRelationName) != StringHelper.b(value))
				{
					this.dataSetRelationName = value;
					this.UpdateState();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alias of a table in the parent view (<see cref="ParentView"/>) where the relationship begins.
		/// </summary>
		/// <value>
		/// <para>
		/// <see cref="System.String"/> object representing the alias of a table in the parent view (<see cref="ParentView"/>) where the relationship begins.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// If no alias is set, the alias resolved for the active relation is returned, or an empty string if the relation isn't active.
		/// </para>
		/// </remarks>
		[RefreshProperties(RefreshProperties.All)]
		public string ParentTableAlias
		{
			get
			{
				// An explicit alias is returned as set, even if it no longer names a base table.
				// Otherwise the resolved alias is used, and only while active.
				if(StringHelper.c(this.parentTableAlias))
				{
					if(this.IsActive) return StringHelper.b(this.resolvedParentAlias);
					return "";
				}
				return this.parentTableAlias;
			}
			set
			{
				if(StringHelper.b(this.parentTableAlias) != StringHelper.b(value))
				{
					this.parentTableAlias = value;
					this.UpdateState();
				}
			}
		}

		/// <summary>
		/// Gets or sets the alias of a table in the child view (<see cref="ChildView"/>) where the relationship ends.
		/// </summary>
		/// <value>
		/// <para>
		/// <see cref="System.String"/> object representing the alias of a table in the child view (<see cref="ChildView"/>) where the relationship ends.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// If no alias is set, the alias resolved for the active relation is returned, or an empty string if the relation isn't active.
		/// </para>
		/// </remarks>
		[RefreshProperties(RefreshProperties.All)]
		public string ChildTableAlias
		{
			get
			{
				if(StringHelper.c(this.childTableAlias))
				{
					if(this.IsActive) return StringHelper.b(this.resolvedChildAlias);
					return "";
				}
				return this.childTableAlias;
			}
			set
			{
				if(StringHelper.b(this.childTableAlias) != StringHelper.b(value))
				{
					this.childTableAlias = value;
					this.UpdateState();
				}
			}
		}

		/// <summary>
		/// Determines whether the view relation is valid.
		/// </summary>
		/// <value>
		/// <para>
		/// <see langword="true"/> if the view relation is valid, and otherwise <see langword="false"/> as it's impossible to retrieve table aliases and data columns for the relation.
		/// </para>
		/// </value>
		public bool IsActive
		{
			get
			{
				return this.isActive;
			}
		}

		/// <summary>
		/// Returns the view columns of the parent view (<see cref="ParentView"/>) which make up the parent side of this view relation.
		/// </summary>
		/// <value>
		/// <para>
		/// Array of <see cref="C1ViewColumn"/> instances representing the view columns which make up the parent columns of this view relation.
		/// </para>
		/// </value>
		public C1ViewColumn[] ParentColumns
		{
			get
			{
				if(this.IsActive) return this.parentColumns;
				return new C1ViewColumn[0];
			}
		}

		/// <summary>
		/// Returns the view columns of the child view (<see cref="ChildView"/>) which make up the child side of this view relation.
		/// </summary>
		/// <value>
		/// <para>
		/// Array of <see cref="C1ViewColumn"/> instances representing the view columns which make up the child columns of this view relation.
		/// </para>
		/// </value>
		public C1ViewColumn[] ChildColumns
		{
			get
			{
				if(this.IsActive) return this.childColumns;
				return new C1ViewColumn[0];
			}
		}

		internal C1DataViewSet ViewSet
		{
			get
			{
				return this.viewSet;
			}
			set
			{
				// A relation belongs to at most one view set, so moving it requires assigning null
				// first. Passing the current parent as the old view removes this relation from its
				// child relations. It is re-added only when both views and the new set are
				// non-null.
				if(this.viewSet != null && value != null) throw new System.InvalidOperationException("C1ViewRelation is already used in another C1DataViewSet.");
				this.viewSet = value;
				this.OnViewChanged(this.ParentView, true);
			}
		}

		internal bool IsOneToMany
		{
			get
			{
				// True when inactive, which also keeps DataSetRelation from being dereferenced.
				// Otherwise it is false when the relation is walked backwards. For example, a
				// Customers-to-Orders relation with Orders in the parent view gives false.
				return !this.IsActive || this.ChildView.BaseTables[this.ChildTableAlias] == this.DataSetRelation.ChildTable;
			}
		}

		internal void OnCollectionChanged(System.ComponentModel.CollectionChangeEventArgs e)
		{
			// A refresh, or an event without an element, re-evaluates fully. An added relation can
			// only help an inactive relation. A removal matters only when the removed relation is
			// the one in use. Other events leave the state alone.
			if(e.Element == null || e.Action == System.ComponentModel.CollectionChangeAction.Refresh)
			{
				this.UpdateState();
			}
			else
			{
				if(e.Action == System.ComponentModel.CollectionChangeAction.Add)
				{
					if(!this.IsActive) this.UpdateState();
				}
				else if(e.Action == System.ComponentModel.CollectionChangeAction.Remove)
				{
					if(this.IsActive && this.DataSetRelation == e.Element) this.UpdateState();
				}
			}
		}

		internal void Deactivate()
		{
			// Cleared first so that UpdateState sees the relation as previously inactive. If it
			// becomes valid again, the change of state notifies the child view.
			this.isActive = false;
			this.UpdateState();
		}

		internal void Refresh()
		{
			this.UpdateState();
		}

		private void UpdateState()
		{
			// The previous state is captured before any field changes, and at the end it decides
			// whether the child view must be reset.
			bool wasActive = this.IsActive;
			System.Data.DataRelation oldRelation = this.DataSetRelation;
			string oldParentAlias = this.ParentTableAlias;
			string oldChildAlias = this.ChildTableAlias;
			bool valid = true;
			// Both views must exist and belong to this relation's view set, and that set must have
			// a dataset.
			if(this.ViewSet == null || this.ParentView == null || this.ChildView == null || this.ViewSet.DataSet == null || this.ParentView.ViewSet != this.ViewSet || this.ChildView.ViewSet != this.ViewSet)
			{
				valid = false;
			}
			else
			{
				System.Data.DataSet dataSet = this.ViewSet.DataSet;
				System.Data.DataRelation relation = null;
				// An explicit relation object wins over the name. Only a name lookup writes
				// resolvedRelation.
				if(this.dataSetRelation != null) relation = this.dataSetRelation;
				else if(!StringHelper.c(this.dataSetRelationName))
				{
					relation = dataSet.Relations[this.dataSetRelationName];
					valid = relation != null;
					this.resolvedRelation = relation;
				}
				// The relation must be one of this dataset's relations. An object from another
				// dataset, or one removed from it, leaves the relation inactive.
				if(valid && relation != null) valid = dataSet.Relations.IndexOf(relation) >= 0;

				if(valid)
				{
					bool hasParentAlias = !StringHelper.c(this.parentTableAlias);
					bool hasChildAlias = !StringHelper.c(this.childTableAlias);
					System.Data.DataTable parentTable = null;
					System.Data.DataTable childTable = null;
					// Explicit aliases must name base tables of their views.
					if(hasParentAlias)
					{
						parentTable = this.ParentView.BaseTables[this.parentTableAlias];
						valid = parentTable != null;
					}
					if(valid && hasChildAlias)
					{
						childTable = this.ChildView.BaseTables[this.childTableAlias];
						valid = childTable != null;
					}
					if(valid)
					{
						if(relation != null)
						{
							// Either end of the relation may sit on either side, so a relation can
							// be walked from child to parent.
							if(hasParentAlias)
							{
								valid = parentTable == relation.ParentTable || parentTable == relation.ChildTable;
							}
							if(valid && hasChildAlias)
							{
								valid = childTable == relation.ChildTable || childTable == relation.ParentTable;
							}
							// Without a parent alias, a known child table makes the parent the
							// other end of the relation. Otherwise the relation's parent table is
							// looked up in the parent view first, then its child table.
							if(valid && !hasParentAlias)
							{
								this.resolvedParentAlias = "";
								if(childTable != null)
								{
									System.Data.DataTable otherTable = relation.ChildTable == childTable ? relation.ParentTable : relation.ChildTable;
									this.resolvedParentAlias = this.FindTableAlias(this.ParentView, otherTable);
									valid = this.resolvedParentAlias != "";
									parentTable = otherTable;
								}
								else
								{
									this.resolvedParentAlias = this.FindTableAlias(this.ParentView, relation.ParentTable);
									if(this.resolvedParentAlias == "")
									{
										this.resolvedParentAlias = this.FindTableAlias(this.ParentView, relation.ChildTable);
										parentTable = relation.ChildTable;
									}
									else
									{
										parentTable = relation.ParentTable;
									}
									valid = this.resolvedParentAlias != "";
								}
							}
							if(valid && !hasChildAlias)
							{
								// The child side takes the end opposite to the table chosen for
								// the parent side.
								System.Data.DataTable relatedTable = parentTable == relation.ParentTable ? relation.ChildTable : relation.ParentTable;
								this.resolvedChildAlias = this.FindTableAlias(this.ChildView, relatedTable);
								valid = this.resolvedChildAlias != "";
							}
						}
						else
						{
							// With no relation given, the search looks for dataset relations
							// between base tables of the two views and fills in whichever aliases
							// are missing.
							string parentAlias = this.parentTableAlias;
							string childAlias = this.childTableAlias;
							this.resolvedRelation = this.FindRelation(ref parentAlias, false, ref childAlias, false);
							valid = this.resolvedRelation != null;
							if(valid)
							{
								if(!hasParentAlias) this.resolvedParentAlias = parentAlias;
								if(!hasChildAlias) this.resolvedChildAlias = childAlias;
							}
						}
					}
				}
			}
			if(valid)
			{
				// Set temporarily because the alias, relation and IsOneToMany getters report
				// resolved values only while active. The finally block restores the previous flag,
				// so an exception here leaves the old flag in place.
				this.isActive = true;
				try
				{
					// For a backwards relation the sides swap: the parent view takes the
					// relation's child columns and the child view takes its parent columns. A null
					// result means some relation column has no view column, and the relation stays
					// inactive.
					this.parentColumns = this.FindViewColumns(this.ParentView, this.ParentTableAlias, this.IsOneToMany ? this.DataSetRelation.ParentColumns : this.DataSetRelation.ChildColumns);
					valid = this.parentColumns != null;
					if(valid)
					{
						this.childColumns = this.FindViewColumns(this.ChildView, this.ChildTableAlias, this.IsOneToMany ? this.DataSetRelation.ChildColumns : this.DataSetRelation.ParentColumns);
						valid = this.childColumns != null;
					}
				}
				finally
				{
					this.isActive = wasActive;
				}
			}
			this.isActive = valid;
			// The child view is reset when activation flips. While staying active, it is reset
			// when the relation or either alias changes. Aliases compare case-insensitively in
			// each view's locale, so a change of case alone causes no reset. Both views are
			// non-null on this path because validity requires them.
			if(wasActive != this.IsActive)
			{
				this.NotifyChildView();
			}
			else if(wasActive)
			{
				if(oldRelation != this.DataSetRelation || string.Compare(oldParentAlias, this.ParentTableAlias, true, this.ParentView.Locale) != 0 || string.Compare(oldChildAlias, this.ChildTableAlias, true, this.ChildView.Locale) != 0)
				{
					this.NotifyChildView();
				}
			}
		}

		private void NotifyChildView()
		{
			// Only a child view whose parent relation is this relation is reset.
			if(this.ChildView != null && this.ChildView.ParentRelation == this) this.ChildView.ResetOnParentChange();
		}

		private void OnViewChanged(C1DataView oldView, bool parentChanged)
		{
			// Deactivated and announced first so the child view stops using the old relation
			// before the views are rewired.
			if(this.IsActive)
			{
				this.isActive = false;
				this.NotifyChildView();
			}
			// When the parent changed, the old parent loses this relation. When the child changed,
			// the current parent loses it and gets it back below if both views and a view set
			// exist.
			C1DataView formerParent = parentChanged ? oldView : this.ParentView;
			if(formerParent != null) formerParent.RemoveChildRelation(this);
			if(this.ParentView != null && this.ChildView != null && this.ViewSet != null)
			{
				this.ParentView.AddChildRelation(this);
			}
			this.UpdateState();
		}

		/// <summary>
		/// Returns the first relation linking the two tables in either direction. Missing aliases
		/// are written back through the ref arguments only on success. With both aliases given, the
		/// result is null when either alias names no base table.
		/// </summary>
		private System.Data.DataRelation FindRelation(ref string parentAlias, bool parentMainOnly, ref string childAlias, bool childMainOnly)
		{
			if(this.ParentView == null || this.ChildView == null) return null;
			bool noParentAlias = StringHelper.c(parentAlias);
			bool noChildAlias = StringHelper.c(childAlias);
			// Missing aliases are filled one at a time, parent first, and the call recurses, so
			// the depth is at most two. The four passes widen the search: main nodes with the
			// other side main only, then main nodes with the other side unrestricted, then all
			// nodes with the same two choices. mainOnly skips the wider node passes. The
			// unrestricted-other passes run only when both aliases are missing, since a known
			// alias has nothing to restrict.
			if(noParentAlias || noChildAlias)
			{
				string candidateParent = parentAlias;
				string candidateChild = childAlias;
				bool bothMissing = noParentAlias && noChildAlias;
				C1DataView view;
				bool mainOnly, otherMainOnly;
				if(noParentAlias)
				{
					view = this.ParentView;
					mainOnly = parentMainOnly;
					otherMainOnly = childMainOnly;
				}
				else
				{
					view = this.ChildView;
					mainOnly = childMainOnly;
					otherMainOnly = parentMainOnly;
				}
				for(int pass = 0; pass < 4; pass++)
				{
					bool mainNodes = pass <= 1;
					bool otherMain = pass % 2 == 0;
					if(mainOnly && !mainNodes) continue;
					if(!otherMain && (otherMainOnly || !bothMissing)) continue;
					foreach(ViewNode node in mainNodes ? (ViewNodeCollectionBase)view.DefinitionModel.MainViewNodes : view.DefinitionModel.AllViewNodes)
					{
						// Nodes whose alias has no base table can't match and are skipped.
						if(view.BaseTables[node.TableAlias] == null) continue;
						if(noParentAlias) candidateParent = node.TableAlias;
						else candidateChild = node.TableAlias;
						System.Data.DataRelation relation = this.FindRelation(ref candidateParent, noParentAlias ? mainNodes : otherMain, ref candidateChild, noParentAlias ? otherMain : mainNodes);
						if(relation != null)
						{
							parentAlias = candidateParent;
							childAlias = candidateChild;
							return relation;
						}
					}
				}
			}
			else
			{
				System.Data.DataTable parentTable = this.ParentView.BaseTables[parentAlias];
				System.Data.DataTable childTable = this.ChildView.BaseTables[childAlias];
				if(parentTable != null && childTable != null)
				{
					// The forward direction is tried first, then the reverse one with the child
					// view's table as parent.
					foreach(System.Data.DataRelation childRelation in parentTable.ChildRelations)
					{
						if(childRelation.ChildTable == childTable) return childRelation;
					}
					foreach(System.Data.DataRelation parentRelation in parentTable.ParentRelations)
					{
						if(parentRelation.ParentTable == childTable) return parentRelation;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the alias of the first node with NodeSemantics 0 that maps to the table. Failing
		/// that, it returns the first alias mapping to it, or an empty string, which callers treat
		/// as not found. Base table indexes and view node indexes must line up.
		/// </summary>
		private string FindTableAlias(C1DataView view, System.Data.DataTable table)
		{
			string alias = "";
			for(int index = 0; index < view.BaseTables.Count; index++)
			{
				if(view.BaseTables[index] == table)
				{
					if(view.DefinitionModel.AllViewNodes.GetNodeAt(index).NodeSemantics == 0) return view.DefinitionModel.AllViewNodes.GetNodeAt(index).TableAlias;
					if(alias == "") alias = view.DefinitionModel.AllViewNodes.GetNodeAt(index).TableAlias;
				}
			}
			return alias;
		}

		/// <summary>
		/// Maps each relation column to a view column, keeping the same order. Returns null if any
		/// column has no view column. The alias must be a key of the view's base tables, and
		/// UpdateState calls this only after the aliases are validated.
		/// </summary>
		private C1ViewColumn[] FindViewColumns(C1DataView view, string tableAlias, System.Data.DataColumn[] dataColumns)
		{
			C1ViewColumn[] result = new C1ViewColumn[dataColumns.Length];
			int tableIndex = view.BaseTables.IndexOfKey(tableAlias);
			ViewNode tableNode = view.DefinitionModel.AllViewNodes.GetNodeAt(tableIndex);
			for(int columnIndex = 0; columnIndex < dataColumns.Length; columnIndex++)
			{
				System.Data.DataColumn dataColumn = dataColumns[columnIndex];
				ViewNode joinedNode;
				System.Data.DataColumn joinedColumn;
				// A column joined through another node is matched against that node and its column
				// instead.
				bool joined = C1ViewModel.TryResolveJoinedColumn(tableNode, dataColumn, out joinedNode, out joinedColumn);
				int nodeIndex;
				System.Data.DataColumn sourceColumn;
				if(joined)
				{
					nodeIndex = view.DefinitionModel.AllViewNodes.IndexOfNode(joinedNode);
					sourceColumn = joinedColumn;
				}
				else
				{
					nodeIndex = tableIndex;
					sourceColumn = dataColumn;
				}
				foreach(C1ViewColumn viewColumn in view.Columns)
				{
					// The first matching view column wins.
					if(viewColumn.CompositeViewColumn.Index == nodeIndex && viewColumn.CompositeViewColumn.DataColumn == sourceColumn)
					{
						result[columnIndex] = viewColumn;
						break;
					}
				}
				if(result[columnIndex] == null) return null;
			}
			return result;
		}

		internal bool ShouldSerializeDataSetRelation()
		{
			// The relation object itself is never persisted. DataSetRelationName is written
			// instead whenever a name or an object is set, since its getter falls back to the
			// object's name.
			return false;
		}

		internal bool ShouldSerializeDataSetRelationName()
		{
			return !StringHelper.c(this.dataSetRelationName) || this.dataSetRelation != null;
		}

		internal bool ShouldSerializeParentTableAlias()
		{
			// Only explicitly set aliases are persisted; resolved ones are worked out again when
			// the state is next re-evaluated.
			return !StringHelper.c(this.parentTableAlias);
		}

		internal bool ShouldSerializeChildTableAlias()
		{
			return !StringHelper.c(this.childTableAlias);
		}
	}

	/// <summary>
	/// The collection of <see cref="C1ViewRelation"/> instances.
	/// </summary>
	public class C1ViewRelationCollection : System.Collections.CollectionBase
	{
		private readonly C1DataViewSet viewSet;

		internal C1ViewRelationCollection(C1DataViewSet viewSet)
		{
			if(viewSet == null) throw new System.ArgumentNullException();
			this.viewSet = viewSet;
		}

		/// <summary>
		/// Gets the specified <see cref="C1ViewRelation"/> object in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to retrieve.</param>
		public C1ViewRelation this[int index]
		{
			get
			{
				return (C1ViewRelation)this.InnerList[index];
			}
		}

		/// <summary>
		/// Gets the specified <see cref="C1ViewRelation"/> object from the collection.
		/// </summary>
		/// <param name="parentView">The C1DataView that's the parent of the relationship that's being retrieved.</param>
		/// <param name="childView">The C1DataView that's the child table of the relationship that's being retrieved.</param>
		public C1ViewRelation this[C1DataView parentView, C1DataView childView]
		{
			get
			{
				foreach(C1ViewRelation relation in this)
				{
					// Add rejects only the same instance, so several relations may share a view
					// pair. The first in order is returned, or null.
					if(relation.ParentView == parentView && relation.ChildView == childView) return relation;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds a <see cref="C1ViewRelation"/> to the collection.
		/// </summary>
		/// <param name="viewRelation">The <see cref="C1ViewRelation"/> to add.</param>
		/// <returns>The position of the new <see cref="C1ViewRelation"/> in the collection.</returns>
		public int Add(C1ViewRelation viewRelation)
		{
			// Adding the same instance again returns its existing index instead of inserting a
			// duplicate.
			int index = this.IndexOf(viewRelation);
			if(index < 0) return ((System.Collections.IList)this).Add(viewRelation);
			return index;
		}

		/// <summary>
		/// Removes the corresponding <see cref="C1ViewRelation"/> object from the collection.
		/// </summary>
		/// <param name="viewRelation">The <see cref="C1ViewRelation"/> to remove.</param>
		public void Remove(C1ViewRelation viewRelation)
		{
			((System.Collections.IList)this).Remove(viewRelation);
		}

		/// <summary>
		/// Gets a value indicating whether the collection contains the specified <see cref="C1ViewRelation"/> object.
		/// </summary>
		/// <param name="viewRelation">The <see cref="C1ViewRelation"/> object to look for in the collection.</param>
		/// <returns><see langword="true"/> if the collection contains the specified <see cref="C1ViewRelation"/>; otherwise <see langword="false"/>.</returns>
		public bool Contains(C1ViewRelation viewRelation)
		{
			return ((System.Collections.IList)this).Contains(viewRelation);
		}

		/// <summary>
		/// Gets the index of the specified <see cref="C1ViewRelation"/> object.
		/// </summary>
		/// <param name="viewRelation">The <see cref="C1ViewRelation"/> to look for in the collection.</param>
		/// <returns>The index of a <see cref="C1ViewRelation"/> object; otherwise, -1.</returns>
		public int IndexOf(C1ViewRelation viewRelation)
		{
			return ((System.Collections.IList)this).IndexOf(viewRelation);
		}

		// CollectionBase
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			// Replacing an item through IList is refused. Relations are only added or removed, so
			// view-set attachment stays consistent.
			throw new System.InvalidOperationException();
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if(!(value is C1ViewRelation)) throw new System.ArgumentException();
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			C1ViewRelation relation = (C1ViewRelation)value;
			// CollectionBase calls OnInsert before storing the item, so a relation already owned
			// by a view set is rejected and the list is left unchanged.
			if(relation.ViewSet != null) throw new System.InvalidOperationException("C1ViewRelation is already used in another C1DataViewSet.");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			C1ViewRelation relation = (C1ViewRelation)value;
			// Attached only after insertion completes, which re-evaluates the relation against
			// this set.
			relation.ViewSet = this.ViewSet;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			// Detaching removes the relation from its parent view's child relations and leaves it
			// inactive.
			base.OnRemoveComplete(index, value);
			((C1ViewRelation)value).ViewSet = (C1DataViewSet)null;
		}

		protected override void OnClear()
		{
			base.OnClear();
			// CollectionBase calls OnClear before emptying InnerList, so every relation can still
			// be reached here for detaching.
			foreach(C1ViewRelation relation in this.InnerList) relation.ViewSet = (C1DataViewSet)null;
		}

		internal C1DataViewSet ViewSet
		{
			get
			{
				return this.viewSet;
			}
		}
	}
}
