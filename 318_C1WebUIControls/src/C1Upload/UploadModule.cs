/*
 * Intercepts multipart POST requests carrying a C1UploadId query value and streams their bodies to
 * an UploadParser in 32768-byte chunks. Progress is recorded on an UploadSession kept in
 * application state under "C1Upload_" plus that id. BeginRequest finds the session, reads the body
 * straight from the worker request, and stores any exception message on the session as Error.
 * EndRequest and Error both remove the session, so progress can only be polled while the upload
 * request is running.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Web;
using System.Threading;
using System.Collections;
using C1.Web.UI.Localization;


namespace C1.Web.UI.Controls.C1Upload
{
	public class UploadModule : IHttpModule
	{
		private DateTime _lastCleanTime;

		void IHttpModule.Init(HttpApplication app)
		{
			_lastCleanTime = default(DateTime);
			app.BeginRequest += new EventHandler(HandleBeginRequest);
			app.EndRequest += new EventHandler(HandleEndRequest);
			app.Error += new EventHandler(HandleError);
		}

		void IHttpModule.Dispose()
		{}

		

		/// <summary>
		/// Holds any partial tail in buff between reads, so every ProcessChunk call except the last
		/// receives exactly one full 32768-byte buffer.
		/// </summary>
		private void HandleUpload(HttpApplication app, HttpWorkerRequest wkReq, UploadSession session)
		{
			if (!wkReq.HasEntityBody())
			{
				return;
			}

			

			int remainingBytes = 0;
			byte[] buff = new byte[32768];

			session.ReceivedBytes = 0;
			// A missing or non-numeric Content-Length throws here, and the caller records the
			// message as the session error.
			session.TotalBytes = int.Parse(wkReq.GetKnownRequestHeader((int)HttpWorkerRequest.HeaderContentLength));

			// A MaximumBytes of zero or less means there is no limit.
			if (session.MaximumBytes > 0 && session.TotalBytes > session.MaximumBytes)
			{
				//Exceeds the maximum uploaded content specified by the 'MaximumBytes' property.
				throw new Exception(C1Localizer.GetString("Content size exceeds the maximum limitation."));
			}
			
			UploadParser parser = new UploadParser();
			parser.StartProcess(session.TotalBytes);

			byte[] preloadEntityBody = wkReq.GetPreloadedEntityBody();

			if (preloadEntityBody != null)
			{
				session.ReceivedBytes = remainingBytes = preloadEntityBody.Length;
				int start = 0;
				while (remainingBytes >= 32768)
				{
					Array.Copy(preloadEntityBody, start, buff, 0, 32768);
					parser.ProcessChunk(session, buff, 32768);
					start += 32768;
					remainingBytes -= 32768;
				}

				// Leftover preloaded bytes move to the front of buff so the reads below append
				// after them. For example, 70000 preloaded bytes give two full chunks and carry
				// 4464 bytes over.
				if (remainingBytes > 0)
				{
					Array.Copy(preloadEntityBody, start, buff, 0, remainingBytes);
				}
			}
			
			if (!wkReq.IsEntireEntityBodyIsPreloaded())
			{
				int bytes = 0;

				while (session.TotalBytes > session.ReceivedBytes && wkReq.IsClientConnected())
				{
					// Reads no more than the free space in buff and never past the declared
					// length, so the buffer fills to exactly 32768 before it is flushed.
					bytes = wkReq.ReadEntityBody(buff, remainingBytes, Math.Min(32768 - remainingBytes, session.TotalBytes - session.ReceivedBytes));

					// A zero-byte read ends the loop even if fewer than TotalBytes bytes have
					// arrived.
					if (bytes == 0) break;

					session.ReceivedBytes += bytes;
					remainingBytes += bytes;

					if (remainingBytes == 32768)
					{
						parser.ProcessChunk(session, buff, 32768);
						remainingBytes = 0;
					}
				}
			}
			// Flushes the last partial chunk, which may be zero bytes, before the parser is
			// finished.
			parser.ProcessChunk(session, buff, remainingBytes);
			parser.FinishProcess(session);
		}

		// process upload stream
		private void HandleBeginRequest(object sender, System.EventArgs args)
		{
			HttpApplication app = (HttpApplication)sender;
			 
			if (!IsUploadRequest(app.Request))
			{
				return;
			}
			
			HttpWorkerRequest request = GetHttpWorkerRequest(app.Context);
			if (request == null)
			{
				return;
			}

			// InitSession never returns null; an unknown id yields a session that is already
			// aborted.
			UploadSession session = InitSession(app);

			try
			{
				if (!session.Aborted)
				{
					HandleUpload(app, request, session);
				}
			}
			catch (Exception ex)
			{
				// Failures are not rethrown; the progress handler reports Error to the client
				// instead.
				session.Error = ex.Message;
				session.Aborted = true;
			}
			finally
			{
				// Polls once a second, up to 20 times, for Processed. The response is ended only
				// when Processed is set; otherwise the request continues through the pipeline.
				for (int i = 0; i < 20; i++)
				{
					if (session.Processed)
					{
						break;
					}
					Thread.Sleep(1000);
				}
				if (session.Processed)
				{
					app.Response.End();
				}
			}
			
		}

		private void HandleEndRequest(object sender, System.EventArgs args)
		{
			HttpApplication app = (HttpApplication)sender;
			// After this, progress polls for the id find no session.
			if (IsUploadRequest(app.Request))
			{
				RemoveSession((HttpApplication)sender);
			}
		}

		private void HandleError(object sender, System.EventArgs args)
		{
			HttpApplication app = (HttpApplication)sender;
			if (IsUploadRequest(app.Request))
			{
				RemoveSession((HttpApplication)sender);
			}
		}
		private bool IsExpired(UploadSession session)
		{
			long totalseconds = ((TimeSpan)default(DateTime).Subtract(session.LastAccessTime)).Ticks / TimeSpan.TicksPerSecond;
			return totalseconds > 600;
		}
		private void TryCloseSession(HttpApplication app)
		{
			DateTime now = default(DateTime);
			long totalseconds = ((TimeSpan)now.Subtract(_lastCleanTime)).Ticks / TimeSpan.TicksPerSecond;
			if (totalseconds < 60)
			{
				return;
			}
			_lastCleanTime = now;

			HttpApplicationState application = HttpContext.Current.Application;
			application.Lock();

			ArrayList expiredKeys = new ArrayList();
			UploadSession session;

			foreach (string key in application.AllKeys)
			{
				if (key.StartsWith("C1Upload_"))
				{
					session = (UploadSession)application[key];
					if (IsExpired(session))
					{
						expiredKeys.Add(key);
					}
				}
			}
			for (int i = 0; i < expiredKeys.Count; i++)
			{
				application.Remove((string)expiredKeys[i]);
			}

			application.UnLock();
		}

		/// <summary>
		/// True only for a POST whose content type starts with multipart/form-data
		/// (case-insensitive) and whose query string has a non-empty C1UploadId.
		/// </summary>
		private bool IsUploadRequest(HttpRequest req)
		{
			return req.HttpMethod != null && req.HttpMethod.ToLower() == "post" 
				&& req.ContentType.Substring(0, Math.Min("multipart/form-data".Length, req.ContentType.Length)).ToLower().StartsWith("multipart/form-data")
				&& !String.IsNullOrEmpty(req.QueryString["C1UploadId"]);
		}

		/// <summary>
		/// Returns everything after "boundary=" with "--" in front. For example,
		/// "multipart/form-data; boundary=xyz" gives "--xyz". Returns null when there is no
		/// boundary parameter.
		/// </summary>
		private string GetBoundaryString(HttpRequest req)
		{
			string boundaryKey = "boundary=";
			int index = req.ContentType.IndexOf(boundaryKey);
			if (index < 0)
			{
				return null;
			}
			return "--" + req.ContentType.Substring(index + boundaryKey.Length);
		}
		
		// get the http worker request from asp.net context
		private HttpWorkerRequest GetHttpWorkerRequest(HttpContext context)
		{
			// Reads HttpContext's non-public WorkerRequest property by reflection to reach the raw
			// request used for chunked body reads.
			return (HttpWorkerRequest)context.GetType().GetProperty("WorkerRequest", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context, null);
		}

		private UploadSession InitSession(HttpApplication app)
		{
			string uploadId = app.Request.QueryString["C1UploadId"];
			UploadSession session = (UploadSession)HttpContext.Current.Application["C1Upload_" + uploadId];
			// An existing session is reused: Reset clears counters and the error, then the
			// boundary and both timestamps are set for this request.
			if (session != null)
			{
				session.Reset();
				session.Boundary = GetBoundaryString(app.Request);
				session.StartTime = session.LastAccessTime = DateTime.Now;
				return session;
			}
			
			//Normally it can not be a null session.
			//If it is, set session to aborted, and return.
			session = new UploadSession();
			// A missing session is replaced by an aborted one carrying an error, and it is stored
			// so the progress handler can report it; HandleBeginRequest then skips the upload.
			session.Aborted = true;
			session.Error = "Upload session is expired.";
			HttpContext.Current.Application["C1Upload_" + uploadId] = session;
			return session;



		}

		private void RemoveSession(HttpApplication app)
		{
			string uploadId = app.Request.QueryString["C1UploadId"];
			UploadSession session = (UploadSession)HttpContext.Current.Application["C1Upload_" + uploadId];
			if (session != null)
			{
				HttpContext.Current.Application.Remove("C1Upload_" + uploadId);
			}
		}
	}
}
