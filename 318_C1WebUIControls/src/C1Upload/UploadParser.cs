// UploadParser stands in no part; written here from its caller (UploadModule reads a posted multipart/form-data
// body in chunks and hands each chunk to it) and from the fields it fills (the session's files, current file and
// progress; each C1FileInfo's name, type, extension, size and temporary file). The files are written to the
// session's temporary folder (the system's when it names none) as they arrive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;

namespace C1.Web.UI.Controls.C1Upload
{
	internal class UploadParser
	{
		private enum State { Preamble, Headers, Body, End }

		private static readonly byte[] CrLf = { 13, 10 };
		private static readonly byte[] HeaderEnd = { 13, 10, 13, 10 };

		private readonly List<byte> _pending = new List<byte>();
		private State _state;
		private int _totalBytes;
		private C1FileInfo _file;
		private bool _skipFile;

		/// <summary>Starts reading a body of the given length.</summary>
		internal void StartProcess(int totalBytes)
		{
			_totalBytes = totalBytes;
			_state = State.Preamble;
			_pending.Clear();
		}

		/// <summary>Reads the next count bytes of the body.</summary>
		internal void ProcessChunk(UploadSession session, byte[] buffer, int count)
		{
			for (int i = 0; i < count; i++)
			{
				_pending.Add(buffer[i]);
			}
			byte[] boundary = Encoding.ASCII.GetBytes(session.Boundary);
			while (Step(session, boundary))
			{
			}
			if (_totalBytes > 0)
			{
				session.Progress = Math.Min(1d, (double)session.ReceivedBytes / _totalBytes);
			}
		}

		/// <summary>Ends the body: closes the file being written and marks the upload done.</summary>
		internal void FinishProcess(UploadSession session)
		{
			CloseFile();
			session.CurrentFile = "";
			session.Progress = 1;
		}

		// Takes one step on the pending bytes; false when more bytes are needed.
		private bool Step(UploadSession session, byte[] boundary)
		{
			switch (_state)
			{
				case State.Preamble:
				{
					int at = IndexOf(boundary, 0);
					if (at < 0 || _pending.Count < at + boundary.Length + 2)
					{
						return false;
					}
					return AfterBoundary(at + boundary.Length);
				}
				case State.Headers:
				{
					int at = IndexOf(HeaderEnd, 0);
					if (at < 0)
					{
						return false;
					}
					string headers = Encoding.UTF8.GetString(_pending.GetRange(0, at).ToArray());
					_pending.RemoveRange(0, at + HeaderEnd.Length);
					BeginPart(session, headers);
					_state = State.Body;
					return true;
				}
				case State.Body:
				{
					// the part ends at CRLF and the boundary
					byte[] delimiter = new byte[boundary.Length + 2];
					CrLf.CopyTo(delimiter, 0);
					boundary.CopyTo(delimiter, 2);
					int at = IndexOf(delimiter, 0);
					if (at < 0)
					{
						// keep what may be the start of the delimiter
						Write(_pending.Count - delimiter.Length + 1);
						return false;
					}
					if (_pending.Count < at + delimiter.Length + 2)
					{
						Write(at);
						return false;
					}
					Write(at);
					CloseFile();
					_pending.RemoveRange(0, CrLf.Length);
					return AfterBoundary(boundary.Length);
				}
				default:
					_pending.Clear();
					return false;
			}
		}

		// After a boundary: "--" ends the body, CRLF starts the next part's headers.
		private bool AfterBoundary(int end)
		{
			bool last = _pending[end] == (byte)'-' && _pending[end + 1] == (byte)'-';
			_pending.RemoveRange(0, end + 2);
			_state = last ? State.End : State.Headers;
			return !last;
		}

		private void BeginPart(UploadSession session, string headers)
		{
			string fileName = null;
			string contentType = "";
			foreach (string line in headers.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				int colon = line.IndexOf(':');
				if (colon < 0)
				{
					continue;
				}
				string name = line.Substring(0, colon).Trim();
				string value = line.Substring(colon + 1).Trim();
				if (name.Equals("Content-Disposition", StringComparison.OrdinalIgnoreCase))
				{
					fileName = GetParameter(value, "filename");
				}
				else if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
				{
					contentType = value;
				}
			}
			_skipFile = fileName == null || session.Aborted
				|| (session.MaximumFiles > 0 && session.UploadedFiles.Count >= session.MaximumFiles);
			if (_skipFile)
			{
				return;
			}
			// browsers that send the whole client path: the name is its last part
			fileName = Path.GetFileName(fileName.Replace('\\', '/'));
			C1FileInfo file = new C1FileInfo();
			file._fileName = fileName;
			file._contentType = contentType;
			file._extension = Path.GetExtension(fileName);
			file._tempFileName = Path.Combine(GetTempFolder(session), Guid.NewGuid().ToString("N") + ".tmp");
			file.FileStream = new FileStream(file._tempFileName, FileMode.Create, FileAccess.Write);
			session.UploadedFiles.Add(file);
			session.CurrentFile = fileName;
			_file = file;
		}

		private static string GetTempFolder(UploadSession session)
		{
			string folder = session.TempFolder;
			if (string.IsNullOrEmpty(folder))
			{
				return Path.GetTempPath();
			}
			if (folder.StartsWith("~", StringComparison.Ordinal) && HttpContext.Current != null)
			{
				return HttpContext.Current.Server.MapPath(folder);
			}
			return folder;
		}

		private static string GetParameter(string header, string parameter)
		{
			foreach (string part in header.Split(';'))
			{
				string p = part.Trim();
				if (p.StartsWith(parameter + "=", StringComparison.OrdinalIgnoreCase))
				{
					return p.Substring(parameter.Length + 1).Trim('"');
				}
			}
			return null;
		}

		// Writes the first count pending bytes to the current file (or drops them) and removes them.
		private void Write(int count)
		{
			if (count <= 0)
			{
				return;
			}
			if (_file != null && !_skipFile)
			{
				byte[] bytes = _pending.GetRange(0, count).ToArray();
				_file.FileStream.Write(bytes, 0, bytes.Length);
				_file.LastWriteOffset += bytes.Length;
				_file._size += bytes.Length;
			}
			_pending.RemoveRange(0, count);
		}

		private void CloseFile()
		{
			if (_file != null)
			{
				_file.EndOffset = _file.StartOffset + _file._size;
				_file.FileStream.Close();
				_file.FileStream = null;
				_file = null;
			}
		}

		private int IndexOf(byte[] pattern, int start)
		{
			for (int i = start; i <= _pending.Count - pattern.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && _pending[i + j] == pattern[j])
				{
					j++;
				}
				if (j == pattern.Length)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
