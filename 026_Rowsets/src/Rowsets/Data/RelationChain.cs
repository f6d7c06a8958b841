/*
 * Builds combined rows from an ordered list of ChainLinks. It fetches and opens the links, then on
 * each read every link writes its columns into one object array sized to the storage's column
 * count. MoveCursor tries to advance the last link first and walks back toward link 0 until some
 * link moves. It then refreshes HasMore on the later links until one reports true. Rows go either
 * to a collection list, when collectedRows is set, or straight into the view's complex rowset.
 */
using System;
using System.Collections;

using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	internal class RelationChain : VirtualFetcher
	{
		/// <summary>
		/// Index of the link being advanced: FetchSegment resets it to 0, MoveCursor sets it to the
		/// last link, and MoveLink counts it down.
		/// </summary>
		int _workEnumeratorNo;
		private ArrayList _tableNodes = new ArrayList();

		internal RelationChain(DiagramSession session, TableView tableView, RowsetBase rowset) : base(session, tableView, rowset, null)
		{
		}

		internal void AddLink(ChainLink link)
		{
			_tableNodes.Add(link);
		}

		internal override void FetchRows(FilterConditions filterConditions, VirtualFetchInfo virtualFetchInfo, int start, int length)
		{
			// A virtual (segmented) fetch is only allowed when the chain has exactly one link.
			if (virtualFetchInfo != null && this._tableNodes.Count != 1)
				throw new SchemaException(ResourceStrings.VirtualCompositeTablesMessage, this.tableView.Table.Name, this.tableView.Table.GetType());
			foreach (ChainLink link in this._tableNodes)
				link.FetchRows(filterConditions, virtualFetchInfo, start, length);
		}

		/// <summary>
		/// Opens links in order and stops after the first one whose HasMore is true; with links
		/// 0–2, if link 1 reports true, link 2 is not opened.
		/// </summary>
		internal override void OpenCursor()
		{
			foreach (ChainLink el in this._tableNodes)
			{
				el.OpenCursor();
				el.UpdateHasMore();

				if (el.HasMore)
					break;
			}
		}

		internal override void CloseCursor()
		{
			foreach (ChainLink el in this._tableNodes)
				el.CloseCursor();
		}

		internal override int FetchSegment(FilterConditions filterConditions, VirtualFetchInfo virtualFetchInfo, int start, int length, DateTime startTime)
		{
			this._workEnumeratorNo = 0;
			return base.FetchSegment(filterConditions, virtualFetchInfo, start, length, startTime);
		}

		/// <summary>
		/// With three links it first tries link 2, then 1, then 0, and returns false only when link
		/// 0 also cannot move; after a move at index k, links after k are refreshed.
		/// </summary>
		internal override bool MoveCursor(bool force)
		{
			this._workEnumeratorNo = this._tableNodes.Count - 1;
			if (!this.MoveLink(force))
				return false;
			for (int i = this._workEnumeratorNo + 1; i < this._tableNodes.Count; ++i)
			{
				ChainLink link = this.GetLink(i);
				link.UpdateHasMore();
				if (link.HasMore)
					break;
			}
			return true;
		}

		/// <summary>
		/// When collectedRows is set, the array is queued and -1 is returned; otherwise the row is
		/// added to the rowset, and its reference count is raised unless this is an update event.
		/// </summary>
		internal override int ReadRow(QueryBuilderBase source, bool isUpdateEvent)
		{
			object[] objArray = new object[this.ComplexRowset.GetStorage().Columns.Count];
			foreach (ChainLink link in this._tableNodes)
				link.FillValues(objArray, isUpdateEvent);
			if (this.collectedRows != null)
			{
				this.collectedRows.Add(objArray);
				return -1;
			}
			else
			{
				DataItem dataItem = this.ComplexRowset.AddRow(objArray);
				if (!isUpdateEvent)
					dataItem.StorageRow.IncrementRefCount();
				return dataItem.RowNo;
			}
		}

		/// <summary>
		/// Re-adds each queued value array to the rowset; reference counts are raised only for
		/// non-delete operations.
		/// </summary>
		internal override void ApplyRows(IList pendingOperationInfo, bool isDelete)
		{
			ComplexDiagramEntityRowset complexTableRowset = this.ComplexRowset;
			foreach (object[] localValue in pendingOperationInfo)
			{
				DataItem localDataItem = complexTableRowset.AddRow(localValue);
				if (!isDelete)
					localDataItem.StorageRow.IncrementRefCount();
			}
		}

		/// <summary>
		/// Only the first link's current values are collected.
		/// </summary>
		internal override void CopyCurrentValues(QueryBuilderBase source)
		{
			((ChainLink) this._tableNodes[0]).CollectRow(this.collectedRowArrays);
		}

		/// <summary>
		/// A link whose HasMore is true is passed over instead of moved; the recursion goes back at
		/// most as many steps as there are links.
		/// </summary>
		private bool MoveLink(bool force)
		{
			ChainLink link = GetLink(this._workEnumeratorNo);
			if (!link.HasMore && ((VirtualFetcher) link).MoveCursor(force))
				return true;
			if (this._workEnumeratorNo == 0)
				return false;
			--this._workEnumeratorNo;
			return this.MoveLink(force);
		}

		internal ChainLink GetLink(int index)
		{
			return (ChainLink) this._tableNodes[index];
		}

		/// <summary>
		/// Looked up through the session on every access; it is null if the view's rowset is not a
		/// ComplexDiagramEntityRowset.
		/// </summary>
		private ComplexDiagramEntityRowset ComplexRowset
		{
			get
			{
				ComplexDiagramEntityRowset localComplexDiagramEntityRowset = this.session.FindViewRowset(this.tableView) as ComplexDiagramEntityRowset;
				return localComplexDiagramEntityRowset;
			}
		}
	}
}
