using System;
#if WINDOWS_UWP
using C1.Xaml.Word.Objects;
#else
using C1.ElbeLio.Objects;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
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
