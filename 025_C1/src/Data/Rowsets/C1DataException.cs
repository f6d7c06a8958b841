/*
 * Defines the exception hierarchy raised by the data layer. C1DataException records the table
 * name, whether that table is a table view, the field name and the row index where an error arose,
 * plus a ShowMessage flag. Its internal constructors fill these from whichever runtime table,
 * field and row they receive, skipping nulls. Subclasses add their own context: a canceled action,
 * an expression error, the connection behind a database access failure, the operation that was
 * disabled or failed, and the schema object involved. DisabledOperationException also builds its
 * message from the operation kinds.
 */
namespace C1.Data {
	using System;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using C1.Data.SchemaObjects;

	[Serializable]
	public class C1DataException: ApplicationException {
		/// <summary>
		/// The defaults describe an error with no context: empty table and field names, row -1, and
		/// a message that should be shown.
		/// </summary>
		private bool errorTableIsTableView=false;
		private string errorTable="";
		private string errorField="";
		private int errorRow=-1;
		private bool showMessage=true;

		protected C1DataException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		/// <summary>
		/// Each constructor that takes a runtime table reads the name through its SchemaTable, so a
		/// non-null table must have one. The row index is the row's rowset position at the time the
		/// exception is built.
		/// </summary>
		internal C1DataException(string message, C1DataTable table, DataField field, Exception innerException, C1DataRow row)
			: base(message, innerException) {
				if (table != null) {
					this.errorTable = table.SchemaTable.Name;
					this.errorTableIsTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
				}
				if (field != null) {
					this.errorField = field.Name;
				}
				if (row != null) {
					errorRow = row.rowset.RowIndex;
				}
			}

		internal C1DataException(string message, C1DataTable table, DataField field, Exception innerException) : base(message, innerException) {
			if (table != null) {
				this.errorTable = table.SchemaTable.Name;
				this.errorTableIsTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
			}
			if (field != null) {
				this.errorField = field.Name;
			}
		}

		internal C1DataException(string message, C1DataTable table, DataField field, C1DataRow row)
			: base(message) {
				if (table != null) {
					this.errorTable = table.SchemaTable.Name;
					this.errorTableIsTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
				}
				if (field != null) {
					this.errorField = field.Name;
				}
				if (row != null) {
					errorRow = row.rowset.RowIndex;
				}
			}

		internal C1DataException(string message, C1DataTable table, DataField field) : base(message) {
			if (table != null) {
				this.errorTable = table.SchemaTable.Name;
				this.errorTableIsTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
			}
			if (field != null) {
				this.errorField = field.Name;
			}
		}

		internal C1DataException(string message, C1DataTable table): base(message) {
			if (table != null) {
				this.errorTable = table.SchemaTable.Name;
				this.errorTableIsTableView = table.SchemaTable is C1.Data.SchemaObjects.TableView;
			}
		}

