using System;

/// <summary>
/// Indicates that the provided file name is a reserved name.
/// </summary>
internal class ReservedFileNameException : ArgumentException
{
	/// <summary>
	/// Thrown when FileUtility.IsReservedName accepts the name.
	/// </summary>
	public ReservedFileNameException() : base() { }
}
