/*
 * Builds a barcode image from a BarCodeRequest. The constructor stores the request and evaluates
 * the licence check once. GetResult renders the image through a C1BarCode control and returns it,
 * paired with the request, as a BarCodeFileResult. The request properties are copied one at a
 * time, with enum and option types converted through ToBarCodeEnum and ToBarCodeOptions.
 */
using System.Web.Http;
using System.Web.Http.Results;
using System.Drawing;
using C1.Util.Licensing;
using C1.Win.BarCode;

namespace C1.Web.Api.BarCode
{
    /// <summary>
    ///  C1 Barcode Web Api Generator
    /// </summary>
    public class BarCodeGenerator
    {

        /// <summary>
        /// The parameterless constructor leaves this null. GetBarCodeImage reads its members
        /// directly, so GetResult needs a non-null request, and nothing here assigns one after
        /// construction.
        /// </summary>
        private BarCodeRequest _request;
        private readonly bool _needRenderEvalInfo;

        /// <summary>
        ///  C1 Barcode Web Api Generator constructor
        /// </summary>
        public BarCodeGenerator() : this(null)
        {
        }

        /// <summary>
        /// C1 Barcode Web Api generator constructor
        /// </summary>
        /// <param name="request"></param>
        public BarCodeGenerator(BarCodeRequest request)
        {
            // Evaluated once per generator and applied to every control it creates.
            _needRenderEvalInfo = LicenseHelper.NeedRenderEvalInfo<LicenseDetector>();
            _request = request;
        }

        /// <summary>
        /// Obtain Barcode;
        /// </summary>
        /// <param name="controller"></param>
        /// <returns></returns>
        public IHttpActionResult GetResult(ApiController controller)
        {
            // get barcode image data 
            var img = GetBarCodeImage(_request);
            // Pairs the rendered image with the request that produced it.
            return new BarCodeFileResult(_request, img);
        }

        private Image GetBarCodeImage(BarCodeRequest request)
        {
            // A new control is created for each image, so settings from one request never carry
            // into another.
            var barcode = new C1.Win.BarCode.C1BarCode();
            // Set before the try, so the control created here carries it whether the normal image
            // or the error image is returned.
            barcode.NeedRenderEvalInfo = _needRenderEvalInfo;
            // Only BarCodeException is caught; any other exception raised by a setter or by
            // rendering reaches the caller.
            try
            {
                barcode.Text = request.Text;
                barcode.CodeType = request.CodeType.ToBarCodeEnum();
                barcode.BarWidth = request.BarWidth;
                barcode.BarHeight = request.BarHeight;
                barcode.BackColor = request.BackColor;
                barcode.ForeColor = request.ForeColor;
                barcode.AdditionalNumber = request.AdditionalNumber;
                barcode.CaptionAlignment = request.CaptionAlignment.ToBarCodeEnum();
                barcode.CaptionPosition = request.CaptionPosition.ToBarCodeEnum();
                barcode.BarDirection = request.BarDirection.ToBarCodeEnum();
                barcode.QuietZone = request.QuietZone.ToBarCodeOptions();
                barcode.ModuleSize = request.ModuleSize;
                barcode.TextFixedLength = request.TextFixedLength;
                barcode.CaptionGrouping = request.CaptionGrouping;
                barcode.CheckSumEnabled = request.CheckSumEnabled;
                barcode.QRCodeOptions = request.QRCodeOptions.ToBarCodeOptions();
                barcode.PDF417Options = request.PDF417Options.ToBarCodeOptions();
                barcode.Code49Options = request.Code49Options.ToBarCodeOptions();
                barcode.RssExpandedStackedOptions = request.RssExpandedStackedOptions.ToBarCodeOptions();
                barcode.MicroPDF417Options = request.MicroPDF417Options.ToBarCodeOptions();
                barcode.Code25intlvOptions = request.Code25intlvOptions.ToBarCodeOptions();
                barcode.GS1CompositeOptions = request.GS1CompositeOptions.ToBarCodeOptions();
                barcode.Ean128Fnc1Options = request.Ean128Fnc1Options.ToBarCodeOptions();
                barcode.DataMatrixOptions = request.DataMatrixOptions.ToBarCodeOptions();
                // Font styles are combined with OR; for example Bold and Italic together give
                // FontStyle.Bold | FontStyle.Italic.
                var fs = FontStyle.Regular;
                if (request.Font.Bold)
                {
                    fs |= FontStyle.Bold;
                }
                if (request.Font.Italic)
                {
                    fs |= FontStyle.Italic;
                }
                if (request.Font.Underline)
                {
                    fs |= FontStyle.Underline;
                }
                if (request.Font.Strikeout)
                {
                    fs |= FontStyle.Strikeout;
                }
                // request.Font must be non-null, since its members are read here and in the style
                // checks above.
                barcode.Font = new System.Drawing.Font(request.Font.Family, request.Font.Size, fs);
                // Image is read inside the try, so a BarCodeException raised while it is produced
                // also falls to the catch.
                return barcode.Image;
            }
            catch (C1.BarCode.BarCodeException ex)
            {
                // Returns an image showing the exception message instead of an error response.
                return barcode.RenderExceptionImage(ex.Message);
            }
        }
    }
}
