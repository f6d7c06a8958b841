/*
 * Base class for request processors. It holds the key, command and request, and turns whatever
 * GetObject returns into a JSON action result. Subclasses override GetObject to dispatch on
 * Request.Command.
 */
using System;
using C1.Util.Licensing;
using C1.Web.Api.DataEngine.Models;
using C1.Web.Api.DataEngine.Serialization;
using Newtonsoft.Json;
using SmartAssembly.Attributes;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api.DataEngine
{
  internal class EngineProcessor
  {
    private readonly EngineRequest _request;

    internal EngineRequest Request
    {
      get { return _request; }
    }

    internal string Key { get; set; }

    internal EngineCommand Command { get; set; }

    public EngineProcessor(string key, EngineCommand cmd, EngineRequest request = null)
    {
      LicenseHelper.NeedRenderEvalInfo<LicenseDetector>();
      this.Key = key;
      this.Command = cmd;
      // A missing request is replaced by an empty one, and its Command is then overwritten with
      // cmd, so Request.Command always matches the constructor argument.
      this._request = request ?? new EngineRequest();
      _request.Command = cmd;
    }

    public IActionResult GetResult(Controller controller)
    {
      return this.GetObjectResult(controller);
    }

    public static IActionResult Json(object obj,Controller controller)
    {
      return Json(obj, JsonSerializationHelper.JsonSettings, controller);
    }

    /// <summary>
    /// The controller argument is unused; only the object and the serializer settings shape the
    /// JsonResult.
    /// </summary>
    public static IActionResult Json(object obj,JsonSerializerSettings jsonSettings, Controller controller)
    { 
      return new JsonResult(obj, jsonSettings);
    }

    private IActionResult GetObjectResult(Controller controller)
    {
      return Json(this.GetObject(), controller);
    }

    protected virtual object GetObject()
    {
      throw new InvalidOperationException();
    }
  }
}
