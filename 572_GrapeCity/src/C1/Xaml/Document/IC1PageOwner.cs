namespace C1.Xaml.Document
{
    // Written from its callers (C1Page.Owner, BeldaTorSource): the source that owns a generated page.
    public interface IC1PageOwner
    {
    }
}
