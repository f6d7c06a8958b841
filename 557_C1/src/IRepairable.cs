/// <summary>
/// Internal contract with a single parameterless Repair method that returns nothing.
/// </summary>
internal interface IRepairable
{
    void Repair();
}
