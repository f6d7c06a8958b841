using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Provides data for the <see cref="C1RichTextBox.ContextMenuOpening"/> event.
	/// </summary>
	public class ContextMenuOpeningEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the current selection of <see cref="C1RichTextBox"/>.
		/// </summary>
		public C1TextRange Selection
		{
			get; private set;
		}

		/// <summary>
		/// Gets or sets a value determining if the event was handled.
		/// If set to <c>True</c> then the context menu will not be shown.
		/// </summary>
		public bool Handled
		{
			get;
			set;
		}

		internal Point Position { get; private set; }
		internal RoutedEventArgs OriginalEventArgs { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenuOpeningEventArgs"/> class.
		/// </summary>
		/// <param name="selection">Gets the current selection of <see cref="C1RichTextBox"/>.</param>
		public ContextMenuOpeningEventArgs(C1TextRange selection)
		{
			Selection = selection;
		}

		/// <summary>
		/// This internal overload also records where the menu was requested and the raw routed
		/// args. The public constructor leaves Position at the default point and OriginalEventArgs
		/// null.
		/// </summary>
		internal ContextMenuOpeningEventArgs(C1TextRange selection, Point point, RoutedEventArgs args)
		{
			Selection = selection;
			Position = point;
			OriginalEventArgs = args;
		}
	}
}
