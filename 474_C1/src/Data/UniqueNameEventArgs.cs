using System;

namespace C1.Data
{
	/// <summary>
	/// Carries a candidate name to the handlers that decide whether it may be used.
	/// </summary>
	internal class UniqueNameEventArgs : EventArgs
	{
		private object _value;
		private bool _isFirstAttempt;
		private string _name = "";
		/// <summary>
		/// Names start out accepted; a handler has to reject one explicitly.
		/// </summary>
		private bool _accepted = true;

		/// <summary>
		/// value carries the caller's context object; isFirstAttempt is true only for the first
		/// name tried, before any numeric suffix.
		/// </summary>
		internal UniqueNameEventArgs(string name, object value, bool isFirstAttempt)
		{
			_name = name;
			_value = value;
			_isFirstAttempt = isFirstAttempt;
		}

		internal bool GetAccepted()
		{
			return _accepted;
		}

		internal void SetAccepted(bool accepted)
		{
			_accepted = accepted;
		}

		internal string GetName()
		{
			return _name;
		}

		internal void SetName(string name)
		{
			_name = name;
		}

		internal object GetValue()
		{
			return _value;
		}

		internal bool GetIsFirstAttempt()
		{
			return _isFirstAttempt;
		}
	}
}
