using System;

namespace C1.Data
{
	/// <summary>
	/// Thrown when an action causes an exception on a <see cref="C1DataTable"/>, <see cref="C1DataRow"/> or <see cref="DataField"/>.
	/// </summary>
	[Serializable]
	public class C1DataException : System.ApplicationException
	{
		private string _table = "";
		private string _field = "";
		/// <summary>
		/// -1 means the error is not tied to a row.
		/// </summary>
		private int _row = -1;
		/// <summary>
		/// False when no table was given, so IsTable is then true even without a table.
		/// </summary>
		private bool _tview;
		private bool _showMsg = true;

		/// <summary>
		/// Serialization constructor; the table, field and row values are not restored from the
		/// stream and keep their defaults.
		/// </summary>
		protected C1DataException(System.Runtime.Serialization.SerializationInfo si,
			System.Runtime.Serialization.StreamingContext context)
			: base(si, context)
		{ }

		internal C1DataException(string message, C1DataTable dataTable, DataField df, System.Exception innerException, C1DataRow dr)
			: base(message, innerException)
		{
			if (dataTable != null)
			{
				_table = dataTable.SchemaTable.Name;
				_tview = dataTable.SchemaTable is C1.Data.SchemaObjects.TableView;
			}

			if (df != null)
				_field = df.Name;

			// The row number is read when the exception is created, so it does not follow later
			// moves of the row.
			if (dr != null)
				_row = dr.InternalRowObj.RowNo;
		}

		internal C1DataException(string message, C1DataTable dataTable, DataField df, System.Exception innerException)
			: base(message, innerException)
		{
			if (dataTable != null)
			{
				_table = dataTable.SchemaTable.Name;
				_tview = dataTable.SchemaTable is C1.Data.SchemaObjects.TableView;
			}

			if (df != null)
				_field = df.Name;
		}

		internal C1DataException(string message, C1DataTable dataTable, DataField df, C1DataRow dr)
			: base(message)
		{
			if (dataTable != null)
			{
				_table = dataTable.SchemaTable.Name;
				_tview = dataTable.SchemaTable is C1.Data.SchemaObjects.TableView;
			}

			if (df != null)
				_field = df.Name;

			if (dr != null)
				_row = dr.InternalRowObj.RowNo;
		}

		internal C1DataException(string message, C1DataTable dataTable, DataField df)
			: base(message)
		{
			if (dataTable != null)
			{
				_table = dataTable.SchemaTable.Name;
				_tview = dataTable.SchemaTable is C1.Data.SchemaObjects.TableView;
			}

			if (df != null)
				_field = df.Name;
		}

		internal C1DataException(string message, C1DataTable dataTable)
			: base(message)
		{
			if (dataTable != null)
			{
				_table = dataTable.SchemaTable.Name;
				_tview = dataTable.SchemaTable is C1.Data.SchemaObjects.TableView;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataException"/> class using the specified message, and the base table io <see cref="C1.Data.SchemaObjects.BaseTable"/>.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="baseTable"><see cref="C1.Data.SchemaObjects.BaseTable"/> object associated with the exception.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1DataException(string message, C1.Data.SchemaObjects.BaseTable baseTable) : base(message)
		{
			if (baseTable != null)
			{
				_table = baseTable.Name;
				_tview = baseTable is C1.Data.SchemaObjects.TableView;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataException"/> class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1DataException() : base()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataException"/> class using the specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1DataException(string message) : base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataException"/> class using the specified message and inner exception.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="innerException">The inner exception. </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1DataException(string message, System.Exception innerException) : base(message, innerException)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataException"/> class using the specified message, and a parameter indicating if
		/// the message should be shown when the component's <see cref="P:C1.Data.DataEngine.ShowDesignErrors"/> property is set to true.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="showMessage">If true, the message is going to be shown when the component's <see cref="P:C1.Data.DataEngine.ShowDesignErrors"/> property is set to true.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1DataException(string message, bool showMessage) : base(message)
		{
			// Only this constructor can turn the message off; all others leave it on.
			this._showMsg = showMessage;
		}

		/// <summary>
		/// Get the Table or TableView name that caused the error.
		/// </summary>
		public string ErrorTable
		{
			get { return _table; }
		}

		/// <summary>
		/// Returns true if the exception was caused by a table object.
		/// </summary>
		public bool IsTable
		{
			get { return !_tview; }
		}

		/// <summary>
		/// Returns true if the exception was caused by a table view object.
		/// </summary>
		public bool IsTableView
		{
			get { return _tview; }
		}

		/// <summary>
		/// Get the field name that caused the error.
		/// </summary>
		public string ErrorField
		{
			get { return _field; }
		}

		/// <summary>
		/// Get the record number that caused the error. 
		/// </summary>
		public int ErrorRow
		{
			get { return _row; }
		}

		/// <summary>
		/// Gets or sets a bool value indicating if a message should be shown when
		/// the component's <see cref="P:C1.Data.DataEngine.ShowDesignErrors"/> property is set to true.
		/// </summary>
		public bool ShowMessage
		{
			get { return this._showMsg; }
			set { this._showMsg = value; }
		}
	}
}
