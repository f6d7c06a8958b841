namespace C1.Web.Api.DataEngine.Models
{
	/// <summary>
	/// Defines parameters for getting drill down data.
	/// </summary>
	public class DetailRequest : EngineRequestWithPaging
	{
		/// <summary>
		/// The value of the specified ValueField.
		/// </summary>
		public object[] Keys { get; set; }
	}
}
