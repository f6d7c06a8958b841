/// <summary>
/// Anything that can be asked to refresh itself.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
