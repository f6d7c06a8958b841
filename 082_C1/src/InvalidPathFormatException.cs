using System;

/// <summary>
/// Indicates that the provided path has an invalid format.
/// </summary>
internal class InvalidPathFormatException : ArgumentException
{
	/// <summary>
	/// Thrown when a name is empty or does not resolve into the current directory.
	/// </summary>
	public InvalidPathFormatException() : base() { }
}
