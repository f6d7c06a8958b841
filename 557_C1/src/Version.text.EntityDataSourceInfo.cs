/// <summary>
/// Holds the provider namespace and description constants, hidden from the property grid and from
/// IntelliSense.
/// </summary>
[System.ComponentModel.Browsable(false)]
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
internal static class EntityDataSourceInfo
{
  public const string ProviderNamespace = "C1.Data.Entity";
  public const string ProviderDescription = "DataSource for EntityFramework";
}
