#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A DataHandler which is based on a IBraneLiaRecordset and on a DataSource.
	/// </summary>
	internal class FlexReportRecordsetDataHandler : DataSourceBasedDataHandler
	{
		// A recordset used by this data handler.
		private IBraneLiaRecordset _recordset;

		// The names of the fields.
		private string[] _fieldNames;

		// The types of the fields.
		private Type[] _fieldTypes;

		/// <summary>
		/// Creates a new instance of the FlexReportRecordsetDataHandler class.
		/// </summary>
		/// <param name="dataSource">The DataSource object to which this data handler belongs.</param>
		/// <param name="recordset">A recordset to use.</param>
		public FlexReportRecordsetDataHandler(DataSource dataSource, IBraneLiaRecordset recordset)
			: base(dataSource)
		{
			// Names and types are read once here; the field count is fixed by the names array, so
			// the types array must be at least as long.
			this._recordset = recordset;
			this._fieldNames = this._recordset.GetFieldNames();
			this._fieldTypes = this._recordset.GetFieldTypes();

#if WINFORMS
			List<C1.Win.FlexReport.DataField> fields = new List<C1.Win.FlexReport.DataField>();
#else
			List<C1.Xaml.FlexReport.DataField> fields = new List<C1.Xaml.FlexReport.DataField>();
#endif

			for (int i = 0; i < this._fieldNames.Length; i++)
			{
				// Each field keeps only its index and reads name, type and value lazily through
				// this handler.
				fields.Add(new DataField(this, i));
			}

			m_Fields = new DataFieldCollection(fields);
		}

		/// <summary>
		/// Returns whether the current position is on the first record.
		/// </summary>
		/// <returns>true, if this is the first record; otherwise false</returns>
		public override bool BOF()
		{
			// All navigation is passed straight to the recordset, so BOF, EOF and bookmark meaning
			// are whatever the recordset defines.
			return this._recordset.BOF();
		}

		/// <summary>
		/// Returns whether the current position is after the last record (or passed the end).
		/// </summary>
		/// <returns>true, if this is the last record; otherwise false</returns>
		public override bool EOF()
		{
			return this._recordset.EOF();
		}

		/// <summary>
		/// Moves to the first record.
		/// </summary>
		public override void MoveFirst()
		{
			this._recordset.MoveFirst();
		}

		/// <summary>
		/// Moves to the last record.
		/// </summary>
		public override void MoveLast()
		{
			this._recordset.MoveLast();
		}

		/// <summary>
		/// Moves to the previous record.
		/// </summary>
		public override void MovePrevious()
		{
			this._recordset.MovePrevious();
		}

		/// <summary>
		/// Moves to the next record.
		/// </summary>
		public override void MoveNext()
		{
			this._recordset.MoveNext();
		}

		/// <summary>
		/// Gets the position of the current record.
		/// </summary>
		/// <returns>The bookmark for the current record.</returns>
		public override int GetBookmark()
		{
			return this._recordset.GetBookmark();
		}

		/// <summary>
		/// Moves the position to the record specified by a bookmark.
		/// </summary>
		/// <param name="bookmark">A bookmark for a record.</param>
		public override void SetBookmark(int bookmark)
		{
			this._recordset.SetBookmark(bookmark);
		}

		/// <summary>
		/// Gets the directly associated recordset.
		/// </summary>
		public IBraneLiaRecordset Recordset
		{
			get
			{
				return this._recordset;
			}
		}

		/// <summary>
		/// Returns the number of records.
		/// </summary>
		public override int Count
		{
			get
			{
				return this._recordset.Count;
			}
		}

		/// <summary>
		/// Represents a recordset field.
		/// </summary>
#if WINFORMS
		private class DataField : C1.Win.FlexReport.DataField
#else
		private class DataField : C1.Xaml.FlexReport.DataField
#endif
		{
			/// <summary>
			/// The data handler to which this DataField belongs.
			/// </summary>
			public FlexReportRecordsetDataHandler DataHandler;

			/// <summary>
			/// The index of the field in its list of fields.
			/// </summary>
			public int Index;

			/// <summary>
			/// Creates a new instance of the DataField class.
			/// </summary>
			/// <param name="dataHandler">DataHandler that contains the field.</param>
			/// <param name="index">Index of the field within its collection.</param>
			public DataField(FlexReportRecordsetDataHandler dataHandler, int index)
			{
				this.DataHandler = dataHandler;
				this.Index = index;
			}

			/// <summary>
			/// Gets the field name.
			/// </summary>
			public override string Name
			{
				get
				{
					return this.DataHandler._fieldNames[this.Index];
				}
			}

			/// <summary>
			/// Gets the type of the actual data.
			/// </summary>
			public override Type Type
			{
				get
				{
					return this.DataHandler._fieldTypes[this.Index];
				}
			}

			/// <summary>
			/// Specifies whether the field value is calculated.
			/// </summary>
			public override bool Calculated
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Gets the field value.
			/// </summary>
			public override object Value
			{
				get
				{
					// At EOF there is no current record, so null is returned instead of asking the
					// recordset for a value.
					if (this.DataHandler.EOF())
					{
						return null;
					}

					return this.DataHandler.Recordset.GetFieldValue(this.Index);
				}
			} //Value
		}
	}
}