		/// <summary>
		/// Takes a schema-level table directly, so the name comes from it without a runtime table.
		/// DbAccessException passes a TableView or a Table here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataException(string message, BaseTable baseTable): base(message) {
			if (baseTable != null) {
				this.errorTable = baseTable.Name;
				this.errorTableIsTableView = baseTable is C1.Data.SchemaObjects.TableView;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataException(): base() {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataException(string message, Exception innerException): base(message, innerException) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1DataException(string message, bool showMessage): base(message) {
			this.showMessage = showMessage;
		}

		/// <include file="CodeComments/C1DataException.xml" path="C1DataException/ErrorTable/*" />
		public string ErrorTable {
			get {return errorTable;}
		}

		/// <include file="CodeComments/C1DataException.xml" path="C1DataException/IsTable/*" />
		public bool IsTable {
			// This is only the negation of the view flag, so it is also true when no table was
			// recorded.
			get {return !errorTableIsTableView;}
		}

		/// <include file="CodeComments/C1DataException.xml" path="C1DataException/IsTableView/*" />
		public bool IsTableView {
			get {return errorTableIsTableView;}
		}

		/// <include file="CodeComments/C1DataException.xml" path="C1DataException/ErrorField/*" />
		public string ErrorField {
			get {return errorField;}
		}

		/// <include file="CodeComments/C1DataException.xml" path="C1DataException/ErrorRow/*" />
		public int ErrorRow {
			get {return errorRow;}
		}

		/// <include file="CodeComments/C1DataException.xml" path="C1DataException/ShowMessage/*" />
		public bool ShowMessage {
			// This is the only context value with a public setter.
			// DataActionCanceledException.Create copies it from an inner exception.
			get {return showMessage;}
			set {showMessage = value;}
		}
	}


	[Serializable]
	public class DataActionCanceledException: C1DataException {

		protected DataActionCanceledException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataActionCanceledException(): base(ErrorMessages.ActionCanceled) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataActionCanceledException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataActionCanceledException(string message, Exception innerException): base(message, innerException) {}

		internal DataActionCanceledException(string message, C1DataTable table, DataField field, Exception innerException) : base(message, table, field, innerException) {}

		/// <summary>
		/// Uses the inner exception's message when it has non-blank text, otherwise the standard
		/// canceled text; an inner message "Value too large" is kept, while "  " falls back.
		/// ShowMessage is copied only from an inner C1DataException, so a suppressed message stays
		/// suppressed.
		/// </summary>
		internal static DataActionCanceledException Create(C1DataTable table, DataField field, Exception innerException) {
			string message = ErrorMessages.ActionCanceled;
			if (innerException != null && !TextHelper.IsNullOrTrimEmpty(innerException.Message)) message = innerException.Message;
			DataActionCanceledException ex = new DataActionCanceledException(message, table, field, innerException);
			if (innerException != null && innerException is C1DataException) ex.ShowMessage = ((C1DataException)innerException).ShowMessage;
			return ex;
		}
	}


	[Serializable]
	public class ExpressionException: C1DataException {

		protected ExpressionException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExpressionException(): base() {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExpressionException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExpressionException(string message, Exception innerException): base(message, innerException) {}

		internal ExpressionException(string message, C1DataTable table) : base(message, table) {}
	}


	[Serializable]
	public class DbAccessException: C1DataException {
		/// <summary>
		/// Empty unless an internal constructor received a non-null connection, in which case it
		/// holds that connection's name.
		/// </summary>
		string errorConnection = "";

		protected DbAccessException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DbAccessException(): base() {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DbAccessException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DbAccessException(string message, Exception innerException): base(message, innerException) {}

		internal DbAccessException(string message, Connection connection, TableView tableView) : base(message, tableView) {
			if (connection != null) errorConnection = connection.Name;
		}

		internal DbAccessException(string message, Connection connection, C1.Data.SchemaObjects.Table table) : base(message, table) {
			if (connection != null) errorConnection = connection.Name;
		}
		internal DbAccessException(string message, Connection connection) : base(message) {
			if (connection != null) errorConnection = connection.Name;
		}

		public string Connection {
			get { return errorConnection; }
		}
	}


	[Serializable]
	public class DisabledOperationException: C1DataException {
		/// <summary>
		/// Both stay None unless an internal constructor supplies them.
		/// </summary>
		private OperationEnum operation = OperationEnum.None;
		private OperationEnum insideOperation = OperationEnum.None;

		protected DisabledOperationException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DisabledOperationException(): base() {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DisabledOperationException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DisabledOperationException(string message, Exception innerException): base(message, innerException) {}

		internal DisabledOperationException(string message, C1DataTable table, DataField field, C1DataRow row, OperationEnum operation, OperationEnum insideOperation) : base(message, table, field, row) {
			this.operation = operation;
			this.insideOperation = insideOperation;
		}
		internal DisabledOperationException(string message, C1DataTable table, DataField field, C1DataRow row, OperationEnum operation) : base(message, table, field, row) {
			this.operation = operation;
		}
		internal DisabledOperationException(C1DataTable table, DataField field, C1DataRow row, OperationEnum operation, OperationEnum insideOperation) : base(CreateMessage(operation, insideOperation), table, field, row) {
			this.operation = operation;
		}

		internal DisabledOperationException(C1DataTable table, DataField field, OperationEnum operation) : base(CreateMessage(operation, OperationEnum.None), table, field) {
			this.operation = operation;
		}

		internal DisabledOperationException(C1DataTable table, OperationEnum operation) : base(CreateMessage(operation, OperationEnum.None), table) {
			this.operation = operation;
		}

		/// <summary>
		/// Starts from the text for the disabled operation, or an empty string for any other kind,
		/// then appends a suffix: the first when not inside another operation, otherwise the
		/// second, plus the third only for Initialization. For example, Delete inside
		/// Initialization gives DeletionDisabled, DisabledMessageSuffix2 and
		/// DisabledMessageSuffix3, while AddNew alone gives AddingNewDisabled and
		/// DisabledMessageSuffix1.
		/// </summary>
		private static string CreateMessage(OperationEnum operation, OperationEnum insideOperation) {
			string s = "";
			switch (operation) {
				case OperationEnum.AddNew:
					s = ErrorMessages.AddingNewDisabled;
					break;
				case OperationEnum.Delete:
					s = ErrorMessages.DeletionDisabled;
					break;
				case OperationEnum.Modify:
					s = ErrorMessages.ModificationDisabled;
					break;
				case OperationEnum.Update:
					s = ErrorMessages.UpdatingDbDisabled;
					break;
				case OperationEnum.Fill:
					s = ErrorMessages.FillingRowsetDisabled;
					break;
				default:
					break;
			}

			if (insideOperation == OperationEnum.None) {
				s += ErrorMessages.DisabledMessageSuffix1;
			} else {
				s += ErrorMessages.DisabledMessageSuffix2;
				switch (insideOperation) {
					case OperationEnum.Initialization:
						s += ErrorMessages.DisabledMessageSuffix3;
						break;
					default:
						break;
				}
			}

			return s;
		}

		public OperationEnum Operation {
			get {return operation;}
		}
	}


	[Serializable]
	public class OperationFailureException: C1DataException {
		/// <summary>
		/// None unless an internal constructor names the failed operation.
		/// </summary>
		private OperationEnum operation = OperationEnum.None;

		protected OperationFailureException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OperationFailureException(): base() {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OperationFailureException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public OperationFailureException(string message, Exception innerException): base(message, innerException) {}

		internal OperationFailureException(string message, C1DataTable table, DataField field, C1DataRow row, OperationEnum operation) : base(message, table, field, row) {
			this.operation = operation;
		}

		internal OperationFailureException(string message, OperationEnum operation) : base(message) {
			this.operation = operation;
		}

		internal OperationFailureException(string message, C1DataTable table, DataField field, Exception innerException, C1DataRow row, OperationEnum operation)
			: base(message, table, field, innerException, row) {
				this.operation = operation;
			}

		internal OperationFailureException(string message, Exception innerException, OperationEnum operation) : base(message, innerException) {
			this.operation = operation;
		}

		public OperationEnum Operation {
			get {return operation;}
		}
	}


	[Serializable]
	public class SchemaException: C1DataException {
		private string objectName = ""; 
		private string objectTypeName = "";

		protected SchemaException(SerializationInfo si, StreamingContext context) : base(si, context) {
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SchemaException(): base() {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SchemaException(string message): base(message) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public SchemaException(string message, Exception innerException): base(message, innerException) {}

		/// <summary>
		/// Stores the type's full name as a plain string rather than keeping the Type; a null type
		/// leaves it empty.
		/// </summary>
		internal SchemaException(string message, string objectName, Type objectType): base(message) {
			this.objectName = objectName;
			if (objectType != null) {
				this.objectTypeName = objectType.FullName;
			}
		}

		public string ObjectName {
			get { return objectName; }
		}


		public string ObjectTypeName {
			get { return objectTypeName; }
		}
	}
}
