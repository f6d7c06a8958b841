// Written from its callers (BaseReportProcessor, ReportProcessor, ReportCacheProcessor; 605's DocumentProcessor derives
// a later version of it; no part holds it): the work a request asks of the report service, answered as an object in
// JSON or as a file to download.
namespace C1.Web.Api.Report
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Web.Http;
    using System.Web.Http.Results;
    using Newtonsoft.Json;

    internal abstract class Processor
    {
        /// <summary>The answer to the request: the object, or the file the export makes.</summary>
        public IHttpActionResult GetResult(ApiController controller)
        {
            if (IsRequestObjectResult)
                return GetObjectResult(controller);
            var response = controller.Request.CreateResponse(HttpStatusCode.OK);
            response.Content = new StreamContent(GetFileStream());
            var fileName = FileName + "." + FileExtension;
            response.Content.Headers.ContentType = new MediaTypeHeaderValue(System.Web.MimeMapping.GetMimeMapping(fileName));
            response.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = fileName };
            return new ResponseMessageResult(response);
        }

        protected abstract object GetObject();

        protected abstract Stream GetFileStream();

        protected abstract bool IsRequestObjectResult { get; }

        protected abstract string FileExtension { get; }

        protected abstract string FileName { get; }

        protected virtual IHttpActionResult GetObjectResult(ApiController controller)
        {
            return Json(GetObject(), new JsonSerializerSettings(), controller);
        }

        /// <summary>The object written as JSON with the settings.</summary>
        protected static IHttpActionResult Json(object value, JsonSerializerSettings settings, ApiController controller)
        {
            return new JsonResult<object>(value, settings, Encoding.UTF8, controller);
        }
    }
}
