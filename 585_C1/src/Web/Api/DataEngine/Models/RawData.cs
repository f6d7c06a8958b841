/*
 * One page of records plus the full record count before paging.
 */
using System.Collections;

namespace C1.Web.Api.DataEngine.Models
{
	internal class RawData:IRawData
	{
		[Newtonsoft.Json.JsonConverter(typeof(Serialization.DataConverter))]
        public IEnumerable Value { get; set; }

		public long TotalCount { get; set; }
	}
}
