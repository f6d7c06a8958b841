/// <summary>
/// Holds a fixed version string and an empty public class with only a parameterless constructor.
/// </summary>
internal class VersionInfo
{
    internal const string Version = "20221.764";
}
namespace C1.WPF.Chart.Design {
    public class ProvideAttributeTable {
        public ProvideAttributeTable() {
        }
    }
}
