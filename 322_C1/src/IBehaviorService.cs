/// <summary>
/// Handler signature for events that carry a BarPairEventArgs.
/// </summary>
internal delegate void BarPairEventHandler(object sender, BarPairEventArgs e);
