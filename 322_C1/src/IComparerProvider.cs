/// <summary>
/// Supplies an equality comparer looked up by name.
/// </summary>
internal interface IComparerProvider
{
    IValueComparer GetComparer(string name);
}
