/*
 * Declares event-handler delegates for item, item mouse, pointer value change and pointer drag
 * events, each taking the sender and its matching arguments type.
 */
namespace C1.Shared.Design.C1Gauge
{
    delegate void ItemEventHandler(object sender, ItemEventArgs e);
    delegate void ItemMouseEventHandler(object sender, ItemMouseEventArgs e);
    delegate void PointerValueChangedEventHandler(object sender, PointerValueChangedEventArgs e);
    delegate void PointerDragEventHandler(object sender, PointerDragEventArgs e);
}
