using System.Windows.Input;

namespace C1.WPF.Core
{
	/// <summary>
	/// Defines handy constants for keys and provides helper methods to work working with keyboard.
	/// </summary>
	public static class C1KeyboardHelper
	{
		/// <summary>
		/// Gets <see cref="Key.Left"/> static property.
		/// </summary>
		public static Key Left => Key.Left;

		/// <summary>
		/// Gets <see cref="Key.Right"/> static property.
		/// </summary>
		public static Key Right => Key.Right;

		/// <summary>
		/// Gets <see cref="Key.Up"/> static property.
		/// </summary>
		public static Key Up => Key.Up;

		/// <summary>
		/// Gets <see cref="Key.Down"/> static property.
		/// </summary>
		public static Key Down => Key.Down;

		/// <summary>
		/// Gets <see cref="Key.F2"/> static property.
		/// </summary>
		public static Key F2 => Key.F2;

		/// <summary>
		/// Gets <see cref="Key.F5"/> static property.
		/// </summary>
		public static Key F5 => Key.F5;

		/// <summary>
		/// Gets <see cref="Key.Enter"/> static property.
		/// </summary>
		public static Key Enter => Key.Enter;

		/// <summary>
		/// Gets <see cref="Key.Delete"/> static property.
		/// </summary>
		public static Key Delete => Key.Delete;

		/// <summary>
		/// Gets <see cref="Key.Escape"/> static property.
		/// </summary>
		public static Key Escape => Key.Escape;

		/// <summary>
		/// Gets <see cref="Key.Back"/> static property.
		/// </summary>
		public static Key Back => Key.Back;

		/// <summary>
		/// Gets <see cref="Key.A"/> static property.
		/// </summary>
		public static Key A => Key.A;

		/// <summary>
		/// Gets <see cref="Key.C"/> static property.
		/// </summary>
		public static Key C => Key.C;

		/// <summary>
		/// Gets <see cref="Key.V"/> static property.
		/// </summary>
		public static Key V => Key.V;

		/// <summary>
		/// Gets <see cref="Key.X"/> static property.
		/// </summary>
		public static Key X => Key.X;

		/// <summary>
		/// Gets <see cref="Key.Home"/> static property.
		/// </summary>
		public static Key Home => Key.Home;

		/// <summary>
		/// Gets <see cref="Key.End"/> static property.
		/// </summary>
		public static Key End => Key.End;

		/// <summary>
		/// Gets <see cref="Key.PageUp"/> static property.
		/// </summary>
		public static Key PageUp => Key.PageUp;

		/// <summary>
		/// Gets <see cref="Key.PageDown"/> static property.
		/// </summary>
		public static Key PageDown => Key.PageDown;

		/// <summary>
		/// Gets <see cref="Key.Tab"/> static property.
		/// </summary>
		public static Key Tab => Key.Tab;

		/// <summary>
		/// Gets <see cref="Key.Apps"/> static property.
		/// </summary>
		public static Key Menu => Key.Apps;

		/// <summary>
		/// Proxy method for <see cref="KeyboardEx"/> IsCtrlPressed method.
		/// </summary>
		/// <param name="keyEvent">Key event argument.</param>
		/// <returns>A value that indicates whether the Ctrl key is pressed based on the key event.</returns>
		public static bool IsCtrlPressed(KeyEventArgs keyEvent)
		{
			// The event argument is passed to KeyboardEx unchanged, so this returns exactly what
			// KeyboardEx returns for it, null included.
			return KeyboardEx.IsCtrlPressed(keyEvent);
		}

		/// <summary>
		/// Proxy method for <see cref="KeyboardEx"/> IsShiftPressed method.
		/// </summary>
		/// <param name="keyEvent">Key event argument.</param>
		/// <returns>A value that indicates whether the Shift key is pressed based on the key event.</returns>
		public static bool IsShiftPressed(KeyEventArgs keyEvent)
		{
			// Same pass-through as IsCtrlPressed; no checks are made here.
			return KeyboardEx.IsShiftPressed(keyEvent);
		}

		/// <summary>
		/// Proxy method for <see cref="KeyboardEx"/> IsAltPressed method.
		/// </summary>
		/// <param name="keyEvent">Key event argument.</param>
		/// <returns>A value that indicates whether the Alt key is pressed based on the key event.</returns>
		public static bool IsAltPressed(KeyEventArgs keyEvent)
		{
			// Same pass-through as IsCtrlPressed; no checks are made here.
			return KeyboardEx.IsAltPressed(keyEvent);
		}

		/// <summary>
		/// Proxy method for <see cref="KeyboardEx"/> IsCommandPressed method.
		/// </summary>
		/// <param name="keyEvent">Key event argument.</param>
		/// <returns>A value that indicates whether the Command key is pressed based on the key event.</returns>
		public static bool IsCommandPressed(KeyEventArgs keyEvent)
		{
			// Same pass-through as IsCtrlPressed; no checks are made here.
			return KeyboardEx.IsCommandPressed(keyEvent);
		}

		/// <summary>
		/// Proxy method for <see cref="KeyboardEx"/> GetKey method.
		/// </summary>
		/// <param name="keyEvent">Key event argument.</param>
		/// <returns>Key from the key event (if not 'ImeProcessed').</returns>
		public static Key GetKey(KeyEventArgs keyEvent)
		{
			// The ImeProcessed handling described above is done in KeyboardEx; this method only
			// forwards the event.
			return KeyboardEx.GetKey(keyEvent);
		}

		/// <summary>
		/// Proxy method for <see cref="KeyboardEx"/> GetChar method.
		/// </summary>
		/// <param name="keyEvent">Key event argument.</param>
		/// <returns>Char from the key event (if not 'ImeProcessed').</returns>
		public static char GetChar(KeyEventArgs keyEvent)
		{
			// Forwards to KeyboardEx; any handling of ImeProcessed or of keys with no character
			// happens there.
			return KeyboardEx.GetChar(keyEvent);
		}
	}
}
