using System;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Provides data for the <see cref="C1RichTextBox.TextDrop"/> event.
	/// </summary>
	public class TextDropEventArgs : EventArgs
	{
		/// <summary>
		/// Gets a  <see cref="C1TextPointer"/>, a zero-width position in text structure,
		/// specifying position where the content is being dragged.
		/// </summary>
		public C1TextPointer Position
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets a value determining if the event was handled.
		/// </summary>
		public bool Handled
		{
			get;
			set;
		}

		/// <summary>
		/// Only code in this assembly can create these args, so Position is fixed at construction
		/// and handlers can change only Handled.
		/// </summary>
		internal TextDropEventArgs(C1TextPointer position)
		{
			Position = position;
		}
	}
}
