/*
 * Declares an internal void handler that takes an object sender and a cj.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal delegate void TabPageRemovedEventHandler
		(object sender, cj e);
}
