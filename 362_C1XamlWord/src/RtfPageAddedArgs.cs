using System;
using C1.Xaml.Word.Objects;

namespace C1.Xaml.Word
{
	/// <summary>
	/// Carries the content of a page that has just been added.
	/// </summary>
	public class RtfPageAddedArgs : EventArgs
	{
		public readonly IRtfContent Content;

		public RtfPageAddedArgs(IRtfContent content)
		{
			Content = content;
		}
	}
}
