/*
 * The reply for a task's result: Data holds the formatted rows and Error holds a message when
 * there are none.
 */
using SmartAssembly.Attributes;
using Newtonsoft.Json;

namespace C1.Web.Api.DataEngine.Models
{
    [DoNotObfuscateType]
    internal class ExecuteData
    {
        [JsonConverter(typeof(Serialization.DataConverter))]
        public object Data { get; set; }
        public string Error { get; set; }
    }
}
