// Stand-in for the maker's licence runtime (GrapeCity.Common) that the Xamarin.Android core's licence check asks for
// an activated or trial runtime licence. The real runtime and its licence store cannot be had here; this one holds no
// licence: GetRuntimeLicense gives none, so the check verifies the key alone, and no start passes it without one.
// Members are those the check calls.
namespace GrapeCity.Common
{
    /// <summary>The licensed product.</summary>
    public class C1Product
    {
    }

    /// <summary>A licence of a product, read through its text.</summary>
    public interface ILicenseData<T>
    {
        string LicenseText { get; }
    }

    public static class C1GCLicenseManager
    {
        /// <summary>The product codes that the platform accepts.</summary>
        public static string ValidProductCodes { get; set; }

        /// <summary>No runtime licence is installed: none is given.</summary>
        public static ILicenseData<C1Product> GetRuntimeLicense() => null;
    }
}
