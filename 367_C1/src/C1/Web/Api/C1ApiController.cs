// Written from the callers (no part holds it): the controller base of the Web APIs (585's DataEngineController derives
// from it and calls InternalServerError, SetJsonSettings and Created(content, idName)). Its results are written with
// Json.NET, as the APIs' models carry Json.NET attributes (converters, ignored members).
namespace C1.Web.Api
{
  using System;
  using System.Buffers;
  using Microsoft.AspNetCore.Mvc;
  using Microsoft.AspNetCore.Mvc.Formatters;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Serialization;

  /// <summary>
  /// The base of the Web API controllers.
  /// </summary>
  public abstract class C1ApiController : Controller
  {
    static readonly JsonSerializerSettings DefaultJsonSettings = new JsonSerializerSettings
    {
      ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() }
    };

    JsonSerializerSettings _jsonSettings = DefaultJsonSettings;

    /// <summary>
    /// Sets the serializer settings of the results this action answers with.
    /// </summary>
    protected void SetJsonSettings(JsonSerializerSettings settings)
    {
      _jsonSettings = settings ?? DefaultJsonSettings;
    }

    public override OkObjectResult Ok(object value)
    {
      return WithJson(base.Ok(value));
    }

    /// <summary>
    /// Answers 201 with the content, its location being the request's path followed by the value of the content's
    /// property <paramref name="idName"/>.
    /// </summary>
    protected CreatedResult Created(object content, string idName)
    {
      var id = content.GetType().GetProperty(idName).GetValue(content);
      var location = Request.Path.Value.TrimEnd('/') + "/" + id;
      return WithJson(base.Created(location, content));
    }

    /// <summary>
    /// Answers 500 with the message of the exception.
    /// </summary>
    protected ObjectResult InternalServerError(Exception exception)
    {
      return WithJson(new ObjectResult(exception.Message) { StatusCode = 500 });
    }

    T WithJson<T>(T result) where T : ObjectResult
    {
      result.Formatters.Add(new NewtonsoftJsonOutputFormatter(_jsonSettings, ArrayPool<char>.Shared, new MvcOptions(), null));
      return result;
    }
  }
}
