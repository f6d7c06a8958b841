/*
 * Accepts text for an object through its single SetText method.
 */
using System.CodeDom;
namespace C1.Win {
	internal interface ITextReceiver {
		void SetText(string text);
	}
} // C1.Win
