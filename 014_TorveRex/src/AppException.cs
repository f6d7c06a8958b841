using System;

/// <summary>
/// Provides basic exceptions for errors during PDF export.
/// </summary>
internal class AppException : Exception
{
	/// <summary>
	/// Initializes a new instance of the <see cref="AppException"/> class with the specified
	/// message.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	public AppException(string message) : base(message)
	{
	}
}
