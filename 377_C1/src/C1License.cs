/// <summary>
/// Declares two named constants, Value and Trial, backed by type long.
/// </summary>
public enum C1License : long
{
  Value = 625773600000000000L,
  Trial = 30L
}
