/*
 * Carries one candidate name between GenerateUniqueName and its name-request handlers; a handler
 * clears Accepted to reject it and may replace Name.
 */
using System;

namespace C1.Data
{
	class UniqueNameEventArgs : EventArgs
	{
		private string name = "";
		private object value;
		private bool isFirstAttempt;
		/// <summary>
		/// Starts true, so a handler that does nothing accepts the name.
		/// </summary>
		private bool accepted = true;

		internal UniqueNameEventArgs(string name, object value, bool isFirstAttempt)
		{
			this.name = name;
			this.value = value;
			this.isFirstAttempt = isFirstAttempt;
		}

		internal bool Accepted
		{
			get {return accepted;}
			set {accepted = value;}
		}
		internal string Name
		{
			get {return name;}
			set {name = value;}
		}
		internal object Value
		{
			get {return value;}
		}
		internal bool IsFirstAttempt
		{
			get {return isFirstAttempt;}
		}
	}
}
