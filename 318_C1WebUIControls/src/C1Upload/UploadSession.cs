/*
 * Holds one upload's shared state in application state: limits, byte counts, progress, current
 * file and error. It is written during the upload and read by the progress handler through the
 * single UploadProgress created in the constructor.
 */
using System;
using System.Collections;

namespace C1.Web.UI.Controls.C1Upload
{
	internal class UploadSession : IDisposable
	{
		#region Fields

		private UploadProgress _progress;

		public string Error = "";

		public bool Aborted;
		public string TempFolder = "";

		public long MaximumBytes;
		public int MaximumFiles;
		public ArrayList UploadedFiles;

		internal DateTime StartTime;
		internal DateTime LastAccessTime;
		
		internal string Boundary = "";

		internal bool Processed = false;

		public int ReceivedBytes;
		public int TotalBytes;

		public double Progress;
		public string CurrentFile = "";

		#endregion
		public UploadSession()
		{
			UploadedFiles = new ArrayList();
			_progress = new UploadProgress(this);
		}

		public void Dispose()
		{
			// Deletes every file listed in UploadedFiles.
			foreach (C1FileInfo uploadedFile in UploadedFiles)
			{
				uploadedFile.Delete();
			}
		}
		public UploadProgress UploadProgress
		{
			get
			{
				return _progress;
			}	
		}

		/// <summary>
		/// Clears per-upload fields for reuse. Limits, TempFolder, Processed and LastAccessTime are
		/// kept, and UploadedFiles is emptied without deleting the files.
		/// </summary>
		public void Reset()
		{
		 
			
			Progress = 0;
			CurrentFile = "";
			TotalBytes = 0;
			ReceivedBytes = 0;
			Error = "";
			Aborted = false;
			Boundary = "";
			StartTime = DateTime.Now;
			UploadedFiles.Clear();
		}


	}
}
