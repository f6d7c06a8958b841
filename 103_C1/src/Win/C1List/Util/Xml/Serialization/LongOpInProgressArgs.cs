using System;

namespace C1.Win.C1List.Util.Xml.Serialization
{
	/// <summary>
	/// EventArgs for LongOpInProgress event.
	/// </summary>
	public class LongOpInProgressArgs : System.EventArgs
	{
		/// <summary>
		/// Set to true by a listener to ask that the long operation stop; the operation may ignore
		/// it.
		/// </summary>
		private bool m_cancelIfPossible;

		public bool CancelIfPossible
		{
			get{return m_cancelIfPossible;}
			set{m_cancelIfPossible = value;}
		}
	}// class
}// namespace
