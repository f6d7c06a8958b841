/// <summary>
/// Height settings with no members of its own; SupplementRenderer.CreateLayout returns one.
/// </summary>
internal class Gs1Settings : HeightSettings
{
    public Gs1Settings()
    {
    }

}
