/*
 * Declares the handler signature for events reporting a deleted table.
 */
namespace C1.DataEngine
{
    internal delegate void TableDeletedEventHandler(object sender, TableDeletedEventArgs e);
}
