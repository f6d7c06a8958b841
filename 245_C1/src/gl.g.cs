#region StringResources
/// <summary>
/// Provides access to the string resources.
/// </summary>
internal class StringResources : global::C1.Framework.SR<global::C1.Win.GaldaZo.GrapeCity.Resources.Strings>
{
}
#endregion
