/*
 * Exposes the Excel web endpoints and hands each request to a worker. Plain api/excel generates a
 * workbook through ExcelGenerator, and api/excel/merge goes to ExcelMerger. Other api/excel paths
 * pass to Operation.Processor with their HTTP method and their query or form parameters. The
 * export and import endpoints use ExporterResult and ExcelImporter, and each worker's GetResult
 * receives this controller to build the response.
 */
using System.Collections.Generic;
using C1.Web.Api.Excel.Operation;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;

namespace C1.Web.Api.Excel
{
    public class ExcelController : Controller
    {

        [HttpGet, Route("api/excel")]
        public IActionResult Get([FromQuery] ExcelRequest re)
        {
            return Generate(re);
        }

        /// <summary>
        /// The catch-all segment keeps slashes in pathAndCmd, so the whole remaining path and
        /// command reach Operation.Processor as one string.
        /// </summary>
        [HttpGet, Route("api/excel/{*pathAndCmd}")]
        public IActionResult GetOperation(string pathAndCmd, [FromQuery]IDictionary<string, string[]> parameters)
        {
            var opProcessor = new Operation.Processor(HttpMethod.GET, pathAndCmd, parameters);
            return opProcessor.GetResult(this);
        }
        [HttpPut, Route("api/excel/{*pathAndCmd}")]
        public IActionResult PutOperation(string pathAndCmd, [FromForm]IDictionary<string, string[]> parameters)
        {
            var opProcessor = new Operation.Processor(HttpMethod.PUT, pathAndCmd, parameters);
            return opProcessor.GetResult(this);
        }
        [HttpPost, Route("api/excel/{*pathAndCmd}")]
        public IActionResult PostOperation(string pathAndCmd, [FromForm]IDictionary<string, string[]> parameters)
        {
            var opProcessor = new Operation.Processor(HttpMethod.POST, pathAndCmd, parameters);
            return opProcessor.GetResult(this);
        }
        [HttpDelete, Route("api/excel/{*pathAndCmd}")]
        public IActionResult DeleteOperation(string pathAndCmd, [FromQuery]IDictionary<string, string[]> parameters)
        {
            var opProcessor = new Operation.Processor(HttpMethod.DELETE, pathAndCmd, parameters);
            return opProcessor.GetResult(this);
        }


        [HttpPost, Route("api/excel")]
        public IActionResult Post([ModelBinder(BinderType = typeof(RequestModelBinder<ExcelRequest>))]ExcelRequest re)
        {
            return Generate(re);
        }

        private IActionResult Generate(ExcelRequest re)
        {
            var generator = new ExcelGenerator(re);
            return generator.GetResult(this);
        }

        /// <summary>
        /// The literal merge segment is more specific than the catch-all template, so routing picks
        /// this action over GetOperation for api/excel/merge.
        /// </summary>
        [HttpGet, Route("api/excel/merge")]
        public IActionResult Merge([FromQuery] MergeRequest re)
        {
            return MergeCore(re);
        }

        [HttpPost, Route("api/excel/merge")]
        public IActionResult MergePost([ModelBinder(BinderType = typeof(RequestModelBinder<MergeRequest>))]MergeRequest re)
        {
            return MergeCore(re);
        }

        private IActionResult MergeCore(MergeRequest re)
        {
            var merger = new ExcelMerger(re);
            return merger.GetResult(this);
        }


        [HttpPost, Route("api/export/excel")]
        public IActionResult Export([ExcelExportModelBinder]ExcelExportSource source)
        {
            return new ExporterResult(source);
        }

        [HttpPost, Route("api/import/excel")]
        public IActionResult Import([ImportModelBinder] ImportSource source)
        {
            // A missing source or file name gets 400 Bad Request.
            if (source != null && source.FileName != null)
            {
                var importer = new ExcelImporter();
                var res = importer.ImportAsync(source);
                // Wait blocks the request thread until the import task finishes, and a failure
                // surfaces as an AggregateException.
                res.Wait();
                
                return Json(res.Result, Workbook.JsonSettings);
            }
            else
            {
                return this.BadRequest();
            }
        }

        
        /// <summary>
        /// Serializes with the caller's settings, which are Workbook.JsonSettings on import, and
        /// returns the text as application/json content.
        /// </summary>
        private ContentResult Json(object data, JsonSerializerSettings settings)
        {
            
            var json = JsonConvert.SerializeObject(data, settings);

            return Content(json, "application/json");
        }
    }
}
