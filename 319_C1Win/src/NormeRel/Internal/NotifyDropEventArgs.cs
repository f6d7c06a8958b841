/*
 * Passes the native parameters of one drop to handlers, which can change the effect or cancel the
 * drop through the two writable properties.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	internal class NotifyDropEventArgs : EventArgs
	{
		#region Private Fields

		private DataObject dataObject;
		private HTML.IDropTarget dropTarget;
		private uint grfKeyState;
		private uint pdwEffect;
		private HTML.tagPOINT point;
		private bool canceled;

		#endregion

		#region Public Methods

		#region NotifyDropEventArgs()
		public NotifyDropEventArgs( DataObject dataObject, HTML.IDropTarget dropTarget,
									uint grfKeyState, HTML.tagPOINT point, uint pdwEffect)
		{
			this.dataObject = dataObject;
			this.dropTarget = dropTarget;
			this.grfKeyState = grfKeyState;
			this.pdwEffect = pdwEffect;
			this.point = point;
			this.canceled = false;
		}
		#endregion

		public DataObject DataObject
		{
			get
			{
				return dataObject;
			}
		}

		public HTML.IDropTarget DropTarget
		{
			get
			{
				return dropTarget;
			}
		}

		public uint GrfKeyState
		{
			get
			{
				return grfKeyState;
			}
		}

		public HTML.tagPOINT Point
		{
			get
			{
				return point;
			}
		}

		/// <summary>
		/// Writable so that a handler can report back which drop effect to use.
		/// </summary>
		public uint PdwEffect
		{
			get
			{
				return pdwEffect;
			}
			set
			{
				pdwEffect = value;
			}
		}

		/// <summary>
		/// Starts false; a handler sets it to mark the drop as cancelled for the code that raised
		/// the event.
		/// </summary>
		public bool Canceled
		{
			get
			{
				return canceled;
			}
			set
			{
				canceled = value;
			}
		}

		#endregion
	}
}
