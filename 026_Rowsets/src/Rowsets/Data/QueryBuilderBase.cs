/*
 * Base for builders that turn a rowset fetch into a query over a list of table sources. AddView
 * and AddJoinedView create sources through overridable factory methods and append them in call
 * order. The Find methods then resolve schema fields to join fields across that list. The virtual
 * lifecycle and value members return empty defaults here, such as false, null or zero, for
 * subclasses to override.
 */
using System.Collections;

namespace C1.Data;

internal class QueryBuilderBase
{
	protected VirtualFetcher context;

	protected QueryBuilderBase parentBuilder;

	/// <summary>
	/// Order matters: SelectStatementBuilder treats index 0 as the root view.
	/// </summary>
	protected ArrayList views = new ArrayList();

	protected FilterConditions filters;

	protected VirtualFetchInfo fetchInfo;

	protected int topCount;

	protected int keyCount;

	protected DataSetEventStatusEnum eventStatus;

	internal ArrayList Views
	{
		get
		{
			return views;
		}
	}

	internal virtual int RowCount
	{
		get
		{
			return 0;
		}
	}

	internal QueryBuilderBase(VirtualFetcher context, QueryBuilderBase parentBuilder, FilterConditions filters, VirtualFetchInfo fetchInfo, int topCount, int keyCount)
	{
		this.context = context;
		this.parentBuilder = parentBuilder;
		this.filters = filters;
		this.fetchInfo = fetchInfo;
		this.topCount = topCount;
		this.keyCount = keyCount;
	}

	internal TableSource AddJoinedView(C1.Data.SchemaObjects.TableView tableView, TableSource parent, C1.Data.SchemaObjects.ViewRelation relation)
	{
		TableSource view = CreateJoinedView(tableView, parent, relation);
		views.Add(view);
		return view;
	}

	internal TableSource AddView(C1.Data.SchemaObjects.Table table)
	{
		TableSource view = CreateView(table);
		views.Add(view);
		return view;
	}

	internal virtual TableSource CreateJoinedView(C1.Data.SchemaObjects.TableView tableView, TableSource parent, C1.Data.SchemaObjects.ViewRelation relation)
	{
		// The base factory builds a plain TableSource; SelectStatementBuilder overrides this to
		// build aliased nodes.
		return new TableSource(this, tableView, parent, relation);
	}

	internal virtual TableSource CreateView(C1.Data.SchemaObjects.Table table)
	{
		return new TableSource(this, table);
	}

	internal virtual void Initialize()
	{
	}

	internal virtual bool IsReady()
	{
		return false;
	}

	internal virtual bool ShouldApply(bool force)
	{
		return false;
	}

	internal virtual void Reset()
	{
	}

	internal virtual bool IsColumnSelected(JoinField column)
	{
		return false;
	}

	internal virtual object GetFieldValue(JoinField column)
	{
		return null;
	}

	internal TableSource FindView(C1.Data.SchemaObjects.TableView tableView)
	{
		// Matches by reference on the table view; if several match, the first one added wins.
		foreach (TableSource view in views)
		{
			if (view.TableView == tableView)
			{
				return view;
			}
		}
		return null;
	}

	internal JoinField FindColumn(C1.Data.SchemaObjects.TableField tableField, C1.Data.SchemaObjects.TableView tableView)
	{
		TableSource view = FindView(tableView);
		if (view != null)
		{
			foreach (JoinField item in view.Fields)
			{
				if (item.Field == tableField)
				{
					return item;
				}
			}
		}
		return null;
	}

	internal JoinField FindColumnForView(C1.Data.SchemaObjects.TableViewField viewField, C1.Data.SchemaObjects.TableView tableView)
	{
		// Resolves only when the view field targets a field of the given table view; otherwise
		// returns null.
		C1.Data.SchemaObjects.TableViewField targetDEntityField = viewField.TargetDEntityField;
		if (targetDEntityField == null || targetDEntityField.TableView != tableView)
		{
			return null;
		}
		return FindColumn(targetDEntityField.TableField, tableView);
	}

	internal JoinField FindColumnAcrossViews(C1.Data.SchemaObjects.TableViewField viewField)
	{
		// Tries each view in the order added and returns the first column found, or null.
		foreach (TableSource view in views)
		{
			JoinField column = FindColumnForView(viewField, view.TableView);
			if (column != null)
			{
				return column;
			}
		}
		return null;
	}

	internal virtual object GetValueAt(int index)
	{
		return null;
	}
}
