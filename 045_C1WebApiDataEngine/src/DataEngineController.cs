using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Http;
using C1.Util.Licensing;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Models;
using C1.Web.Api.DataEngine.Serialization;
using C1.Web.Api.DataEngine.Utils;

namespace C1.Web.Api.DataEngine
{
    /// <summary>
    /// Class for controlling data engine
    /// </summary>
    [RoutePrefix("api/dataengine")]
	public class DataEngineController : C1ApiController
	{
		/// <summary>
		/// Analysis endpoints all come through here: the request is stamped with the token and then
		/// checked against the analysis cache.
		/// </summary>
		private IHttpActionResult GetAnalysisProcessorResult(string dataSourceKey, string token, EngineCommand cmd)
	    {
            var request = this._getRequestForAnalysisProcessor(dataSourceKey, token, cmd);
            return this._getResultFromAnalysisProcessor(request);
        }

        private EngineRequest _getRequestForAnalysisProcessor(string dataSourceKey, string token, EngineCommand cmd, EngineRequest request = null)
        {
            // The shared builder fills in the command and data source key before the token is
            // attached.
            EngineRequest processor = this._getRequestForProcessor(dataSourceKey, cmd, request);
            processor.AnalysisToken = token;
            return processor;
        }

        private IHttpActionResult _getResultFromAnalysisProcessor(EngineRequest request)
        {
            // An unknown or already removed token yields 404 rather than an error.
            if (!AnalysisCacheManager.Instance.Contains(request.AnalysisToken))
            {
                return this.NotFound();
            }

            // A token is only valid under the data source that created it; asking for it under
            // another key gives 404 as if it did not exist.
            var cache = AnalysisCacheManager.Instance.Get(request.AnalysisToken);
            if (request.DataSourceKey != cache.Content.DataSourceKey)
            {
                return this.NotFound();
            }

            // Refresh pulls the background task state into Status and Result, so every read sees
            // the latest progress.
            cache?.Content.Refresh();

            // Only status, result, analysis and clear are routed here; any other command gives
            // 404.
            switch (request.Command)
            {
                case EngineCommand.Status:
                    return this.GetStatus(cache);
                case EngineCommand.ResultData:
                    return this.GetResult(cache);
                case EngineCommand.Analysis:
                    return this.GetAnalysis(cache);
                case EngineCommand.Clear:
                    return this.Clear(cache);
                default:
                    return this.NotFound();
            }
        }

        private IHttpActionResult GetStatus(Cache<Analysis> cache)
        {
            var status = cache.Content.Status;
            return this.Ok(status);
        }

        private IHttpActionResult GetResult(Cache<Analysis> cache)
        {
            // Throws while the task is still running, after it was cleared, or after it failed, so
            // a result is only returned once it has completed.
            cache.Content.TryToGetResult();
            // Nulls and default values are kept in the output so every row keeps all of its
            // fields.
            this.SetJsonSettings(JsonSerializationHelper.DataJsonSettings);
            var result = cache.Content.Result;
            return this.Ok(result);
        }

        private IHttpActionResult GetAnalysis(Cache<Analysis> cache)
        {
            return Ok(cache.Content);
        }

        private IHttpActionResult Clear(Cache<Analysis> cache)
        {
            // Cancels the running task and removes the token from the cache, so later calls with
            // it return 404.
            cache.Content.Clear();
            return this.NoContent();
        }

        /// <summary>
        /// Gets the all fields of a specific data source.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <returns>The data source data.<br />
        /// <example>GET: api/dataengine/olympics/fields
        /// 
        ///[{
        ///	"Name": "Gender",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Year",
        ///	"Type": "number"
        ///},
        ///{
        ///	"Name": "City",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Discipline",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Nation",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Event",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Medal",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Medal2",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Discipline.Nation",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Gender.Nation",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "Nation.Event",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "gdfgfgds**gdfgrer",
        ///	"Type": "string"
        ///},
        ///{
        ///	"Name": "dfgdgdfrgre.dgf",
        ///	"Type": "string"
        ///}]
        /// </example>
        /// </returns>
        [HttpGet, Route("{dataSourceKey}/fields")]
        public virtual IHttpActionResult GetFields(string dataSourceKey)
        {
            return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.Fields);
        }

