/// <summary>
/// This enumeration contains license values used to validate the control license.
/// </summary>
public enum C1License : long
{
    /// <summary>
    /// Validate treats Value as a final licence and Value + 1 as an expired one. Trial is the trial
    /// length in days.
    /// </summary>
    Value = 624511296000000000,
    //This value is the time restriction in day of the trial version
    Trial = 30L,
}
