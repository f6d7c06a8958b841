/*
 * Wraps a drag state together with Windows Forms drag arguments, built either from managed
 * DragEventArgs or from the native drop-target values.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	internal class NotifyDragEventArgs : EventArgs
	{
		public NotifyDragEventArgs()
		{
			state = DragStates.Leave;
		}

		public NotifyDragEventArgs(DragStates state, DragEventArgs args)
		{
			this.state = state;
			this.args = args;
		}

		/// <summary>
		/// For Leave no arguments are built and Args stays null; otherwise the native effect serves
		/// as both the allowed and the current effect.
		/// </summary>
		public NotifyDragEventArgs(DragStates state, DataObject dataObject, uint grfKeyState, HTML.tagPOINT point, uint pdwEffect)
		{
			this.state = state;
			if (this.state != DragStates.Leave)
			{
				DragDropEffects e = (DragDropEffects)pdwEffect;
				this.args = new DragEventArgs(dataObject, (int)grfKeyState, point.X, point.Y, e, e);
			}
		}

		public DragStates State
		{
			get
			{
				return state;
			}
		}

		public DragEventArgs Args
		{
			get
			{
				return args;
			}
		}

		DragStates state = DragStates.Leave;
		DragEventArgs args = null;
	}
}
