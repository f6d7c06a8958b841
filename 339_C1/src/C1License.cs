/// <summary>
/// Groups two fixed long constants, Value and Trial, under one type.
/// </summary>
public enum C1License : long {
    Value = 625458240000000000,
    Trial = 30,
}
