/*
 * Adds a typed Value payload to the success flag and error of ExecuteResult.
 */
using SmartAssembly.Attributes;

namespace C1.Web.Api.DataEngine.Models
{
  [DoNotObfuscateType]
  internal class DataResult<T> : ExecuteResult
  {
    public virtual T Value { get; set; }
  }
}
