/*
 * Token poll response that adds the token key and a status serialized as its enum name rather than
 * a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SmartAssembly.Attributes;

namespace C1.Web.Api.DataEngine.Models
{
  [DoNotObfuscateType]
  internal sealed class TokenResult : ExecuteResult
  {
    public string Token { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    public ExecutingStatus Status { get; set; }
  }
}
