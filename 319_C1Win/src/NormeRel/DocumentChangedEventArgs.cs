/*
 * Carries a flag telling handlers whether the document's head section changed as well.
 */
using System;

namespace C1.Win.NormeRel
{
	internal class DocumentChangedEventArgs : EventArgs
	{
		bool m_headIsChanged;

		public DocumentChangedEventArgs(bool headIsChanged)
		{
			m_headIsChanged = headIsChanged;
		}

		public bool HeadIsChanged
		{
			get { return m_headIsChanged; }
			set { m_headIsChanged = value; }
		}
	}
}
