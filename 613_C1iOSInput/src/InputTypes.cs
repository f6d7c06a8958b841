/*
 * Two EventArgs subclasses with empty parameterless constructors; they carry no data beyond their
 * type.
 */
using System;
using UIKit;

namespace C1.iOS.Input
{
	public class DropDownOpenChangedEventArgs : EventArgs
	{
		public DropDownOpenChangedEventArgs()
		{

		}
	}
	
	public class DropDownOpenChangingEventArgs : EventArgs
	{
		public DropDownOpenChangingEventArgs()
		{
		}
	}
}
