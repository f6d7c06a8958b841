using System.Windows.Input;
using System.Windows;

namespace C1.WPF.Core
{
	/// <summary>
	/// Mirroring <see cref="Cursors"/>.
	/// </summary>
	internal static class CursorEx
	{
		/// <summary>
		/// Get the current override cursor.
		/// </summary>
		internal static Cursor GetCursor() => Mouse.OverrideCursor;
		/// <summary>
		/// Set the current override cursor.
		/// </summary>
		internal static void SetCursor(Cursor cursor)
			=> Mouse.OverrideCursor = cursor;

		#region Universal

		/// <summary>
		/// The setters allow internal code to swap these cursors, so callers should read them each
		/// time.
		/// </summary>
		public static Cursor SizeWestEast { get; internal set; } = Cursors.SizeWE;
		public static Cursor SizeNorthSouth { get; internal set; } = Cursors.SizeNS;

		#endregion

		#region Desktop

		public static Cursor Arrow { get; internal set; } = Cursors.Arrow;

		#endregion
	}
}
