/// <summary>
/// Shared input event state; setting Handled stops dispatch to remaining handlers.
/// </summary>
internal class InputEventBase
{   
    public bool Handled { get; set; }

    public bool Cancelled { get; set; }
}
