// Stand-in for the maker's licence service that the data engine's LicenseManager asks for a
// design-time and a run-time licence. The real service cannot be had here; this one holds no keys
// and always refuses: every licence it hands back is in the "invalid or missing" state.
// Members are those LicenseManager calls, under the names it calls them by.
namespace C1.DataEngine
{
    /// <summary>State of a licence as LicenseManager reads it; the default value means invalid or missing.</summary>
    public enum LicenseState { a, b, c, d, e }

    /// <summary>A licence key; this stand-in issues none.</summary>
    public class LicenseKey { }

    /// <summary>Where licences are looked for.</summary>
    public class LicenseSource { }

    /// <summary>The answer of the licence service for one check.</summary>
    public class LicenseResult<T>
    {
        /// <summary>State of the licence found.</summary>
        public LicenseState h;
        /// <summary>Key found, if any.</summary>
        public T Key;

        /// <summary>Days left of an evaluation; none without a licence.</summary>
        public int? j() { return null; }

        /// <summary>State and message of this result.</summary>
        public void k(out LicenseState state, out string message)
        {
            state = h;
            message = null;
        }
    }

    /// <summary>The licence service: it finds no licence and refuses every check.</summary>
    public static class LicenseService
    {
        /// <summary>Feature list the caller asks licences for.</summary>
        public static string a_;

        /// <summary>Run-time licence check: always "invalid or missing".</summary>
        public static LicenseResult<LicenseKey> i(LicenseSource source)
        {
            return new LicenseResult<LicenseKey>();
        }

        /// <summary>Design-time licence held by the host: none.</summary>
        public static LicenseResult<LicenseKey> g()
        {
            return null;
        }

        /// <summary>Design-time licence check: always "invalid or missing".</summary>
        public static LicenseResult<LicenseKey> c(LicenseSource source, bool interactive)
        {
            return new LicenseResult<LicenseKey>();
        }
    }
}
