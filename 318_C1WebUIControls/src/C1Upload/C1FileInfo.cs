using System.IO;

namespace C1.Web.UI.Controls.C1Upload
{
	/// <summary>
	/// Encapsulates information about an uploaded file.
	/// </summary>
	public class C1FileInfo
	{
		/// <summary>
		/// Fields are internal and start empty, so the getters never return null unless code in
		/// this assembly assigns null.
		/// </summary>
		internal string _contentType = "";
		internal string _extension = "";
		internal string _fileName = "";
		internal string _tempFileName = "";
		internal FileStream FileStream;
		/// <summary>
		/// Offsets and the open stream are kept only for use inside this assembly; no public member
		/// reads them.
		/// </summary>
		internal long StartOffset, EndOffset, LastWriteOffset;
		internal long _size ;

		/// <summary>
		/// Gets the MIME type of the file (as determined on the client).
		/// </summary>
		public string ContentType
		{
			get { return _contentType; }
		}

		/// <summary>
		/// Gets the name of the file as sent to the server by the browser.
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
		}

		/// <summary>
		/// Returns the extension of the file as sent to the server by the browser.
		/// </summary>
		public string Extension
		{
			get { return _extension; }
		}

		/// <summary>
		/// Returns the size of the file as sent to the server by the browser.
		/// </summary>
		public long Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Returns the full path to the temporary file that contains the content sent by the browser.
		/// </summary>
		public string TempFileName
		{
			get { return _tempFileName; }
		}

		/// <summary>
		/// Opens a readonly FileStream object with access to the temporary file that contains the content sent by the browser.
		/// </summary>
		/// <returns>A FileStream object.</returns>
        public FileStream GetStream()
		{
			// Each call opens a new read-only stream that the caller owns and must dispose; while
			// it is open, Delete or MoveTo on the same file can fail.
			return File.Open(TempFileName, FileMode.Open, FileAccess.Read);
		}

		/// <summary>
		/// Deletes the temporary file that contains the content sent by the browser.
		/// </summary>
		public void Delete()
		{
			File.Delete(TempFileName);
		}

		/// <summary>
		/// Copies the uploaded file to a new location. No overwrite.
		/// </summary>
		/// <param name="path">The new path for the uploaded file</param>
		public void SaveAs(string path)
		{
			SaveAs(path, false);
		}

		/// <summary>
		/// Copies the uploaded file to a new location.
		/// </summary>
		/// <param name="path">The new path for the uploaded file</param>
		/// <param name="overwrite">Overwrite flag</param>
		public void SaveAs(string path, bool overwrite)
		{
			File.Copy(TempFileName, path, overwrite);
		}

		/// <summary>
		/// Copies first and deletes only after the copy succeeds, so a failed copy leaves the
		/// temporary file in place.
		/// </summary>
		internal void MoveTo(string path, bool overwrite)
		{
			File.Copy(TempFileName, path, overwrite);
			// If this delete throws, both the copy and the temporary file remain.
			File.Delete(TempFileName);
		}
	}
}
