using System;
using System.Runtime.Serialization;

namespace C1.TalleRen
{
	/// <summary>
	/// Exception thrown when a problem happens accesing data.
	/// </summary>
	[Serializable]
	public class DataAccessException : ApplicationException
	{
		/// <summary>
		/// Creates a new instance of the exception.
		/// </summary>
		public DataAccessException()
			: base()
		{
		}

		/// <summary>
		/// Creates a new instance of the exception.
		/// </summary>
		/// <param name="msg">Message describing the exception.</param>
		public DataAccessException(string msg)
			: base(msg)
		{
		}

		/// <summary>
		/// Creates a new instance of the exception.
		/// </summary>
		/// <param name="msg">Message describing the exception.</param>
		/// <param name="x">InnerException in case when this exception is used as wrapper for a system exception.</param>
		public DataAccessException(string msg, Exception x)
			: base(msg, x)
		{
		}

		/// <summary>
		/// Initializer for deserialization
		/// </summary>
		/// <param name="si">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="sc">The StreamingContext that contains contextual information about the source or destination.</param>
		protected DataAccessException(SerializationInfo si, StreamingContext sc)
			: base(si, sc)
		{
		}
	}
}
