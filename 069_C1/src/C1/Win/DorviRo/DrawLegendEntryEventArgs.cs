using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Event data for the DorviRo.DrawLegendEntry event.
	/// </summary>
	public class DrawLegendEntryEventArgs : EventArgs
	{
		private object entry;
		private Color textColor;

		/// <summary>
		/// The colour passed in is the default; a handler may change it before the entry is drawn.
		/// </summary>
		internal DrawLegendEntryEventArgs(object entryValue, Color color)
		{
			entry = entryValue;
			textColor = color;
		}

		/// <summary>
		/// An object which is the "legend entry"(column label) for event.
		/// </summary>
		[Summary("Gets object which is the legend entry.")]
		public object Entry
		{
			// Typed as object because the entry's type is set by the caller, not by this class.
			get { return entry; }
		}

		/// <summary>
		/// Gets or sets a color of text for the legend entry.
		/// </summary>
		[Summary("Gets or sets a color of text for the legend entry.")]
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}
	}
}
