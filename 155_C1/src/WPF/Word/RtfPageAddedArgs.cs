/*
 * Event arguments that carry one IRtfContent object, fixed at construction.
 */
using System;

namespace C1.WPF.Word
{
	using C1.WPF.Word.Objects;

	class RtfPageAddedArgs : EventArgs
	{
		public readonly IRtfContent Content;

		public RtfPageAddedArgs( IRtfContent content )
		{
			this.Content = content;
		}
	}
}
