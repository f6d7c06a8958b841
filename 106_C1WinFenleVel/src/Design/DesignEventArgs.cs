/*
 * Event data that carries a single DesignEventIdEnum value, fixed in the constructor and exposed
 * read-only.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal class DesignEventArgs : EventArgs
	{
		private DesignEventIdEnum _designEventId;
		public DesignEventIdEnum DesignEventId
		{
			get { return _designEventId; }
		}
		public DesignEventArgs(DesignEventIdEnum designEventId)
		{
			_designEventId = designEventId;
		}
	}
}
