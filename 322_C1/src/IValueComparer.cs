/// <summary>
/// Tests two objects for equality as the implementer defines it.
/// </summary>
internal interface IValueComparer
{
    bool AreEqual(object x, object y);
}
