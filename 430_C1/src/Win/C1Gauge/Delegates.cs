/*
 * Event handler delegates for gauge events, each taking the sender and one specific event-args
 * type for focus, labels, items, mouse, pointer drags and value changes.
 */
namespace C1.Win.C1Gauge
{
  public delegate void DrawFocusEventHandler(object sender, DrawFocusEventArgs e);

  public delegate void FormatLabelEventHandler(object sender, FormatLabelEventArgs e);

  public delegate void ItemEventHandler(object sender, ItemEventArgs e);

  public delegate void ItemMouseEventHandler(object sender, ItemMouseEventArgs e);

  public delegate void PointerDragEventHandler(object sender, PointerDragEventArgs e);

  public delegate void PointerValueChangedEventHandler(object sender, PointerValueChangedEventArgs e);
}
