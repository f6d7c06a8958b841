// Written for 044_C1: the licence detector of the bar code service that BarCodeGenerator asks
// (LicenseHelper.NeedRenderEvalInfo<LicenseDetector>), in no part; as the other Web API 2 services' detectors
// (045's, 046's), it carries only the licensing attribute: the net48 licensing of 359 decides.
namespace C1.Web.Api.BarCode
{
    [System.ComponentModel.LicenseProvider]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class LicenseDetector : C1.Util.Licensing.BaseLicenseDetector
    {
    }
}
