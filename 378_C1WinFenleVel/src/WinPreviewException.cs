using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel
{
	
	/// <summary>
	/// The exception class used by FenleVelPane.
	/// May be thrown by FenleVelPane methods.
	/// </summary>
	[DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class WinPreviewException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the WinPreviewException class.
		/// </summary>
		/// <param name="text">The exception text.</param>
		public WinPreviewException(string text)
			: base(text)
		{
		}
	}
}
