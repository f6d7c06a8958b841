/*
 * Event data raised by the task dialog: the clicked button, the followed hyperlink and the timer
 * tick count. Handlers respond through the writable Cancel and ResetTimer flags.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Win7Pack
{
	/// <summary>Contains parameters about the <see cref="C1TaskDialog.ButtonClick"/> event.</summary>
	public class TaskDialogButtonClickEventArgs : CancelEventArgs
	{
		private TaskDialogResult _dialogResult;
		private C1CustomButton _customButton;

		/// <summary>
		/// Inherits Cancel from CancelEventArgs, so a handler can set it to veto the click.
		/// </summary>
		public TaskDialogButtonClickEventArgs(TaskDialogResult dialogResult, C1CustomButton customButton)
		{
			_dialogResult = dialogResult;
			_customButton = customButton;
		}

		public TaskDialogResult DialogResult
		{
			get { return _dialogResult; }
		}

		public C1CustomButton CustomButton
		{
			get { return _customButton; }
		}
	}

	/// <summary>Contains parameters about the <see cref="C1TaskDialog.HyperlinkClick"/> event.</summary>
	public class TaskDialogHyperlinkClickEventArgs : EventArgs
	{
		private string _url;

		public TaskDialogHyperlinkClickEventArgs(string url)
		{
			_url = url;
		}

		public string Url
		{
			get { return _url; }
		}
	}

	/// <summary>Contains parameters about the <see cref="C1TaskDialog.Timer"/> event.</summary>
	public class TaskDialogTimerTickEventArgs : EventArgs
	{
		private int _ticks;
		private bool _resetTimer;

		public TaskDialogTimerTickEventArgs(int ticks)
		{
			_ticks = ticks;
		}

		public int Ticks
		{
			get { return _ticks; }
		}

		/// <summary>
		/// Starts false; a handler sets it to ask that the timer be reset.
		/// </summary>
		public bool ResetTimer
		{
			get { return _resetTimer; }
			set { _resetTimer = value; }
		}
	}
}
