using System;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Provides data for the <see cref="C1RichTextBox.TextDragMove"/> event.
	/// </summary>
    public class TextDragMoveEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets a  <see cref="C1TextPointer"/>, a zero-width position in text structure, 
		/// specifying position where the content is being dragged.
		/// </summary>
		public C1TextPointer Position
		{
			// Public setter, so any code holding these args can change the reported drag position.
			get;
			set;
		}
	}
}
