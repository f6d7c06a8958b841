using System.ComponentModel;

namespace C1.Xaml.Document
{
    // Joined from 446_C1XamlDocument/src/BeldaTorSource.cs and BeldaTorSourceContext.cs, whose SSRS report locations
    // and SSRS context build on the SSRS connection (580's ConnectionBase), which is not built: the base of document
    // locations and of the document sources' contexts.
    /// <summary>
    /// Serves as the base class for all location uris.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class BeldaTorLocation
    {
        /// <summary>
        /// This method provides a type-safe way to compare BeldaTorLocations.
        /// </summary>
        public static bool Equals(BeldaTorLocation v1, BeldaTorLocation v2)
        {
            // Two nulls are equal, a single null is not, and otherwise the virtual Equals of v1
            // decides.
            if (v1 == null && v2 == null)
                return true;
            if (v1 == null || v2 == null)
                return false;
            return v1.Equals(v2);
        }
    }

    internal abstract class BeldaTorSourceContext
    {
    }
}
