using System;

namespace C1.Win.CalviNix
{
	/// <summary>
	///	Exception class to stop immediately if some requirement for library work is not fulfilled
	/// </summary>
	public class CalviNixException : InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixException"/> class.
		/// </summary>
		public CalviNixException()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixException"/> class with
		/// a specified error message.
		/// </summary>
		/// <param name="description">The message that describes the error.</param>
		public CalviNixException(string description) : base(description)
		{ }
	}
}
