using System;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// This type supports .NET Framework infrastructure and is not intended to be used directly from your code.
	/// </summary>
	internal class OwnerChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Either bar may be null where no old or new owner exists.
		/// </summary>
		internal IBarInternal OldBar;
		internal IBarInternal NewBar;

		internal OwnerChangedEventArgs( IBarInternal oldBar, IBarInternal newBar )
		{
			OldBar = oldBar;
			NewBar = newBar;
		}
	}

}
