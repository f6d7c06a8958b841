/*
 * Declares the handler delegate type that takes a sender and TableDeletedEventArgs.
 */
using System;

namespace C1.DataEngine
{
	internal delegate void TableDeletedEventHandler(Object sender, TableDeletedEventArgs e);
}
