using System;

/// <summary>
/// Indicates that the provided path contains a directory part where only a file name is allowed.
/// </summary>
internal class PathNotInCurrentDirectoryException : ArgumentException
{
	/// <summary>
	/// Thrown when a name contains a directory part and only a bare file name is allowed.
	/// </summary>
	public PathNotInCurrentDirectoryException() : base() { }
}
