using System;

/// <summary>
/// Indicates that the provided path resolves onto a volume where this is not allowed.
/// </summary>
internal class VolumeNotAllowedException : ArgumentException
{
	/// <summary>
	/// Thrown by TryResolvePath when a relative path would resolve onto a drive.
	/// </summary>
	public VolumeNotAllowedException() : base() { }
}
