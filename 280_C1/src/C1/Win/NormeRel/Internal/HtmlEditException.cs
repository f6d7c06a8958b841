/*
 * Declares an exception type that carries no message or data.
 */
using System;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;
namespace C1.Win.NormeRel.Internal
{
	internal class HtmlEditException : Exception
	{
		public HtmlEditException() {}
	}
}
