using System;
using System.ComponentModel;


namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides information about an error that occurs while updating a data-bound value from a control.
	/// </summary>
	[Serializable]
	public class DataSourceException : ApplicationException
	{
		/// <summary>
		/// Sender and value are filled only by the internal constructor; other constructors leave
		/// them null, deserialization included.
		/// </summary>
		private object iSender;
		private object iValue;


		/// <summary>
		/// Used when writing the control's value back to the data source fails; the inner exception
		/// holds the original error.
		/// </summary>
		internal DataSourceException(object sender, object value, string message, Exception innerException) : base(message, innerException)
		{
			iSender = sender;
			iValue = value;
		}


		/// <summary>
		/// Creates an empty DataSourceException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException()
		{
		}


		/// <summary>
		/// Creates a DataSourceException with a specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message) : base(message)
		{
		}


		/// <summary>
		/// Creates a DataSourceException with a specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="innerException">The internal exception.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSourceException(string message, Exception innerException) : base(message, innerException)
		{
		}


		/// <summary>
		/// Creates a DataSourceException with serialized data.
		/// </summary>
		/// <param name="info">SerializationInfo.</param>
		/// <param name="context">StreamingContext.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DataSourceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Gets the sender, raising the exception.
		/// </summary>
		public object Sender
		{
			get
			{
				return iSender;
			}
		}
		
		/// <summary>
		/// Gets the value obtained from the control.
		/// </summary>
		public object Value
		{
			get
			{
				return iValue;
			}
		}
	}
}
