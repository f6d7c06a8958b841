/*
 * Argument types for scroll viewer view and size events. Each constructor is internal, so only
 * this assembly creates them, and the changing arguments carry the view that is about to be
 * applied.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Thread = System.Threading.Thread;
using Object = Java.Lang.Object;

namespace C1.Android.Core
{
	public class C1ScrollViewerViewChangingEventArgs : EventArgs
	{
		internal C1ScrollViewerViewChangingEventArgs(C1ScrollViewerView nextView)
		{
			NextView = nextView;
		}

		public C1ScrollViewerView NextView { get; private set; }
	}

	public class C1ScrollViewerViewChangedEventArgs : EventArgs
	{ 
		internal C1ScrollViewerViewChangedEventArgs() { }
	}

	public class C1ScrollViewerSizeChangedEventArgs : EventArgs
	{
		internal C1ScrollViewerSizeChangedEventArgs() { }
	}
}
