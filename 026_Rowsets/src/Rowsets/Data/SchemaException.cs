using System;

namespace C1.Data
{
	/// <summary>
	/// Thrown when an error in data consistency, or processing ocurred.
	/// </summary>
	[Serializable]
	public class SchemaException : C1DataException
	{
		private string _objName = "";
		private string _objTypeName = "";

		protected SchemaException(System.Runtime.Serialization.SerializationInfo si,
			System.Runtime.Serialization.StreamingContext context)
			: base(si, context)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaException"/> class.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SchemaException()
			: base()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaException"/> class using the specified message.
		/// </summary>
		/// <param name="message">The error message.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SchemaException(string message)
			: base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaException"/> class using the specified message and inner exception.
		/// </summary>
		/// <param name="message">The error message.</param>
		/// <param name="innerException">The inner exception. </param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public SchemaException(string message, System.Exception innerException)
			: base(message, innerException)
		{ }

		internal SchemaException(string message, string oName, System.Type t) : base(message)
		{
			// The object name is stored as given, null included, while a null type leaves the type
			// name empty.
			_objName = oName;

			if (t != null)
				_objTypeName = t.FullName;
		}

		/// <summary>
		/// Gets the name of the offended object.
		/// </summary>
		public string ObjectName
		{
			get { return _objName; }
		}

		/// <summary>
		/// Gets the type name of the offended object.
		/// </summary>
		public string ObjectTypeName
		{
			get { return _objTypeName; }
		}
	}
}
