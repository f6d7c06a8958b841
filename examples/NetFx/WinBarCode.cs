using System;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http;
using System.Web.Http;
using C1.BarCode;
using C1.Win.BarCode;

namespace Examples
{
    /// <summary>
    /// The bar code service's image renderer C1BarCode (044_C1, over 382's engine) draws a text in a few code types,
    /// with its caption, options and quiet zone, and saves each image as PNG into the folder args[0] (default: the
    /// temp folder); then the Web API 2 service, hosted in process, is asked for a QR code (api/barcode), which the
    /// licence check refuses here.
    /// </summary>
    public static class WinBarCode
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            Directory.CreateDirectory(folder);
            Save(folder, new C1BarCode { CodeType = CodeType.Code39, Text = "C1 BARCODE", CaptionPosition = BarCodeCaptionPosition.Below });
            Save(folder, new C1BarCode { CodeType = CodeType.Code_128auto, Text = "ABC-123", ModuleSize = 2, BarDirection = BarCodeDirection.BottomToTop });
            var qr = new C1BarCode { CodeType = CodeType.QRCode, Text = "https://example.org", ModuleSize = 3 };
            qr.QRCodeOptions.ErrorLevel = QRCodeErrorLevel.High;
            Save(folder, qr);
            var itf = new C1BarCode { CodeType = CodeType.Code25intlv, Text = "12345670", ModuleSize = 2, QuietZone = new QuietZone(10, 4, 10, 4) };
            itf.Code25intlvOptions.BearBar = true;
            itf.Code25intlvOptions.LineStrokeThickness = 2;
            Save(folder, itf);
            Save(folder, new C1BarCode { CodeType = CodeType.PostNet, Text = "12345" });

            var config = new HttpConfiguration();
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ServiceAssemblies());
            config.MapHttpAttributeRoutes();
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            using (var client = new HttpClient(new HttpServer(config)))
            {
                var response = client.GetAsync("http://localhost/api/barcode?Text=Hello&CodeType=QRCode").Result;
                string body = response.Content.ReadAsStringAsync().Result;
                Console.WriteLine("GET api/barcode?Text=Hello&CodeType=QRCode -> " + (int)response.StatusCode + " " + response.StatusCode);
                Console.WriteLine("  " + (body.Length > 300 ? body.Substring(0, 300) + "..." : body));
            }
        }

        static void Save(string folder, C1BarCode barcode)
        {
            string file = Path.Combine(folder, "WinBarCode_" + barcode.CodeType + ".png");
            try
            {
                var image = barcode.Image;
                image.Save(file, ImageFormat.Png);
                Console.WriteLine("{0} \"{1}\": {2}x{3} -> {4}", barcode.CodeType, barcode.Text, image.Width, image.Height, file);
            }
            catch (BarCodeException e)
            {
                // the service sends this image in place of a symbol the engine refuses
                using (var error = barcode.RenderExceptionImage(e.Message))
                    error.Save(file, ImageFormat.Png);
                Console.WriteLine("{0} \"{1}\": refused ({2}) -> {3}", barcode.CodeType, barcode.Text, e.Message, file);
            }
        }

        // the controllers are looked for in the service's assembly alone
        sealed class ServiceAssemblies : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return new[] { typeof(C1.Web.Api.BarCode.BarCodeController).Assembly };
            }
        }
    }
}
