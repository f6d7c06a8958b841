/// <summary>
/// Receives designer callbacks for a docking tab.
/// </summary>
internal interface BarDesignerBridge
{
    /// <summary>
    /// Processing element in the right list.
    /// </summary>
    /// <param name="descriptorIndex">The index of clicked element</param>
    void OnBarMouseDownLeft(int descriptorIndex);

    /// <summary>
    /// Handle the OnParentChangedCore event.
    /// </summary>
    void OnParentChangedCore();

}
