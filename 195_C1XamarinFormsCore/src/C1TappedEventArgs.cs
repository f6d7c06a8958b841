/*
 * Tap event data built on GaldaZoEventArgs, adding the right-button, pointer-down and pen-barrel
 * flags; the tap position comes from the base GetPosition.
 */
using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
	public class C1TappedEventArgs : GaldaZoEventArgs
	{
		public C1TappedEventArgs(object originalArgs, bool isRightTapped = false, bool isDown = true, bool isBarrelButtonDown = false)
			: base(originalArgs)
		{
			IsRightTapped = isRightTapped;
			IsDown = isDown;
			IsBarrelButtonDown = isBarrelButtonDown;
		}

		public bool IsRightTapped { get; private set; }

		public bool IsDown { get; private set; }

		public bool IsBarrelButtonDown { get; private set; }

		/// <summary>
		/// Marked obsolete with error set to true, so any use of HitPoint fails to compile.
		/// </summary>
		[Obsolete("Use GetPosition method instead.", true)]
		public Point HitPoint
		{
			get { throw new NotImplementedException(); }
		}
	}
}
