/// <summary>
/// Internal three-valued enum whose default value, 0, is Primary.
/// </summary>
internal enum Choice
{
    Primary = 0,
    Secondary = 1,
    Tertiary = 2,
}
