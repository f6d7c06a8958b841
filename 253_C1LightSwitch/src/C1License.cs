/// <summary>
/// Enum backed by long with two named constant values, Trial and Value.
/// </summary>
public enum C1License : long
{
    Trial = 30,
    Value = 625142880000000000,
}
