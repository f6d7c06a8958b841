/// <summary>
/// Uses a long underlying type because Value is far outside the int range.
/// </summary>
public enum C1License : long
{
    Value = 624511296000000000,
    Trial = 30
}
