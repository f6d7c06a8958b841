using System;

namespace C1.Xaml.RichTextBox.Documents
{
	/// <summary>
	/// Provides data for the <see cref="C1RichTextBox.Cutting"/>, <see cref="C1RichTextBox.Copying"/>, <see cref="C1RichTextBox.Pasting"/> events.
	/// </summary>
	public class ClipboardEventArgs : EventArgs
    {
		/// <summary>
		/// Gets or sets a value determining if the event was handled.
		/// </summary>
		public bool Handled
		{
			// Starts false. One args type serves the cut, copy and paste events alike.
			get;
			set;
		}
    }
}
