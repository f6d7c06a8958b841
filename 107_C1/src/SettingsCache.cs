/// <summary>
/// One process-wide static Hashtable shared by all callers; it stays null until some code assigns
/// it.
/// </summary>
internal class SettingsCache {
    internal static System.Collections.Hashtable Table;
}
