/*
 * Answers progress polls for the upload named by C1UploadId in the request parameters. It writes
 * text/xml that wraps either the session's Error in an UploadError CDATA section or the progress
 * JSON in an UploadProgress one.
 */
using System;
using System.Web;

namespace C1.Web.UI.Controls.C1Upload
{
	public class UploadProgressHandler : IHttpHandler
	{
		public UploadProgressHandler()
			: base()
		{ 
		}

		bool IHttpHandler.IsReusable
		{
			get { return true; }
		}

		void IHttpHandler.ProcessRequest(HttpContext context)
		{
			
			string uploadId = context.Request.Params["C1UploadId"];
			// No caching, so each poll sees the current session state.
			context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			context.Response.ContentType = "text/xml";
			UploadSession session = (UploadSession)context.Application["C1Upload_" + uploadId];
			if (session != null && !String.IsNullOrEmpty(session.Error))
			{

				context.Response.Write("<UploadError><![CDATA[");
				context.Response.Write(session.Error);
				context.Response.Write("]]></UploadError>");
				return;
			}
				
			// An unknown id yields an inactive, all-zero progress rather than an error.
			UploadProgress progress =session == null? new UploadProgress(null): session.UploadProgress;
			context.Response.Write("<UploadProgress><![CDATA[");
			context.Response.Write(progress.GetJSONString());
			context.Response.Write("]]></UploadProgress>");

		}

	}
}
