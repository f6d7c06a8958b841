using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using C1.Util.Licensing;
using C1.Web.Api.DataEngine.Data;
using C1.Web.Api.DataEngine.Localization;
using C1.Web.Api.DataEngine.Models;
using C1.Web.Api.DataEngine.Serialization;
using C1.Web.Api.DataEngine.Utils;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api.DataEngine
{
	/// <summary>
	/// Represents a data engine api controller.
	/// </summary>
	[Route("api/dataengine")]
	public class DataEngineController : C1ApiController
	{
		#region Analysis processor

		/// <summary>
		/// Builds the request outside the try, so only failures while producing the result become a
		/// 500 response.
		/// </summary>
		private IActionResult GetAnalysisProcessorResult(string dataSourceKey, string token, EngineCommand cmd)
		{
			EngineRequest request = _getRequestForAnalysisProcessor(dataSourceKey, token, cmd);
			try
			{
				return _getResultFromAnalysisProcessor(request);
			}
			catch (Exception ex)
			{
				return InternalServerError(ex);
			}
		}

		private EngineRequest _getRequestForAnalysisProcessor(string dataSourceKey, string token, EngineCommand cmd, EngineRequest request = null)
		{
			EngineRequest r = _getRequestForProcessor(dataSourceKey, cmd, request);
			r.AnalysisToken = token;
			return r;
		}

		private IActionResult _getResultFromAnalysisProcessor(EngineRequest request)
		{
			// An unknown token and a token issued for a different data source both answer 404, so
			// one source's key cannot reach another's analysis.
			if (!AnalysisCacheManager.Instance.Contains(request.AnalysisToken))
				return NotFound();
			Cache<Analysis> cache = AnalysisCacheManager.Instance.Get(request.AnalysisToken);
			if (request.DataSourceKey != cache.Content.DataSourceKey)
				return NotFound();
			// Refresh pulls the task state into Status before any command reads it, so status,
			// result and analysis all reflect the latest task outcome.
			cache?.Content.Refresh();

			switch (request.Command)
			{
				case EngineCommand.Status:
					return GetStatus(cache);
				case EngineCommand.ResultData:
					return GetResult(cache);
				case EngineCommand.Analysis:
					return GetAnalysis(cache);
				case EngineCommand.Clear:
					return Clear(cache);
				default:
					return NotFound();
			}
		}

		private IActionResult GetStatus(Cache<Analysis> cache)
		{
			return Ok(cache.Content.Status);
		}

		private IActionResult GetResult(Cache<Analysis> cache)
		{
			// Throws unless the analysis has completed; the surrounding catch turns that into a
			// 500 response rather than an empty result.
			cache.Content.TryToGetResult();
			SetJsonSettings(JsonSerializationHelper.DataJsonSettings);
			return Ok(cache.Content.Result);
		}

		private IActionResult GetAnalysis(Cache<Analysis> cache)
		{
			return Ok(cache.Content);
		}

		private IActionResult Clear(Cache<Analysis> cache)
		{
			// Cancels the job if still running and removes the token from the cache, so later
			// requests with it get 404.
			cache.Content.Clear();
			return NoContent();
		}
		#endregion

		#region Data engine processor


		/// <summary>
		/// Gets fields from the specified data source.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <returns>Returns an array of <see cref="Field"/>.</returns>
		/// <remarks>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/fields Accepted method: <c>GET</c>.</remarks>
		[HttpGet]
		[Route("{dataSourceKey}/fields")]
		public virtual IActionResult GetFields(string dataSourceKey)
		{
			return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.Fields);
		}

		/// <summary>
		/// Gets the raw data from the specified data source.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="skip">The number of items in the <see cref="IRawData.Value"/> to skip.</param>
		/// <param name="top">The number of items in the <see cref="IRawData.Value"/> to returns. if the value is negative, all data in <see cref="IRawData.Value"/> is returned.</param>
		/// <returns>Returns raw data(<see cref="IRawData"/>).</returns>
		/// <remarks>
		///<para> You can use <paramref name="top"/> and <paramref name="skip"/> to split data in <see cref="IRawData.Value"/> to few part and then retrieves those part of the data seperately.</para>
		///<para>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}?skip={skip}&amp;top={top} Accepted method:<c>GET</c></para>
		///</remarks>
		[HttpGet]
		[Route("{dataSourceKey}")]
		public virtual IActionResult GetRawData(string dataSourceKey, int? skip = null, int? top = null)
		{
			// Skip and Top are only overwritten when given, leaving the defaults of 0 and -1,
			// which return every row.
			EngineRequestWithPaging er = new EngineRequestWithPaging();
			if (skip != null)
				er.Skip = skip.Value;
			if (top != null)
				er.Top = top.Value;
			return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.RawData, er);
		}

		/// <summary>
		/// Analyzes data from the specified data source.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="er"><see cref="EngineRequest"/> object whick identifies work logic.</param>
		/// <returns>Returns a Token (<see cref="Analysis"/>).</returns>
		/// <remarks>
		/// <para>Token is useful for getting analysis status, result, aggregation, and clearing analysis.</para>
		///<para>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/analyses Accepted method: <c>POST</c> Data type: <c>JSON</c><br/>
		///    Data format:<br/>
		///    <code>
		///         {
		///             "View":{"fieldname":{"items":[fieldname,...],"showTotals":bool},"fieldname":...},
		///             "rowFields":{"items":[fieldname,...],"showTotals":bool},
		///             "columnFields":{"items":[fieldname,...],"showTotals":bool},
		///             "valueFields":{"items":[fieldname,...],"showValues":bool}
		///         }
		/// </code>
		///</para></remarks>
		[HttpPost]
		[Route("{dataSourceKey}/analyses")]
		public virtual IActionResult AnalyzeData(string dataSourceKey, [FromBody] EngineRequest er)
		{
			return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.Analyses, er);
		}

		/// <summary>
		/// Gets detail from the specified data source.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="er"><see cref="DetailRequest"/> object which identifies detail information.</param>
		/// <returns>Returns detail object(<see cref="IRawData"/>).</returns>
		/// <remarks><title>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey} Accepted method: <c>POST</c> Data type: <c>JSON</c></title>
		///      Data format:<br/>
		///      <code>
		///         {
		///             "View":{"fieldname":{"items":[fieldname,...],"showTotals":bool},"fieldname":...},
		///             "rowFields":{"items":[fieldname,...],"showTotals":bool},
		///             "columnFields":{"items":[fieldname,...],"showTotals":bool},
		///             "valueFields":{"items":[fieldname,...],"showValues":bool},
		///             "Keys":[key,...],
		///             "Skip":skip,
		///             "Top":top
		///          }
		///   </code>
		///    </remarks>
		[HttpPost]
		[Route("{dataSourceKey}")]
		public virtual IActionResult GetDetail(string dataSourceKey, [FromBody] DetailRequest er)
		{
			// A missing body still reaches GetDetail, where the cast to DetailRequest yields null
			// and the request fails with the view error.
			return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.Detail, er ?? new EngineRequestWithPaging());
		}

		/// <summary>
		/// Gets unique values from the specifeid data source.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="er"><see cref="FieldName"/> property identifies the field that unique values to be returned. </param>
		/// <returns>Returns unique value array.</returns>
		/// <remarks>
		/// <para>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/fields/{fieldname}/uniquevalues</para> Accepted method: POST Data type: JSON<br/>
		///<title>Data format: </title>
		///<code>
		///         { 
		///             "View":{"fieldname":{"items":[fieldname,...],"showTotals":bool},"fieldname":...},
		///             "FieldName":fieldname
		///         }
		///   </code>
		/// </remarks>
		[HttpPost]
		[Route("{dataSourceKey}/fields/{fieldname}/uniquevalues")]
		public virtual IActionResult GetUniqueValues(string dataSourceKey, string fieldname, [FromBody] EngineRequest er)
		{
			// The field name from the route always overrides any value sent in the body.
			EngineRequest request = er ?? new EngineRequest();
			request.FieldName = fieldname;
			return GetDataSourceProcessorResult(dataSourceKey, EngineCommand.UniqueValues, request);
		}
		#endregion
		#region Analysis processor

		/// <summary>
		/// Gets data analysis result.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="token">The token identifies specified data analysis which is returns from <see cref="AnalyzeData"/> method.</param>
		/// <returns>Returns data analysis result after analysis work： IEnumerable of <see cref="object"/>[] if there are more than one <see cref="ValueField"/>, <see cref="object"/> otherwise.</returns>
		/// <remarks><title>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/analyses/{token}/result Accepted method: <c>GET</c></title>
		///   Once data analysis is completed you can retrieve analysis result by accessing this URL.
		///   <example>
		///      For example, you can use jquery to get data:
		///       <code>
		///         <![CDATA[
		///             $.get(http://hostname:portnumber/api/dataengine/{datasourcekey}/analyses/{token}/result,function(result){
		///            
		///             },"json");
		///          ]]>
		///       </code>
		///   </example>
		///    </remarks>
		[HttpGet]
		[Route("{dataSourceKey}/analyses/{token}/result")]
		public virtual IActionResult GetAnalysisResult(string dataSourceKey, string token)
		{
			return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.ResultData);
		}

		/// <summary>
		/// Gets data analysis status.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="token">The token identifies specified data analysis which is returns from <see cref="AnalyzeData"/> method.</param>
		/// <returns>Returns data analysis progress(<see cref="Status"/>).</returns>
		/// <remarks><title>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/analyses/{token}/status Accepted method: <c>GET</c></title>
		///    Once data analysis has executed you can get analysis progress by accessing this URL.
		///    <example>
		///         For example, you can use jquery to get data analysis progress.
		///      <code>
		///         <![CDATA[
		///             var updateProgress=function(progress){
		///              
		///             }
		///             var checkTaskProgress = function () { 
		///                 $.ajax("url",{ 
		///                     complete: function (jqXHR, textStatus) { 
		///                         if (jqXHR.readyState === 4) { // 4 == "loaded" or "complete"
		///                             if (textStatus === "success") {//complete
		///                                 if (jqXHR.status == 200) {
		///                                     var status=jqXHR.responseJSON;
		///                                     updateProgress(status.Progress); 
		///                                     if (status.Progress < 100 && status.ExecutingStatus == "Executing") { 
		///                                         setTimeout(checkTaskProgress, 500); 
		///                                     } 
		///                                 }
		///                                 
		///                             } else{//error
		///                             }
		///                         }
		///                     }, 
		///                     error: function(){
		///                         
		///                     }
		///                 }); 
		///             }; 
		///             checkTaskProgress();
		///          ]]>
		///       </code>
		///   </example>
		///    </remarks>
		[HttpGet]
		[Route("{dataSourceKey}/analyses/{token}/status")]
		[ResponseCache(NoStore = true)]
		public virtual IActionResult GetAnalysisStatus(string dataSourceKey, string token)
		{
			return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.Status);
		}

		/// <summary>
		/// Gets information of specified data analysis.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="token">The token identifies specified data analysis which is returns from <see cref="AnalyzeData"/> method.</param>
		/// <returns>Returns information(<see cref="Analysis"/>) of specified data analysis.</returns>
		/// <remarks><title>Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/analyses/{token} Accepted method: <c>GET</c></title></remarks>
		[HttpGet]
		[Route("{dataSourceKey}/analyses/{token}")]
		public virtual IActionResult GetAnalysis(string dataSourceKey, string token)
		{
			return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.Analysis);
		}

		/// <summary>
		/// Clears specified data analysis.
		/// </summary>
		/// <param name="dataSourceKey">The key for the specified data source. If the key is used specified data source is returned, otherwise the default data source is returned.</param>
		/// <param name="token">The token identifies specified data analysis which is returns from <see cref="AnalyzeData"/> method.</param>
		/// <returns>Does not return anything.</returns>
		/// <remarks><title> Accessing URL: http://hostname:portnumber/api/dataengine/{datasourcekey}/analyses/{token} Aceepted method: <c>DELETE</c></title></remarks>
		[HttpDelete]
		[Route("{dataSourceKey}/analyses/{token}")]
		public virtual IActionResult RemoveAnalysis(string dataSourceKey, string token)
		{
			return GetAnalysisProcessorResult(dataSourceKey, token, EngineCommand.Clear);
		}

		#endregion

		private IActionResult GetDataSourceProcessorResult(string dataSourceKey, EngineCommand cmd, EngineRequest er = null)
		{
			EngineRequest request = _getRequestForDataEngineProcessor(dataSourceKey, cmd, er);
			try
			{
				return _getResultFromDataEngineProcessor(request);
			}
			catch (Exception ex)
			{
				return InternalServerError(ex);
			}
		}

		private EngineRequest _getRequestForDataEngineProcessor(string dataSourceKey, EngineCommand cmd, EngineRequest request = null)
		{
			return _getRequestForProcessor(dataSourceKey, cmd, request);
		}

		private IActionResult _getResultFromDataEngineProcessor(EngineRequest request)
		{
			// An unknown data source key answers 404 before any command runs.
			if (!FlexPivotEngineProviderManager.Current.Contains(request.DataSourceKey))
			{
				return NotFound();
			}

			switch (request.Command)
			{
				case EngineCommand.Fields:
					return GetFields(request);
				case EngineCommand.RawData:
					return GetRawData(request);
				case EngineCommand.Analyses:
					return Analyze(request);
				case EngineCommand.Detail:
					return GetDetail(request);
				case EngineCommand.UniqueValues:
					return GetUniqueValues(request);
				default:
					return NotFound();
			}
		}

		/// <summary>
		/// Negative skip is treated as 0 and negative top means no limit; for example skip 10, top
		/// 5 returns items 10 to 14, and top -1 returns all items after skip.
		/// </summary>
		internal static IEnumerable GetPageData(IEnumerable data, int skip, int top)
		{
			if (data == null) return null;
			if (skip < 0)
				skip = 0;
			IEnumerable<object> sdata = data.OfType<object>();
			sdata = sdata.Skip(skip);
			if (top >= 0)
				sdata = sdata.Take(top);
			return sdata;
		}

		private IActionResult GetFields(EngineRequest request)
		{
			IEnumerable<Field> fields = FlexPivotEngineProviderManager.Current.Get(request.DataSourceKey).Fields;
			return Ok(fields);
		}

		private IActionResult GetRawData(EngineRequest request)
		{
			// Only RawData requests reach here, and GetRequest or GetRawData always supplies an
			// EngineRequestWithPaging for them.
			EngineRequestWithPaging p = request as EngineRequestWithPaging;

			IRawData datas = FlexPivotEngineProviderManager.Current.Get(p.DataSourceKey).RawData;

			RawData data = new RawData
			{
				Value = GetPageData(datas.Value, p.Skip, p.Top),
				TotalCount = datas.TotalCount
			};
			return Ok(data);
		}

		private IActionResult Analyze(EngineRequest request)
		{
			// The analysis starts its background aggregation in its constructor; the cache stores
			// it under its token.
			Analysis analysis = AnalysisCacheManager.Instance.Create(new Analysis(request.DataSourceKey, request.View)).Content;
			return Created(analysis, "Token");
		}

		private IActionResult GetDetail(EngineRequest request)
		{
			DetailRequest r = request as DetailRequest;
			object[] keys = r?.Keys;
			// Both a view and drill-down keys are required; without them the request fails with a
			// 500 response.
			if (request.View == null || keys == null)
				throw new Exception(Resources.ViewNotNull);
			IRawData rawData = FlexPivotEngineProviderManager.Current.Get(r.DataSourceKey).GetDetail(r.View, keys);
			RawData data = new RawData() { Value = GetPageData(rawData.Value, r.Skip, r.Top), TotalCount = rawData.TotalCount };
			return Ok(data);
		}

		private IActionResult GetUniqueValues(EngineRequest request)
		{
			IEnumerable values = FlexPivotEngineProviderManager.Current.Get(request.DataSourceKey).GetUniqueValues(request.View, request.FieldName);
			return Ok(values);
		}

		private EngineRequest _getRequestForProcessor(string dataSourceKey, EngineCommand cmd, EngineRequest request = null)
		{
			// Runs for every request, including analysis-token requests, before the request object
			// is built.
			LicenseHelper.NeedRenderEvalInfo<LicenseDetector>();
			EngineRequest r = GetRequest(request, cmd);
			r.DataSourceKey = dataSourceKey;
			return r;
		}

		private EngineRequest GetRequest(EngineRequest request, EngineCommand cmd)
		{
			EngineRequest r;
			switch (cmd)
			{
				case EngineCommand.Detail:
					// A caller-supplied request is reused as is; only a missing one is replaced by
					// the subtype that command needs.
					r = request ?? new DetailRequest();
					break;
				case EngineCommand.RawData:
					r = request ?? new EngineRequestWithPaging();
					break;
				case EngineCommand.Fields:
				case EngineCommand.Analyses:
				case EngineCommand.Status:
				case EngineCommand.Analysis:
				case EngineCommand.UniqueValues:
				case EngineCommand.Clear:
				default:
					r = request ?? new EngineRequest();
					break;
			}
			// The command is always set here, so the dispatch switches never see a caller-chosen
			// command.
			r.Command = cmd;
			return r;
		}
	}

	/// <summary>
	/// Provides <see cref="BaseLicenseDetector"/> for Data Engine for .ASP.NET Core Web API.
	/// </summary>
	/// <remarks>This will be automatically added to the to the <see cref="LicenseKeyAttribute.Licenses"/> collecton specified for the <see cref="LicenseKeyAttribute"/>.
	/// Do not add this detector as <see cref="LicenseKeyAttribute.Licenses"/> custom attribute.</remarks>
	[LicenseProvider]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[SuppressMessage("Microsoft.Maintainability", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "This is for license purpose")]
	public sealed class LicenseDetector : BaseLicenseDetector
	{}

	internal class LicenseProviderAttribute : BaseLicenseProviderAttribute
	{
		public override string RunTimeKey
		{
			get
			{
				return LicenseManager.Key;
			}
		}
	}
}
