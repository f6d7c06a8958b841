// Written from the callers (no part holds the resources): the messages of the Web API and of its licence check.
namespace C1.Web.Api.Localization
{
  internal static class Resources
  {
    public const string EvaluationMessage = "Evaluation version";
    public const string FileNotFound = "The file '{0}' is not found.";
    public const string FileReadOnly = "The file '{0}' is read-only.";
    public const string NotFound = "Not found.";
    public const string SourceCannotNull = "The source cannot be null.";
    public const string SourceNotSerializable = "The source cannot be serialized.";
    public const string StorageNameNotFound = "No storage is registered for '{0}'.";
  }
}

namespace C1.Util.Licensing
{
  internal static class LicenseResources
  {
    public const string AppLicenseEvalValid = "Evaluation license, {0} days left.";
    public const string AppLicenseExpiredEval = "The evaluation license has expired.";
    public const string AppLicenseExpiredFull = "The license has expired.";
    public const string AppLicenseFullValid = "Licensed.";
    public const string AppLicenseInvalidCert = "The license certificate is not valid.";
    public const string AppLicenseNoAppName = "The application name is not set.";
    public const string AppLicenseNotSet = "No license key is set.";
    public const string AppLicenseUnknown = "The license is not valid.";
  }
}
