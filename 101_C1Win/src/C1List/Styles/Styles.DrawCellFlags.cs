using System;
namespace C1.Win.C1List.Styles {
	[Flags]
	public enum DrawCellFlags {
		None = 0,                  // Don't paint any constituents.
		Background = 1,            // Paint cell background.
		Border = 2,                // Paint cell border.
		Content = 4,               // Paint cell content.
		/// <summary>
		/// All is 1|2|4 = 7, and None (0) paints nothing.
		/// </summary>
		All = Background | Border | Content, // Paint all constituents.
	} // DrawCellFlags
} // C1.Win.C1List.Styles
