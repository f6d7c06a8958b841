using System;

/// <summary>
/// Indicates that the provided file name is empty.
/// </summary>
internal class EmptyFileNameException : ArgumentException
{
	/// <summary>
	/// Thrown when the name without extension is empty.
	/// </summary>
	public EmptyFileNameException() : base() { }
}