        /// <summary>
        /// Gets the raw data of a specific data source.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source</param>
        /// <param name="skip">The skip number</param>
        /// <param name="top">The top number</param>
        /// <returns>The data source data.<br />
        /// <example>
        /// GET: api/dataengine/olympics
        /// or
        /// GET: api/dataengine/olympics?skip=1&amp;top=2 
        ///
        ///{
        ///	"Value": [
        ///		{
        ///			"Value": [
        ///				{
        ///					"Value": "Male",
        ///					"Name": "Gender"
        ///				},
        ///				{
        ///					"Value": 1928,
        ///					"Name": "Year"
        ///				},
        ///				{
        ///					"Value": "Amsterdam",
        ///					"Name": "City"
        ///				},
        ///				{
        ///					"Value": "Aquatics",
        ///					"Name": "Discipline"
        ///				},
        ///				{
        ///					"Value": "United States",
        ///					"Name": "Nation"
        ///				},
        ///				{
        ///					"Value": "3m Springboard",
        ///					"Name": "Event"
        ///				},
        ///				{
        ///					"Value": "GOLD",
        ///					"Name": "Medal"
        ///				},
        ///				{
        ///					"Value": "Gold",
        ///					"Name": "Medal2"
        ///				},
        ///				{
        ///					"Value": "Aquatics.United States",
        ///					"Name": "Discipline.Nation"
        ///				},
        ///				{
        ///					"Value": "Male.United States",
        ///					"Name": "Gender.Nation"
        ///				},
        ///				{
        ///					"Value": "United States.3m Springboard",
        ///					"Name": "Nation.Event"
        ///				},
        ///				{
        ///					"Value": "Professional",
        ///					"Name": "gdfgfgds**gdfgrer"
        ///				},
        ///				{
        ///					"Value": "Professional",
        ///					"Name": "dfgdgdfrgre.dgf"
        ///				}
        ///			]
        ///		},
        ///		{
        ///			"Value": [
        ///				{
        ///					"Value": "Male",
        ///					"Name": "Gender"
        ///				},
        ///				{
        ///					"Value": 1928,
        ///					"Name": "Year"
        ///				},
        ///				{
        ///					"Value": "Amsterdam",
        ///					"Name": "City"
        ///				},
        ///				{
        ///					"Value": "Aquatics",
        ///					"Name": "Discipline"
        ///				},
        ///				{
        ///					"Value": "Italy",
        ///					"Name": "Nation"
        ///				},
        ///				{
        ///					"Value": "3m Springboard",
        ///					"Name": "Event"
        ///				},
        ///				{
        ///					"Value": "SILVER",
        ///					"Name": "Medal"
        ///				},
        ///				{
        ///					"Value": "Silver",
        ///					"Name": "Medal2"
        ///				},
        ///				{
        ///					"Value": "Aquatics.Italy",
        ///					"Name": "Discipline.Nation"
        ///				},
        ///				{
        ///					"Value": "Male.Italy",
        ///					"Name": "Gender.Nation"
        ///				},
        ///				{
        ///					"Value": "Italy.3m Springboard",
        ///					"Name": "Nation.Event"
        ///				},
        ///				{
        ///					"Value": "Professional",
        ///					"Name": "gdfgfgds**gdfgrer"
        ///				},
        ///				{
        ///					"Value": "Professional",
        ///					"Name": "dfgdgdfrgre.dgf"
        ///				}
        ///			]
        ///		}
        ///	],
        ///	"TotalCount": 8335
        ///}
        ///</example>
        /// </returns>
        [HttpGet, Route("{dataSourceKey}")]
        public virtual IHttpActionResult GetRawData(string dataSourceKey,int? skip = null, int? top = null)
        {
            // A missing skip stays 0 and a missing top stays -1, and -1 means all records.
            var requestWithPaging = new EngineRequestWithPaging();
	        if (skip != null)
	        {
	            requestWithPaging.Skip = (int) skip;
	        }
	        if (top != null)
	        {
	            requestWithPaging.Top = (int) top;
	        }
            return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.RawData, requestWithPaging);
        }

        /// <summary>
        /// Creates a new analysis and gets the analysis token (Post).
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="er">The engine request</param>
        /// <returns>The analysis token<br />
        ///<example>
        /// POST: api/dataengine/olympics/analyses<br />
        ///Request body:
        ///{
        ///  "View": {
        ///    "rowFields": [
        ///      "Gender"
        ///    ],
        ///    "columnFields": [
        ///      "City"
        ///    ],
        ///    "valueFields": [
        ///      "Stats"
        ///    ],
        ///    "filterFields": []
        ///  }
        ///}
        ///Response body:
        ///{
        ///   "Token":"98897fd1-89f4-4cd1-8971-a9f5d370395b"
        ///}
        ///</example>
        /// </returns>
        [HttpPost, Route("{dataSourceKey}/analyses")]
        public virtual IHttpActionResult AnalyzeData(string dataSourceKey, [FromBody]EngineRequest er)
        {
            return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.Analyses, er);
        }

        /// <summary>
        /// Gets the summary or detail data.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="er">The detail request</param>
        /// <returns>
        /// This method will return summary data and detail data at different condition. If "keys" are specified, it 
        /// will return detail data, otherwise, it will return summary data.
        /// Summary data: 
        /// <example><br />
        /// POST: api/dataengine/olympics<br />
        /// not specify "keys" property<br />
        /// <br />
        /// Request body:<br />
        /// {
        ///   "View": {
        ///     "rowFields": [
        ///       "Gender"
        ///     ],
        ///     "columnFields": [
        ///       "City"
        ///     ],
        ///     "valueFields": [
        ///       "Stats"
        ///     ],
        ///     "filterFields": []
        ///   }
        /// }<br />
        /// <br />
        /// Response body:<br />
        /// {
        /// "Value": [
        /// {
        /// "Value": [
        /// {
        /// "Value": "Male",
        /// "Name": "Gender"
        /// },
        /// {
        /// "Value": "57.142857",
        /// "Name": "Stats"
        /// }
        /// ]
        /// },
        /// {
        /// "Value": [
        /// {
        /// "Value": "Female",
        /// "Name": "Gender"
        /// },
        /// {
        /// "Value": "42.857143",
        /// "Name": "Stats"
        /// }
        /// ]
        /// }
        /// ],
        /// "TotalCount": 2
        ///}
        ///</example>
        /// Detail data: 
        /// <example>
        /// POST: api/dataengine/olympics<br />
        /// specify "keys" property with the value that you want to drill to <br />
        /// <br />
        /// Request body:<br />
        /// {
        ///     "View": {
        ///     "rowFields": [
        ///       "Gender"
        ///     ],
        ///     "columnFields": [
        ///       "City"
        ///     ],
        ///     "valueFields": [
        ///       "Stats"
        ///     ],
        ///     "filterFields": []
        ///     }
        ///     "keys":[ "Male" ],
        ///     "top" : "2"
        /// }
        /// <br />
        /// Response body:<br />
        /// {
        ///	"Value": [
        ///		{
        ///			"Value": [
        ///				{
        ///					"Value": 25,
        ///					"Name": "Amsterdam"
        ///				},
        ///				{
        ///					"Value": 25,
        ///					"Name": "Antwerp"
        ///				}
        ///			]
        ///		}
        ///	],
        ///	"TotalCount": 1
        ///}
        /// </example>
        ///</returns>
        [HttpPost, Route("{dataSourceKey}")]
        public virtual IHttpActionResult GetDetail(string dataSourceKey, [FromBody]DetailRequest er)
        {
            // When the body is missing, a paging request without keys is passed on, and GetDetail
            // then rejects it.
            return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.Detail, er ?? new EngineRequestWithPaging());
        }

        /// <summary>
        /// Gets the unique values of a specific data source.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="fieldname">The name of the field.</param>
        /// <param name="er">The engine request</param>
        /// <returns>The unique values of the field<br />
        ///<example>
        /// POST: api/dataengine/olympics/fields/Year/uniquevalues <br />
        /// <br />
        /// Request body:<br />
        ///{
        ///  "View": {
        ///    "rowFields": [
        ///      "Gender"
        ///    ],
        ///    "columnFields": [
        ///      "City"
        ///    ],
        ///    "valueFields": [
        ///      "Stats"
        ///    ],
        ///    "filterFields": []
        ///  }
        ///}<br />
        /// <br />
        /// Response body:<br />
        ///
        ///[
        ///	1928,
        ///	1932
        ///]
        ///</example>
        /// </returns>
        [HttpPost, Route("{dataSourceKey}/fields/{fieldname}/uniquevalues")]
        public virtual IHttpActionResult GetUniqueValues(string dataSourceKey, string fieldname, [FromBody]EngineRequest er)
        {
            // The field name comes from the route and replaces anything sent in the body.
            var req = er ?? new EngineRequest();
            req.FieldName = fieldname;
            return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.UniqueValues, req);
        }

        /// <summary>
        /// Gets the result of a specific analysis
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="token">The analysis token</param>
        /// <returns>The summary data of a specific analysis.<br />
        /// <example>
        ///GET: api/dataengine/olympics/analyses/98897fd1-89f4-4cd1-8971-a9f5d370395b/result <br />
        /// <br />
        /// Response body:<br />
        /// [
        /// 	{
        /// 		"Gender": "Male",
        /// 		"Stats": 57.142857142857139
        /// 	},
        /// 	{
        /// 		"Gender": "Female",
        /// 		"Stats": 42.857142857142854
        /// 	}
        /// ]
        /// </example>
        /// </returns>
        [HttpGet, Route("{dataSourceKey}/analyses/{token}/result")]
        public virtual IHttpActionResult GetAnalysisResult(string dataSourceKey, string token)
        {
            return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.ResultData);
        }

        /// <summary>
        /// Gets the progress of a specific analysis task.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="token">The analysis token</param>
        /// <returns>The status/progress of the analysis task.<br />
        /// <example>
        /// GET: api/dataengine/olympics/analyses/98897fd1-89f4-4cd1-8971-a9f5d370395b/status <br />
        /// <br />
        /// Response body:<br />
        ///{
        ///  "Progress": 100,
        ///  "ExecutingStatus": 1
        ///}
        /// </example>
        /// </returns>
        [HttpGet, Route("{dataSourceKey}/analyses/{token}/status"), CacheControl(NoStore = true,NoCache = true)]
        public virtual IHttpActionResult GetAnalysisStatus(string dataSourceKey, string token)
        {
            return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.Status);
        }

        /// <summary>
        /// Gets the data of a specific analysis.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="token">The analysis token</param>
        /// <returns>The data of the analysis.<br />
        /// <example>
        /// GET: api/dataengine/olympics/analyses/98897fd1-89f4-4cd1-8971-a9f5d370395b <br />
        /// <br />
        /// Response body:<br />
        /// {
        /// 	"DataSourceKey": "olympics",
        /// 	"Token": "98897fd1-89f4-4cd1-8971-a9f5d370395b",
        /// 	"Result": [
        /// 		{
        /// 			"Gender": "Male",
        /// 			"Stats": 57.142857142857139
        /// 		},
        /// 		{
        /// 			"Gender": "Female",
        /// 			"Stats": 42.857142857142854
        /// 		}
        /// 	],
        /// 	"Status": {
        /// 		"Progress": 100,
        /// 		"ExecutingStatus": 1
        /// 	}
        /// }
        /// </example>
        /// </returns>
        [HttpGet, Route("{dataSourceKey}/analyses/{token}")]
        public virtual IHttpActionResult GetAnalysis(string dataSourceKey, string token)
        {
            return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.Analysis);
        }

        /// <summary>
        /// Removes a specific analysis.
        /// </summary>
        /// <param name="dataSourceKey">The key of the data source.</param>
        /// <param name="token">The analysis token</param>
        /// <returns> Removes a specific analysis. No response body <br />
        /// <example>
        /// DELETE: api/dataengine/olympics/analyses/98897fd1-89f4-4cd1-8971-a9f5d370395b <br />
        /// </example>
        /// </returns>
        [HttpDelete, Route("{dataSourceKey}/analyses/{token}")]
        public virtual IHttpActionResult RemoveAnalysis(string dataSourceKey, string token)
        {
            return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.Clear);
        }

        private IHttpActionResult GetDataSourceProcessorResult(string dataSourceKey, EngineCommand cmd, EngineRequest er = null)
        {
            var request = this._getRequestForDataEngineProcessor(dataSourceKey, cmd, er);
            return this._getResultFromDataEngineProcessor(request);
        }

        private EngineRequest _getRequestForDataEngineProcessor(string dataSourceKey, EngineCommand cmd, EngineRequest request = null)
        {
            return _getRequestForProcessor(dataSourceKey, cmd, request);
        }

        private IHttpActionResult _getResultFromDataEngineProcessor(EngineRequest request)
        {
            // An unknown data source key gives 404 before any command runs.
            if (!FlexPivotEngineProviderManager.Current.Contains(request.DataSourceKey))
            {
                return this.NotFound();
            }

            switch (request.Command)
            {
                case EngineCommand.Fields:
                    return this.GetFields(request);
                case EngineCommand.RawData:
                    return this.GetRawData(request);
                case EngineCommand.Analyses:
                    return this.Analyze(request);
                case EngineCommand.Detail:
                    return this.GetDetail(request);
                case EngineCommand.UniqueValues:
                    return this.GetUniqueValues(request);
                default:
                    return this.NotFound();
            }
        }

        /// <summary>
        /// Paging is applied in memory over the whole sequence that the provider returns.
        /// </summary>
        internal static IEnumerable GetPageData(IEnumerable data, int skip, int top)
        {
            if (data == null)
            {
                return null;
            }

            // A negative skip is treated as 0.
            if (skip < 0)
            {
                skip = 0;
            }

            var pageData = data.OfType<object>().Skip(skip);
            // A negative top means no limit; skip 1 with top 2 over 5 items returns items 2 and 3.
            if (top >= 0)
            {
                pageData = pageData.Take(top);
            }
            return pageData;
        }

        private IHttpActionResult GetFields(EngineRequest request)
        {
            var fields = FlexPivotEngineProviderManager.Current.Get(request.DataSourceKey).Fields;
            return this.Ok(fields);
        }

        private IHttpActionResult GetRawData(EngineRequest request)
        {
            // The cast holds because GetRequest always creates a paging request for RawData when
            // none is given.
            var er = request as EngineRequestWithPaging;
            var rawData = FlexPivotEngineProviderManager.Current.Get(er.DataSourceKey).RawData;
            // TotalCount is the size before paging, so clients can work out the number of pages.
            var data = new RawData() { Value = GetPageData(rawData.Value, er.Skip, er.Top), TotalCount = rawData.TotalCount };
            return this.Ok(data);
        }

        private IHttpActionResult Analyze(EngineRequest request)
        {
            // The analysis starts its aggregation in the constructor; the cache keeps it under its
            // token until it is cleared.
            var cache = AnalysisCacheManager.Instance.Create(new Analysis(request.DataSourceKey, request.View));
            Analysis analysis = cache.Content;
            // Returns 201 with the analysis, and the name "Token" is passed along with it.
            return Created(analysis, "Token");
        }

        private IHttpActionResult GetDetail(EngineRequest request)
        {
            // A request of another type becomes null here, and the check below then rejects it.
            var er = request as DetailRequest;
            var keys = er?.Keys;
            // Both a view and keys are needed to pick the group to drill into; without them an
            // exception is thrown.
            if (request.View == null || keys == null)
            {
                throw new Exception(Resources.ViewNotNull);
            }

            var rawData = FlexPivotEngineProviderManager.Current.Get(er.DataSourceKey)
                .GetDetail(er.View, keys);
            // Paging is applied to the detail records and TotalCount keeps the unpaged count.
            var data = new RawData() { Value = GetPageData(rawData.Value, er.Skip, er.Top), TotalCount = rawData.TotalCount };
            return this.Ok(data);
        }

        private IHttpActionResult GetUniqueValues(EngineRequest request)
        {
            var results = FlexPivotEngineProviderManager.Current.Get(request.DataSourceKey)
                .GetUniqueValues(request.View, request.FieldName);
            return this.Ok(results);
        }

        private EngineRequest _getRequestForProcessor(string dataSourceKey, EngineCommand cmd, EngineRequest request = null)
        {
            // Every request, whether for a data source or an analysis, goes through this license
            // check first.
            LicenseHelper.NeedRenderEvalInfo<LicenseDetector>();
            var req = GetRequest(request, cmd);
            req.DataSourceKey = dataSourceKey;
            return req;
        }

        /// <summary>
        /// Each command gets a default request of the type that its handler casts to.
        /// </summary>
        private EngineRequest GetRequest(EngineRequest request, EngineCommand cmd)
        {
            EngineRequest er;
            switch (cmd)
            {
                case EngineCommand.Detail:
                    // Detail needs a DetailRequest so that the Keys cast in GetDetail works.
                    er = request ?? new DetailRequest();
                    break;
                case EngineCommand.RawData:
                    er = request ?? new EngineRequestWithPaging();
                    break;
                default:
                    er = request ?? new EngineRequest();
                    break;
            }
            // The command is always overwritten, so a value sent by the client has no effect.
            er.Command = cmd;
            return er;
        }
    }

    /// <summary>
    /// Class is for license
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [LicenseProvider]
    public sealed class LicenseDetector : BaseLicenseDetector {}
}
