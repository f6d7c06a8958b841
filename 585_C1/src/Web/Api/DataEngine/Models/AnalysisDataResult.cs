/*
 * Result model for row sequences whose Value is serialized through DataConverter; the override
 * only adds that attribute and delegates to the base property.
 */
using System.Collections;
using Newtonsoft.Json;
using SmartAssembly.Attributes;
using C1.Web.Api.DataEngine.Serialization;

namespace C1.Web.Api.DataEngine.Models
{
  [DoNotObfuscateType]
  internal sealed class AnalysisDataResult : DataResult<IEnumerable>
  {
    [JsonConverter(typeof(DataConverter))]
    public override IEnumerable Value
    {
      get
      {
        return base.Value;
      }
      set
      {
        base.Value = value;
      }
    }
  }
}
