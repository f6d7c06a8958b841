/*
 * Declares the delegate type used for handlers that take a sender and a DataEventArgs.
 */
namespace C1.Data {
    internal delegate void DataEventHandler (object sender, DataEventArgs e);
}
