/*
 * Event data for a thumbnail toolbar click, carrying the clicked button and its index as given by
 * whatever raises the event.
 */
using System;

namespace C1.Win.C1Win7Pack
{
	/// <summary>Contains parameters about the <see cref="C1ThumbnailToolbar.ButtonClick"/> event.</summary>
	public class ThumbButtonEventArgs : EventArgs
	{
		private C1ThumbButton _button;
		private int _index;

		public ThumbButtonEventArgs(C1ThumbButton button, int index)
		{
			_button = button;
			_index = index;
		}

		public C1ThumbButton Button
		{
			get { return _button; }
		}

		public int ButtonIndex
		{
			get { return _index; }
		}
	}
}
