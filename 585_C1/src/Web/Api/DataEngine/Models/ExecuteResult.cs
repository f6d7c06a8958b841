/*
 * Base JSON result holding a success flag and an error message, which the data and token results
 * extend.
 */
using SmartAssembly.Attributes;
using System;
using C1.Web.Api.DataEngine.Utils;

namespace C1.Web.Api.DataEngine.Models
{
  [DoNotObfuscateType]
  internal class ExecuteResult
  {
    public string Error { get; set; }

    public bool Success { get; set; }

    /// <summary>
    /// Success defaults to true, so a failure is built by setting it to false explicitly.
    /// </summary>
    public ExecuteResult()
    {
      this.Success = true;
    }

    /// <summary>
    /// CreateExceptionResult
    /// </summary>
    /// <param name="msg">The message.</param>
    /// <returns></returns>
    internal static ExecuteResult CreateExceptionResult(string msg)
    {
      return new ExecuteResult() { Success = false, Error = msg };
    }

    /// <summary>
    /// CreateExceptionResult
    /// </summary>
    /// <param name="e">The exception.</param>
    /// <returns></returns>
    internal static ExecuteResult CreateExceptionResult(Exception e)
    {
      // The message comes from ErrorHelper.GetInnerExceptionInfor rather than from e.Message
      // directly.
      return CreateExceptionResult(ErrorHelper.GetInnerExceptionInfor(e));
    }
  }
}
