/*
 * Lets an object act on a Windows Forms Message passed by reference, plus a separate prefilter
 * step that returns a bool.
 */
using System.Windows.Forms;
namespace C1.Win.C1List.Util {
	internal interface IMessageHandler {
		void HandleMsg(ref Message m);
		bool PrefilterMsg(ref Message m);
	}
} // C1.Win.C1List.Util
