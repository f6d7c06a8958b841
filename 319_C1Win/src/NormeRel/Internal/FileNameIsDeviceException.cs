using System;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// The exception that is thrown when file name represents a device.
	/// </summary>
	internal class FileNameIsDeviceException : ArgumentException
	{
		/// <summary>
		/// Has no message or parameter name; the type itself names the failure.
		/// </summary>
		public FileNameIsDeviceException()
		{
		}
	}
}
