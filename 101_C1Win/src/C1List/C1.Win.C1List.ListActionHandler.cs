/*
 * Delegate for list action handlers, taking a sender and plain EventArgs.
 */
using System;
namespace C1.Win.C1List {
	internal delegate void ListActionHandler(object sender,  EventArgs e);
} // C1.Win.C1List
