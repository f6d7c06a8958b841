using System;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Thrown when an error in database access or communication related to a <see cref="C1.Data.SchemaObjects.Connection"/> occurs.
	/// </summary>
	/// 
	[Serializable]
	public class DbAccessException : C1DataException
	{
		/// <summary>
		/// Empty when no connection was given.
		/// </summary>
		private string _con = "";

		protected DbAccessException(System.Runtime.Serialization.SerializationInfo si,
			System.Runtime.Serialization.StreamingContext context)
			: base(si, context)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="DbAccessException"/> class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public DbAccessException()
			: base()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="DbAccessException"/> class using the specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public DbAccessException(string message)
			: base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="DbAccessException"/> class using the specified message and inner exception.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="innerException">The inner exception. </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public DbAccessException(string message, System.Exception innerException)
			: base(message, innerException)
		{ }

		/// <summary>
		/// Table or view name comes from the base constructor; only the connection name is kept
		/// here.
		/// </summary>
		internal DbAccessException(string message, C1.Data.SchemaObjects.Connection conn, TableView tView)
			: base(message, tView)
		{
			if (conn != null)
			{
				_con = conn.Name;
			}
		}

		internal DbAccessException(string message, C1.Data.SchemaObjects.Connection conn, Table tTable)
			: base(message, tTable)
		{
			if (conn != null)
			{
				_con = conn.Name;
			}
		}

		internal DbAccessException(string message, C1.Data.SchemaObjects.Connection conn)
			: base(message)
		{
			if (conn != null)
			{
				_con = conn.Name;
			}
		}

		/// <summary>
		/// Gets the connection error name.
		/// </summary>
		public string Connection
		{
			get { return _con; }
		}
	}
}
