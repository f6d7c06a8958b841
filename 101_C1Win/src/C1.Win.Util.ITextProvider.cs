/*
 * Exposes one method that returns an object's text as a string.
 */
using System.CodeDom;
namespace C1.Win {
	internal interface ITextProvider {
		string GetText();
	}
} // C1.Win
