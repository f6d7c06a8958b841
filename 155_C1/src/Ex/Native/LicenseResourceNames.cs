// In no part: the obfuscated types 019's licence texts (GrapeCity/Common/Resources/C1.TalleRen.cs,
// LicenseResource: the licence dialog's headers, bodies, links and details) take, as its callers show them, in
// the order of the licensing library's own types (GrapeCity.Common's ActivationState, LicenseDialogKind and
// LicenseDialogWebLinkTarget, which 012, 158 and others carry): sa, the state of a licence; se, the kind of
// dialog a state shows; sf, the link the dialog's body offers; rv, the product a licence is for. The licence
// checks themselves are not here.
namespace GrapeCity.Common
{
    /// <summary>The state of a licence: none (a), invalid (b), product activated (c), product expired (d), trial
    /// running (e), trial expired (f).</summary>
    internal enum sa
    {
        a,
        b,
        c,
        d,
        e,
        f,
    }

    /// <summary>The kind of licence dialog: information (a), warning (b), error (c).</summary>
    internal enum se
    {
        a,
        b,
        c,
    }

    /// <summary>The link a licence dialog's body offers: none (a), the FAQ (b), activation (c), the shop (d), how
    /// to activate (e), licence renewal (f).</summary>
    internal enum sf
    {
        a,
        b,
        c,
        d,
        e,
        f,
    }

    /// <summary>The product a licence is for, as the licence dialog names it: its name (co) and version (cp).</summary>
    internal class rv
    {
        public rv(string name, string version)
        {
            co = name ?? string.Empty;
            cp = version ?? string.Empty;
        }

        /// <summary>The product's name.</summary>
        public string co { get; private set; }

        /// <summary>The product's version.</summary>
        public string cp { get; private set; }
    }
}
