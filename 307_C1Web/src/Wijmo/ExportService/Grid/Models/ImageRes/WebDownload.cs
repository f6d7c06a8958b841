/*
 * A WebClient that sets a request timeout, in milliseconds, on every WebRequest it creates. The
 * parameterless constructor uses 1000 ms.
 */
namespace C1.Web.Wijmo.ExportService.Grid.Models.ImageRes
{
	#region Using Directive

	using System;
	using System.Net;

	#endregion

	/// <summary>
	/// WebDownload
	/// </summary>
	public class WebDownload : WebClient
	{
		#region Constants & Fields

		private const int DefaultTimeout = 1000;

		public int Timeout
		{
			get;
			set;
		}

		#endregion Constants & Fields

		#region Non-Static

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public WebDownload()
			:this(DefaultTimeout)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="timeout"></param>
		public WebDownload(int timeout)
		{
			Timeout = timeout;
		}
		#endregion Constructor

		#region Event-Handler

		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest request = base.GetWebRequest(address);
			// base.GetWebRequest may return null, so the timeout is only set when a request
			// exists. Timeout is read on every request, so a change applies to the next download.
			if (request != null)
			{
				request.Timeout = Timeout;
			}
			return request;
		}
		#endregion Event-Handler

		#endregion Non-Static
	}
}
