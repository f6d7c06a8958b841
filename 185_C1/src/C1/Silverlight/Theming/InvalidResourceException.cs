using System;

namespace C1.Silverlight.Theming
{
	///<summary>The exception that is thrown when the resource file is not the way that it is expected to be.</summary>
	public class InvalidResourceException : Exception
	{
		///<summary>Gets the URI of the offending resource.</summary>
		public Uri Uri { get; private set; }

		///<summary>Constructs a new instance of InvalidResourceException.</summary>
		public InvalidResourceException()
		{
		}

		///<summary>Constructs a new instance of InvalidResourceException.</summary>
		///<param name="message">The message of the exception.</param>
		public InvalidResourceException(string message) : base(message)
		{
		}

		///<summary>Constructs a new instance of InvalidResourceException.</summary>
		///<param name="message">The message of the exception.</param>
		///<param name="innerException">The inner exception.</param>
		public InvalidResourceException(string message, Exception innerException) : base(message, innerException)
		{
		}

		///<summary>Constructs a new instance of InvalidResourceException.</summary>
		///<param name="message">The message of the exception.</param>
		///<param name="uri">The URI of the offending resource.</param>
		public InvalidResourceException(string message, Uri uri) : base(message)
		{
			// Uri stays null for the constructors that take no uri; only this one and the next one
			// set it.
			Uri = uri;
		}

		///<summary>Constructs a new instance of InvalidResourceException.</summary>
		///<param name="message">The message of the exception.</param>
		///<param name="uri">The URI of the offending resource.</param>
		///<param name="innerException">The inner exception.</param>
		public InvalidResourceException(string message, Uri uri, Exception innerException) : base(message, innerException)
		{
			Uri = uri;
		}
	}
}
