/*
 * Delegate for list events, passing the sender and a ListEventArgs.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
	internal delegate void ListEventHandler(object sender, ListEventArgs e);
}
