using System;
using System.Collections.Generic;

#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.DataAccessEngine;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document;
using C1.Xaml.FlexReport.DataAccessEngine;
using C1.Xaml.FlexReport.ScriptEngine;
#endif
using Math = System.Math;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Wraps a raw DataHandler and exposes a filtered, optionally capped and sorted view of its
	/// records, plus one extra field per calculated field. Positions seen by callers are indexes
	/// into this view, not bookmarks of the wrapped handler.
	/// </summary>
	internal class AdvancedDataHandler : DataSourceBasedDataHandler
	{
		#region ** fields
		DataHandler m_dataHandler;
		DataTable m_calculatedFieldsData;
		List<int> m_calculatedRows;
		List<int> m_bookmarks;
		DataEnumerator m_dataEnumerator;
		int m_currentRecordIndex;
		#endregion

		#region ** class DataEnumerator
		/// <summary>
		/// Maps a position in the view onto m_currentRecordIndex and moves the wrapped handler to
		/// match.
		/// </summary>
		abstract class DataEnumerator
		{
			protected AdvancedDataHandler m_Owner;

			public DataEnumerator(AdvancedDataHandler owner)
			{
				m_Owner = owner;
			}

			public abstract int Position { get; set; }
			public abstract int Count { get; }
		}
		#endregion

		#region ** class DataEnumeratorIgnoreMaxRecords
		/// <summary>
		/// Used only while the constructor filters, calculates and sorts, so every record is
		/// visited regardless of MaxRecords.
		/// </summary>
		class DataEnumeratorIgnoreMaxRecords : DataEnumerator
		{
			public DataEnumeratorIgnoreMaxRecords(AdvancedDataHandler owner)
				: base(owner)
			{
			}

			public override int Position
			{
				get
				{
					return m_Owner.m_currentRecordIndex;
				}
				set
				{
					m_Owner.m_currentRecordIndex = value;
					if (m_Owner.m_currentRecordIndex < 0 ||
						m_Owner.m_currentRecordIndex >= Count)
					{
						// An out-of-range position leaves the wrapped handler past its last
						// record, so field reads don't return a stale record.
						m_Owner.m_dataHandler.MoveLast();
						m_Owner.m_dataHandler.MoveNext();
					}
					else
						m_Owner.m_dataHandler.SetBookmark(m_Owner.m_bookmarks[m_Owner.m_currentRecordIndex]);
				}
			}

			public override int Count
			{
				get { return m_Owner.m_bookmarks.Count; }
			}
		}
		#endregion

		#region ** class DataEnumeratorUsesMaxRecords
		abstract class DataEnumeratorUsesMaxRecords : DataEnumerator
		{
			int _count;

			public DataEnumeratorUsesMaxRecords(AdvancedDataHandler owner)
				: base(owner)
			{
				// MaxRecords of zero or less means no cap; e.g. MaxRecords 100 with 40 records
				// gives Count 40. The cap is fixed here, so it must be built after filtering.
				if (m_Owner.DataSource.MaxRecords <= 0)
					_count = m_Owner.m_bookmarks.Count;
				else
					_count = Math.Min(m_Owner.DataSource.MaxRecords, m_Owner.m_bookmarks.Count);
			}

			public override int Count
			{
				get { return _count; }
			}
		}
		#endregion

		#region ** class DataEnumeratorSimple
		class DataEnumeratorSimple : DataEnumeratorUsesMaxRecords
		{
			public DataEnumeratorSimple( AdvancedDataHandler owner )
				: base( owner )
			{
			}

			public override int Position
			{
				get
				{
					return m_Owner.m_currentRecordIndex;
				}
				set
				{
					m_Owner.m_currentRecordIndex = value;
					if (m_Owner.m_currentRecordIndex < 0 ||
						m_Owner.m_currentRecordIndex >= Count)
					{
						m_Owner.m_dataHandler.MoveLast();
						m_Owner.m_dataHandler.MoveNext();
					}
					else
						m_Owner.m_dataHandler.SetBookmark(m_Owner.m_bookmarks[m_Owner.m_currentRecordIndex]);
				}
			}
		}
		#endregion

		#region ** class DataEnumeratorSorted
		class DataEnumeratorSorted : DataEnumeratorUsesMaxRecords
		{
			/// <summary>
			/// Items are in sort order and each holds the index of a record in m_bookmarks.
			/// </summary>
			public SortedList SortedList;

			int _position;

			public DataEnumeratorSorted(AdvancedDataHandler owner, SortedList sortedList)
				: base(owner)
			{
				this.SortedList = sortedList;
			}

			public override int Position
			{
				get
				{
					return _position;
				}
				set
				{
					// _position counts in sort order, while m_currentRecordIndex holds the
					// record's index in m_bookmarks, which calculated fields use to find their
					// row.
					_position = value;

					if (_position < 0)
					{
						// -1 and Count are both outside calculated row range, so calculated values
						// read as null.
						m_Owner.m_currentRecordIndex = -1;
						m_Owner.m_dataHandler.MoveLast();
						m_Owner.m_dataHandler.MoveNext();
					}
					else
						if (_position >= Count)
						{
							m_Owner.m_currentRecordIndex = Count;
							m_Owner.m_dataHandler.MoveLast();
							m_Owner.m_dataHandler.MoveNext();
						}
						else
						{
							m_Owner.m_currentRecordIndex = SortedList[_position].RecordIndex;
							m_Owner.m_dataHandler.SetBookmark(m_Owner.m_bookmarks[m_Owner.m_currentRecordIndex]);
						}
				}
			}
		}
		#endregion

		#region ** constructor/destructor
		public AdvancedDataHandler(DataSource dataSource, DataHandler dataHandler, string externalFilter)
			: base(dataSource)
		{
			m_dataHandler = dataHandler;

			List<CalculatedField> newCalculatedFields = new List<CalculatedField>();
			if (DataSource.CalculatedFields.Count > 0)
			{
				m_calculatedFieldsData = new DataTable()
				{
					Culture = Report.ActualCulture
				};
				m_calculatedRows = new List<int>();
				// A calculated field whose name is already a source field is logged and skipped;
				// the source field wins.
				foreach (CalculatedField c in DataSource.CalculatedFields)
				{
					if (dataHandler.Fields.IndexByName(c.Name) >= 0)
						Report.AddToLog(LogEntrySeverity.Warning, Strings.DataSourceFieldAlreadyExists, c.Name, DataSource.Name);
					else
					{
						newCalculatedFields.Add(c);
						m_calculatedFieldsData.Columns.Add(c.Name, c.Type);
					}
				}
			}

			List<DataField> fields = new List<DataField>();
			for (int i = 0; i < dataHandler.Fields.Count; i++)
				fields.Add(dataHandler.Fields[i]);
			if (m_calculatedFieldsData != null)
				for (int i = 0; i < m_calculatedFieldsData.Columns.Count; i++)
					fields.Add(new DataCalculatedField(this, m_calculatedFieldsData.Columns[i]));
			m_Fields = new DataFieldCollection(fields);

			ReportScriptContextBase sc = DataSource.ParentReport.ScriptContext;
			// Expressions resolve field names against this handler. The scope is popped in the
			// finally block even if parsing or evaluation throws.
			sc.PushDataScope( new DataHandlerDataScope( this, dataSource, dataSource.Name ) );
			sc.ParseGlobalScripts();

			try
			{
				string filter = DataSource.Filter;
				if (!string.IsNullOrEmpty(externalFilter))
				{
					if (string.IsNullOrEmpty(filter))
						filter = externalFilter;
					else
						filter = string.Format("({0}) and ({1})", filter, externalFilter);
				}

				bool calculatedFieldsReferenced = false;
				ExpressionInfo filterExpression = null;
				if (!string.IsNullOrEmpty(filter))
				{
					calculatedFieldsReferenced = AreCalculatedFieldsReferenced(filter);
					filterExpression = sc.Parse(filter);
					if (filterExpression == null)
						throw new DataAccessException(string.Format(Strings.DataSourceInvalidFilterExpression, filter, DataSource.Name));
				}

				m_bookmarks = new List<int>();
				m_dataHandler.MoveFirst();
				while (!m_dataHandler.EOF())
				{
					m_bookmarks.Add(m_dataHandler.GetBookmark());
					m_dataHandler.MoveNext();
				}

				m_dataEnumerator = new DataEnumeratorIgnoreMaxRecords(this);

				// A filter that names no calculated field runs first, so calculated values are
				// only computed for records that pass.
				if (!calculatedFieldsReferenced && filterExpression != null)
					ApplyFilter(sc, filterExpression);

				//calculate the calculated fields
				if (m_calculatedFieldsData != null)
				{
					ExpressionInfo[] expressions = new ExpressionInfo[newCalculatedFields.Count];
					for (int i = 0; i < newCalculatedFields.Count; i++)
					{
						CalculatedField c = newCalculatedFields[i];
						if (!string.IsNullOrEmpty(c.Expression))
						{
							expressions[i] = sc.Parse(c.Expression);
							if (expressions[i] == null)
								throw new DataAccessException(string.Format(Strings.DataSourceInvalidCalculatedFieldExpression, c.Expression, c.Name, DataSource.Name));
						}
					}

					int count = m_dataEnumerator.Count;
					m_dataEnumerator.Position = 0;
					while (m_dataEnumerator.Position < count)
					{
						m_calculatedFieldsData.Add();
						m_calculatedRows.Add(m_calculatedFieldsData.Count - 1);
						for (int i = 0; i < newCalculatedFields.Count; i++)
						{
							if (expressions[i] != null)
							{
								object value;
								// A null result leaves the cell at the column's default.
								sc.Evaluate(expressions[i].Expression, null, out value);
								if (value != null)
									m_calculatedFieldsData[m_calculatedFieldsData.Count - 1, i] = value;
							}
						}
						m_dataEnumerator.Position++;
					}
				}

				if (calculatedFieldsReferenced && filterExpression != null)
					ApplyFilter(sc, filterExpression);

				if (DataSource.SortDefinitions.Count > 0)
				{
					if (m_bookmarks.Count > 0)
					{
						// Sorting covers all filtered records; the sorted enumerator then caps
						// Count, so MaxRecords keeps the first N in sort order.
						SortedList sortedList = Sort(DataSource.SortDefinitions, sc, m_dataEnumerator);
						m_dataEnumerator = new DataEnumeratorSorted(this, sortedList);
					}
					else
						m_dataEnumerator = new DataEnumeratorSimple(this);
				}
				else
					m_dataEnumerator = new DataEnumeratorSimple(this);
			}
			finally
			{
				sc.PopDataScope();
			}
		}
		#endregion

		bool AreCalculatedFieldsReferenced( string filter )
		{
			foreach( CalculatedField cf in DataSource.CalculatedFields )
			{
				// Matches whole identifiers, ignoring case.
				if( StringParser.IndexOfIndent( filter, cf.Name, StringParser.Params.DefaultIgnoreCase ) >= 0 )
					return true;
			}
			return false;
		}

		void ApplyFilter( ReportScriptContextBase sc, ExpressionInfo filterExpression )
		{
			m_dataEnumerator.Position = 0;
			// The Count > 0 test ends the loop once every record is removed, because the clamp
			// below then sets Position to -1.
			while (m_dataEnumerator.Position < m_dataEnumerator.Count && m_dataEnumerator.Count > 0)
			{
				bool bValue = sc.Evaluate(filterExpression.Expression, true);
				if (!bValue)
				{
					// After removal the next record shifts into the same position, so it is not
					// advanced. Setting Position again moves the wrapped handler onto that record.
					if (m_calculatedRows != null && m_calculatedRows.Count > m_dataEnumerator.Position)
						m_calculatedRows.RemoveAt(m_dataEnumerator.Position);
					m_bookmarks.RemoveAt(m_dataEnumerator.Position);
					m_dataEnumerator.Position = Math.Min(m_dataEnumerator.Position, m_dataEnumerator.Count - 1);
				}
				else
					m_dataEnumerator.Position++;
			}
		}

		#region ** class SortedList
		class SortedListItem
		{
			public object[] Values;
			public int RecordIndex;
		}

		class SortedList : List<SortedListItem>
		{
			public SortDefinitionCollection Sorting;

			public SortedList(SortDefinitionCollection sorting)
			{
				Sorting = sorting;
			}

			int Compare(ScriptEngine.ScriptEngine se, List<SortDirection> directions, object[] v1, object[] v2)
			{
				for (int i = 0; i < v1.Length; i++)
				{
					int c = se.Compare(v1[i], v2[i]);
					if (c != 0)
					{
						// Reversing the sign per key lets each sort key have its own direction.
						if (directions[i] == SortDirection.Descending)
							return -c;
						else
							return c;
					}
				}
				return 0;
			}

			public bool FindObjectIndex(ReportScriptContextBase rsc, List<SortDirection> directions, object[] values, out int index)
			{
				if (Count == 0)
				{
					index = 0;
					return false;
				}

				int nLow = 0;
				int nHigh = this.Count - 1;
				do
				{
					// Midpoint without overflow, e.g. nLow 2, nHigh 7 gives 4.
					index = (nHigh - nLow) / 2 + nLow;
					int c = Compare(rsc.ScriptEngine, directions, this[index].Values, values);
					if (c == 0)
						return true;
					else if (c < 0) // sortedObject < refObject
						nLow = index + 1;
					else
						nHigh = index - 1;
				} while (nLow <= nHigh);

				// When no item matches, nLow is the insertion point that keeps the list ordered.
				index = nLow;
				return false;
			}

			public SortedListItem Insert(int index, int recordIndex, object[] values)
			{
				SortedListItem item = new SortedListItem() { RecordIndex = recordIndex, Values = values };
				Insert(index, item);
				return item;
			}
		}
		#endregion

		SortedList Sort(SortDefinitionCollection sorting, ReportScriptContextBase sc, DataEnumerator dataEnumerator)
		{
			List<ExpressionInfo> sortExpressions = new List<ExpressionInfo>();
			List<SortDirection> directions = new List<SortDirection>();
			foreach (SortDefinition sd in sorting)
			{
				if (!string.IsNullOrEmpty(sd.Expression))
				{
					ExpressionInfo ei = sc.Parse(sd.Expression.Value);
					if (ei == null)
						throw new DataAccessException(string.Format(Strings.DataSourceSortExpressionInvalid, sd.Expression.Value, sorting.Owner.Name));
					sortExpressions.Add(ei);
					directions.Add(sd.Direction.Value);
				}
			}

			SortedList sortedList = new SortedList(sorting);
			int count = dataEnumerator.Count;
			dataEnumerator.Position = 0;
			while (dataEnumerator.Position < count)
			{
				object[] values = new object[sortExpressions.Count];
				for (int i = 0; i < sortExpressions.Count; i++)
					sc.Evaluate(sortExpressions[i].Expression, null, out values[i]);

				//sorting
				int index;
				// On equal keys the new record is inserted at the matching item's index, ahead of
				// it, so equal keys need not keep source order.
				sortedList.FindObjectIndex(sc, directions, values, out index);
				// During sorting Position equals the record's index in m_bookmarks.
				sortedList.Insert(index, dataEnumerator.Position, values);

				dataEnumerator.Position++;
			}

			//cleanup
			foreach (SortedListItem ins in sortedList)
				ins.Values = null;

			return sortedList;
		}

		#region ** methods
		public override bool BOF()
		{
			return m_dataEnumerator.Position == 0;
		}
		public override bool EOF()
		{
			return m_dataEnumerator.Position >= m_dataEnumerator.Count;
		}
		public override void MoveFirst()
		{
			m_dataEnumerator.Position = 0;
		}
		public override void MoveLast()
		{
			// With no records the position stays at zero, which is both BOF and EOF.
			m_dataEnumerator.Position = m_dataEnumerator.Count > 0 ? m_dataEnumerator.Count - 1 : 0;
		}
		public override void MoveNext()
		{
			// Position may reach Count, which is EOF, but never goes beyond it.
			if (m_dataEnumerator.Position < m_dataEnumerator.Count)
				m_dataEnumerator.Position++;
		}
		public override void MovePrevious()
		{
			if (m_dataEnumerator.Position > 0)
				m_dataEnumerator.Position--;
		}
		/// <summary>
		/// Returns a view position, not a bookmark of the wrapped handler; SetBookmark expects the
		/// same.
		/// </summary>
		public override int GetBookmark()
		{
			return m_dataEnumerator.Position;
		}
		public override void SetBookmark(int bookmark)
		{
			m_dataEnumerator.Position = bookmark;
		}
		#endregion

		#region ** class DataCalculatedField
		class DataCalculatedField : DataField
		{
			AdvancedDataHandler _dataHandler;
			DataColumn _dataColumn;

			public DataCalculatedField(AdvancedDataHandler dataHandler, DataColumn dataColumn)
			{
				_dataHandler = dataHandler;
				_dataColumn = dataColumn;
			}

			public override string Name
			{
				get { return _dataColumn.ColumnName; }
			}
			public override bool Calculated
			{
				get { return true; }
			}
			public override Type Type
			{
				get { return _dataColumn.DataType; }
			}
			public override object Value
			{
				get
				{
					// Rows are found through the record index in m_bookmarks; out of range yields null.
					if (_dataHandler.m_currentRecordIndex < 0 ||
						_dataHandler.m_currentRecordIndex >= _dataHandler.m_calculatedRows.Count)
						return null;

					return _dataColumn[_dataHandler.m_calculatedRows[_dataHandler.m_currentRecordIndex]];
				}
			}
		}
		#endregion

		public override int Count
		{
			get { return m_dataEnumerator.Count; }
		}
	}
}
