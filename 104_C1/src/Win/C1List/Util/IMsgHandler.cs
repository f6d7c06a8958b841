/*
 * Window-message hooks; both take the Message struct by ref, so any changes reach the caller.
 */
using System.Windows.Forms;

namespace C1.Win.C1List.Util
{
	#region IMsgHandler

	interface IMsgHandler
	{
		void HandleMsg(ref Message m);
		bool PrefilterMsg(ref Message m);
	}
	#endregion
}
