/// <summary>
/// Provides a more specific exception for errors during PDF export.
/// </summary>
internal class AppDetailedException : AppException
{
	/// <summary>
	/// Initializes a new instance of the <see cref="AppDetailedException"/> class
	/// with the specified message.
	/// </summary>
	/// <param name="message">The message that describes the error.</param>
	public AppDetailedException(string message) : base(message)
	{
	}
}
