/*
 * Exposes HTTP endpoints, keyed by a token string, that read result data, read status, cancel or
 * clear an aggregation job. Each action builds a TokenProcessor with the matching command and
 * returns its JSON result, and the controller keeps no state between requests.
 */
using C1.Web.Api.DataEngine.Models;
using C1.Web.Api.DataEngine.Serialization;
using Newtonsoft.Json;
using SmartAssembly.Attributes;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api.DataEngine
{
  public class DataEngineTokenController : Controller
  {

    [HttpGet]
    [Route("api/dataenginetoken/{token}/resultdata")]
    public IActionResult GetResultData(string token)
    {
      return this.GetProcessor(token, EngineCommand.ResultData).GetResult(this);
    }


    [HttpGet]
    [Route("api/dataenginetoken/{token}/status")]
    public IActionResult GetStatus(string token)
    {
      return this.GetProcessor(token, EngineCommand.Status).GetResult(this);
    }


    [HttpPut]
    [Route("api/dataenginetoken/{token}/cancel")]
    public IActionResult Cancel(string token)
    {
      return this.GetProcessor(token, EngineCommand.Cancel).GetResult(this);
    }


    [HttpDelete]
    [Route("api/dataenginetoken/{token}")]
    public IActionResult Clear(string token)
    {
      return this.GetProcessor(token, EngineCommand.Clear).GetResult(this);
    }


    /// <summary>
    /// Every action here leaves request null, so the base processor supplies a fresh EngineRequest
    /// and the token becomes Request.Token.
    /// </summary>
    private TokenProcessor GetProcessor(string token, EngineCommand cmd, EngineRequest request = null)
    {
      return new TokenProcessor(token, cmd, request);
    }
  }
}
