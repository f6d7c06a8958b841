using System;

namespace C1.Xaml.Ssrs
{
	/// <summary>
	/// Exception that will be thrown when SecurityException occurs during the communication with the server
	/// </summary>
	public class SecurityException : Exception
	{
		private string _path;

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityException"/> class.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="ex">The exception that is the cause of the current exception.</param>
		public SecurityException(string path, Exception ex) : base(null, ex)
		{
			_path = path;
		}

		/// <summary>
		/// Gets the path.
		/// </summary>
		/// <value>The path.</value>
		public string Path
		{
			get { return _path; }
		}
	}
}
