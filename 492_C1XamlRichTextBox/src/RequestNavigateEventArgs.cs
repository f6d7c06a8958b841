using System;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Provides data for the <see cref="C1RichTextBox.RequestNavigate"/> event.
	/// </summary>
	public class RequestNavigateEventArgs: EventArgs
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestNavigateEventArgs"/> class.
		/// </summary>
		/// <param name="hyperlink">
		/// The <see cref="C1Hyperlink"/> object raising the event.
		/// </param>
		public RequestNavigateEventArgs(C1Hyperlink hyperlink)
		{
			// The hyperlink is stored as given, without a null check, and cannot be replaced
			// afterwards because its setter is private.
			Hyperlink = hyperlink;
		}

		/// <summary>
		/// Gets the <see cref="C1Hyperlink"/> object raising the event
		/// </summary>
		public C1Hyperlink Hyperlink { get; private set; }
	}
}
