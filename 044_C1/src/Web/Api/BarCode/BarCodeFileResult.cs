// Written for 044_C1: the action result BarCodeGenerator returns, in no part: the bar code image (or the image of
// its error) sent as a PNG file.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace C1.Web.Api.BarCode
{
    public class BarCodeFileResult : IHttpActionResult
    {
        private readonly Image _image;

        public BarCodeFileResult(BarCodeRequest request, Image image)
        {
            _image = image;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            var stream = new MemoryStream();
            _image.Save(stream, ImageFormat.Png);
            var content = new ByteArrayContent(stream.ToArray());
            content.Headers.ContentType = new MediaTypeHeaderValue("image/png");
            content.Headers.ContentDisposition = new ContentDispositionHeaderValue("inline") { FileName = "barcode.png" };
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = content });
        }
    }
}
