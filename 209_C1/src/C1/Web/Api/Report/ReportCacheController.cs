using C1.Web.Api.Document.Models;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api.Report
{
    /// <summary>
    /// ASP.NET Core controller for handling the report cache requests.
    /// </summary>
    public class ReportCacheController : Microsoft.AspNetCore.Mvc.Controller
    {
        /// <summary>
        /// Gets the status of the report execution.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>Report execution status.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}")]
        public IActionResult GetStatus(string id)
        {
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.Status };
            // Each action builds a fresh request and processor, so no state is kept in the
            // controller between calls.
            return Process(cacheReq);
        }

        /// <summary>
        /// Requests the report rendering start on the server.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>Report execution status.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/render")]
        public IActionResult Render(string id)
        {
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.Render };
            return Process(cacheReq);
        }

        /// <summary>
        /// Gets the parameters of the report.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>Report parameters.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/parameters")]
        public IActionResult GetParameters(string id)
        {
            // GET and POST share this route. The verb decides whether parameters are read or
            // changed.
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.GetParameters };
            return Process(cacheReq);
        }

        /// <summary>
        /// Changes the report parameters.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <param name="parameters">Report parameters.</param>
        /// <returns>Report execution status.</returns>
        [HttpPost]
        [Route("api/reportcache/{id}/parameters")]
        public IActionResult SetParameters(string id, [FromForm] IDictionary<string, string[]> parameters)
        {
            // Parameters come from form fields. A key may repeat, so each value is an array.
            var cacheReq = new ReportCacheRequest { Id = id, Parameters = parameters, Command = ReportCacheCommand.SetParameters };
            return Process(cacheReq);
        }

        /// <summary>
        /// Changes the report page settings.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <param name="pageSettings">Page settings.</param>
        /// <returns>Report execution status.</returns>
        [HttpPost]
        [Route("api/reportcache/{id}/pagesettings")]
        public IActionResult PageSettings(string id, PageSettings pageSettings)
        {
            // A missing body becomes default page settings, so the processor never assigns null to
            // the document.
            var cacheReq = new ReportCacheRequest { Id = id, PageSettings = pageSettings ?? new PageSettings(), Command = ReportCacheCommand.SetPageSettings };
            return Process(cacheReq);
        }

        /// <summary>
        /// Gets the target name and page number of the location specified by a report bookmark.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <param name="name">Bookmark name.</param>
        /// <returns>An object with a target name and page number of the location specified by a bookmark.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/bookmark")]
        public IActionResult Bookmark(string id, string name)
        {
            var cacheReq = new ReportCacheRequest { Id = id, Bookmark = name, Command = ReportCacheCommand.Bookmark };
            return Process(cacheReq);
        }

        /// <summary>
        /// Executes a custom action.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <param name="actionString">The custom action string.</param>
        /// <returns>Action result.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/customaction")]
        public IActionResult CustomAction(string id, string actionString)
        {
            // The action string is passed through unchanged to the cached report.
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.CustomAction, ActionString = actionString };
            return Process(cacheReq);
        }

        /// <summary>
        /// Searches text through the document.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>Array of search results</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/search")]
        public IActionResult Search(string id, string text, bool matchCase = false, bool wholeWord = false)
        {
            // Both flags default to false, so a bare text query runs a case-insensitive,
            // partial-word search.
            var cacheReq = new ReportCacheRequest
            {
                Id = id,
                Command = ReportCacheCommand.Search,
                SearchOptions = new SearchOptions
                {
                    Text = text,
                    MatchCase = matchCase,
                    WholeWord = wholeWord,
                }
            };
            return Process(cacheReq);
        }

        /// <summary>
        /// Gets the collection of outlines in the document.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>Collection of outlines.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/outlines")]
        public IActionResult Outlines(string id)
        {
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.Outlines };
            return Process(cacheReq);
        }

        /// <summary>
        /// Exports the report.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <param name="options">Export options</param>
        [HttpGet]
        [Route("api/reportcache/{id}/export")]
        public IActionResult Export(string id, [FromQuery] IDictionary<string, string> options)
        {
            // Every query-string pair becomes an export option. ReportCacheRequest takes the file
            // name from the ExportFileName key.
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.Export, ExportOptions = options };
            return Process(cacheReq);
        }
        
        /// <summary>
        /// Clears the cache associated with the current report.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>Report execution status.</returns>
        [HttpDelete]
        [Route("api/reportcache/{id}")]
        public IActionResult Clear(string id)
        {
            // This shares its route with GetStatus, and only the DELETE verb tells the two apart.
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.Clear };
            return Process(cacheReq);
        }

        /// <summary>
        /// Stops the rendering of the report.
        /// </summary>
        /// <param name="id">Report cache id.</param>
        /// <returns>An object with report id and status.</returns>
        [HttpGet]
        [Route("api/reportcache/{id}/stop")]
        public IActionResult Stop(string id)
        {
            // Stop uses GET like the other non-mutating routes, although it changes the rendering
            // state.
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.Stop };
            return Process(cacheReq);
        }

        /// <summary>
        /// Gets the supported report formats for the report.
        /// </summary>
        /// <param name="id">The report cache id.</param>
        [HttpGet]
        [Route("api/reportcache/{id}/supportedformats")]
        public IActionResult SupportedFormats(string id)
        {
            var cacheReq = new ReportCacheRequest { Id = id, Command = ReportCacheCommand.SupportedFormats };
            return Process(cacheReq);
        }

        private IActionResult Process(ReportCacheRequest cacheRequest)
        {
            // The processor decides between object and file output from the command, using
            // IsExportCommand.
            return new ReportCacheProcessor(cacheRequest).GetResult(this);
        }
    }
}
