/*
 * Carries a candidate name and caller data to NameRequested handlers, which reject it by clearing
 * Accepted and may offer a replacement through Name.
 */
namespace C1.Data
{
	using System;

	/// <summary>
	/// Event arguments used when a unique name is requested.
	/// </summary>
	internal class DataEventArgs : EventArgs
	{
		private string name = "";
		private object dpInfo;
		private bool checkDuplicate;
		/// <summary>
		/// Defaults to true, so a handler that does nothing accepts the name.
		/// </summary>
		private bool accepted = true;

		internal DataEventArgs(string name, object dpInfo, bool checkDuplicate)
		{ 
			this.name = name;
			this.dpInfo = dpInfo;
			this.checkDuplicate = checkDuplicate;
		}

		internal bool Accepted
		{
			get{return accepted;}
			set{accepted = value;}
		}

		internal string Name
		{
			get{ return name;}
			set{ name = value;}
		}

		internal object Value
		{
			get { return dpInfo; }
		}

		internal bool IsFirstAttempt
		{
			get { return checkDuplicate; }
		}

	}
}
