/*
 * Event data carrying a progress fraction and a handled flag, which handlers may set only when the
 * event was created as cancelable.
 */
using System;

namespace Reporting.Serialization
{
	internal class ProgressEventArgs : EventArgs
	{
		bool _console;
		bool _allowed;
		double _threshold;

		public ProgressEventArgs()
		{
		}

		public ProgressEventArgs(double threshold)
		{
			// Accepts 0 to 1 inclusive; the parameterless and bool-only constructors leave it at
			// 0.
			if (threshold < 0d || threshold > 1d)
				throw new ArgumentOutOfRangeException();
			this._threshold = threshold;
		}

		public ProgressEventArgs(double threshold, bool console) : this(threshold)
		{
			this._console = console;
		}

		public ProgressEventArgs(bool console)
		{
			this._console = console;
		}

		public double Progress
		{
			get { return this._threshold; }
		}

		public bool IsCancelable
		{
			get { return this._console; }
		}

		public bool IsHandled
		{
			get { return this._allowed; }
		}

		public void SetHandled(bool value)
		{
			// A non-cancelable event rejects every call, even SetHandled(false).
			if (!this.IsCancelable)
				throw new ArgumentOutOfRangeException();
			this._allowed = value;
		}
	}
}
