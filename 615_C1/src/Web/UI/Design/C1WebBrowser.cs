using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using System.Text;
using System.IO;
using System.Reflection;
using Image = System.Drawing.Image;
using System.Web.UI;

namespace C1.Web.UI.Design
{
	#region C1WebBrowser
	/// Web browser cannot support following functionalities:
	///     1. internal resource of current assembly.
	class C1WebBrowser : WebBrowser
	{
		private Regex rxscript;
		private Regex rxinternalimage;
		private System.Web.UI.Control control;
		private List<string> tempFileList = new List<string>();

		public C1WebBrowser()
			: base()
		{
		}

		/// <summary>
		/// Resources are read from the control's assembly when one was given, otherwise from the
		/// executing assembly.
		/// </summary>
		private System.Reflection.Assembly Assembly
		{
			get
			{
				if (control != null)
					return control.GetType().Assembly;
				else
					return System.Reflection.Assembly.GetExecutingAssembly();
			}
		}

		public void DocumentWrite(string doctext, System.Web.UI.Control control)
		{
			this.control = control;

			string asmName = this.Assembly.FullName;
			// Lets the pattern match the name whether the URL keeps spaces or encodes them; for
			// example, "A B" becomes "A(?: |%20)B".
			asmName = asmName.Replace(" ", "(?: |%20)");

			// Group 2 is the whole src attribute including its quotes, and group 3 is the closing
			// tag. The closing tag may be preceded only by whitespace, so only empty script tags
			// match.
			string script = "(<script)[^>]*(src=\"mvwres://[^\"]*" + asmName + "[^\"]*\")[^>]*>\\s*(</script>)";
			// Group 1 includes the opening and closing delimiter (a quote or a parenthesis), which
			// the replacement step relies on.
			string image = "((?:\"|\\(|')mvwres://[^\"\\)']*" + asmName + "[^\"\\)']*(?:\\.jpg|\\.gif|\\.png)(?:\"|\\)|'))";

			rxscript = new Regex(script, RegexOptions.Singleline | RegexOptions.IgnoreCase);

			rxinternalimage = new Regex(image, RegexOptions.Singleline | RegexOptions.IgnoreCase);

			SetFilteredDocumentText(doctext);
		}

		/// <summary>
		/// The first and last steps use the regexes built by DocumentWrite, so DocumentWrite has to
		/// run first.
		/// </summary>
		public void SetFilteredDocumentText(string doctext)
		{
			string extimage = "[Ss][rr][Cc]\\s*=\\s*([\\\"\\'][^\\\"\\']*(\\.jpg|\\.gif|\\.png)[\\\"\\'])";
			Regex rxexternalimage = new Regex(extimage, RegexOptions.IgnoreCase);
			string impurl = "@import\\surl\\(\\'(.+\\.css)\\'\\)";
			Regex rximportcssurl = new Regex(impurl, RegexOptions.IgnoreCase);

			replaceImageResourceReferenceWithTempFile(ref doctext);
			replaceExternalImage(ref doctext, rxexternalimage);
			replaceExternalCss(ref doctext, rximportcssurl);
			replaceScriptResourceReferenceWithScript(ref doctext);

			Document.Write(doctext);
		}

		private void clearTempFileList()
		{
			if (tempFileList.Count > 0)
			{
				foreach (string tfile in tempFileList)
				{
					File.Delete(tfile);
				}
				tempFileList.Clear();
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			clearTempFileList();
		}

		private void addTempFile(string tfile)
		{
			if (!tempFileList.Contains(tfile))
				tempFileList.Add(tfile);
		}

		/// <summary>
		/// Returns null when the resource is missing or reading it throws, so the caller leaves
		/// that script tag unchanged.
		/// </summary>
		private string getResourceTextData(string sResourceName)
		{
			string sReceived = null;
			System.IO.Stream iStream = null;

			try
			{
				iStream = Assembly.GetManifestResourceStream(sResourceName);
				if (iStream != null)
				{
					using (StreamReader reader = new StreamReader(iStream))
					{
						sReceived = reader.ReadToEnd();
					}
				}
			}
			catch
			{
				sReceived = null;
			}
			finally
			{
				if (iStream != null)
					iStream.Close();
			}

			return sReceived;
		}

		/// <summary>
		/// Copies the resource bytes into a new temp file and returns its path, or null if the
		/// resource is missing or the copy fails.
		/// </summary>
		private string getResourceImageDataToTempFile(string sResourceName)
		{
			string imageFile = null;
			FileStream stream = null;
			System.IO.Stream iStream = null;

			try
			{
				iStream = Assembly.GetManifestResourceStream(sResourceName);
				if (iStream != null)
				{
					string tmpFile = Path.GetTempFileName().ToLower();
					stream = File.Open(tmpFile,
						System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
					if (stream != null)
					{
						int ilen = (int)iStream.Length;
						byte[] iBytes = new byte[ilen];
						iStream.Read(iBytes, 0, ilen);
						stream.Write(iBytes, 0, ilen);
					}
					imageFile = tmpFile;
				}
			}
			catch
			{
				imageFile = null;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
					stream = null;
				}
				if (iStream != null)
				{
					iStream.Close();
					iStream = null;
				}
			}

			return imageFile;
		}

		private void replaceScriptResourceReferenceWithScript(ref string script)
		{
			MatchCollection macol = rxscript.Matches(script);
			if (macol != null && macol.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int ioffset = 0;
				string ss;
				int src, ein1, ein2;

				foreach (Match ma in macol)
				{
					//get embedded script name and replace it with embedded script text
					ss = ma.Groups[2].Value;
					if (ss.Contains("/") && ss.EndsWith("\""))
					{
						//mvres
						ss = ss.Substring(ss.LastIndexOf('/') + 1);
						ss = ss.Substring(0, ss.Length - 1);
						//get embedded script text
						ss = getResourceTextData(ss);
						if (ss != null)
						{
							src = ma.Groups[2].Index;
							ein1 = src + ma.Groups[2].Length;
							ein2 = ma.Groups[3].Index;

							sb.Append(script.Substring(ioffset, src - ioffset));
							sb.Append(script.Substring(ein1, ein2 - ein1));
							sb.Append(ss);
							sb.Append(ma.Groups[3]);
							// ioffset marks the end of the text already copied, so a skipped match
							// stays in the next gap unchanged.
							ioffset = ein2 + ma.Groups[3].Length;
						}
					}
				}

				// An empty builder means nothing was replaced, and the text is left as it was.
				if (sb.Length > 0)
				{
					sb.Append(script.Substring(ioffset));
					script = sb.ToString();
				}
			}
		}

		private void replaceImageResourceReferenceWithTempFile(ref string doctext)
		{
			MatchCollection macol = rxinternalimage.Matches(doctext);
			if (macol != null && macol.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int ioffset = 0;
				string ss;						// string value
				char prevchar;					// last char of string value

				foreach (Match ma in macol)
				{
					//get embedded image name and replace it with absolute file path
					ss = ma.Groups[1].Value;
					// prevchar is the closing delimiter. The output reuses it and writes '(' as
					// the opener when it is ')'.
					prevchar = ss[ss.Length - 1];
					if (ss.Contains("/"))
					{
						//mvres
						if (prevchar == '\'' || prevchar == '\"' || prevchar == ')')
						{
							ss = ss.Substring(ss.LastIndexOf('/') + 1);
							ss = ss.Substring(0, ss.Length - 1);
							// URL-encoded spaces are decoded to get the resource name, and spaces
							// in the temp path are encoded again below.
							ss = ss.Replace("%20", " ");
							//extract to temp file and then add it to tmp list
							ss = getResourceImageDataToTempFile(ss);
							if (ss != null)
							{
								// The temp file is recorded so that Dispose deletes it.
								addTempFile(ss);
								ss = ss.Replace(" ", "%20");

								sb.Append(doctext.Substring(ioffset, ma.Groups[1].Index - ioffset));
								sb.Append(prevchar == ')' ? '(' : prevchar);
								//file:///
								sb.Append("file:///" + ss.Replace("\\", "/"));
								sb.Append(prevchar);
								ioffset = ma.Groups[1].Index + ma.Groups[1].Length;
							}
						}
					}
				}

				if (sb.Length > 0)
				{
					sb.Append(doctext.Substring(ioffset));
					doctext = sb.ToString();
				}
			}
		}

		private void replaceExternalImage(ref string doctext, Regex rxexternalimage)
		{
			MatchCollection macol = rxexternalimage.Matches(doctext);
			if (macol != null && macol.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int ioffset = 0;
				string ss;						// string value
				char prevchar;					// last char of string value

				foreach (Match ma in macol)
				{
					//get image path and replace it with absolute file path
					ss = ma.Groups[1].Value;
					prevchar = ss[ss.Length - 1];
					if (prevchar == '\'' || prevchar == '\"' || prevchar == ')')
					{
						// Strips the surrounding quotes to get the raw path.
						ss = ss.Substring(1, ss.Length - 2);
						// support asp.net relative path.
						ss = C1.Web.UI.Utils.Common.ResolvePhysicalPath(control, ss);
						// When the path cannot be resolved, the original reference is kept.
						if (ss != null)
						{
							ss = ss.Replace(" ", "%20");

							sb.Append(doctext.Substring(ioffset, ma.Groups[1].Index - ioffset));
							sb.Append(prevchar == ')' ? '(' : prevchar);
							//file:///
							sb.Append("file:///" + ss.Replace("\\", "/"));
							sb.Append(prevchar);
							ioffset = ma.Groups[1].Index + ma.Groups[1].Length;
						}
					}
				}

				if (sb.Length > 0)
				{
					sb.Append(doctext.Substring(ioffset));
					doctext = sb.ToString();
				}
			}
		}

		private void replaceExternalCss(ref string doctext, Regex rximportcssurl)
		{
			MatchCollection macol = rximportcssurl.Matches(doctext);
			if (macol != null && macol.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int ioffset = 0;
				string ss;						// string value

				foreach (Match ma in macol)
				{
					//get imported css path and prefix it with file:///
					ss = ma.Groups[1].Value;
					if (!ss.StartsWith("file:///"))
					{
						sb.Append(doctext.Substring(ioffset, ma.Groups[1].Index - ioffset));
						//file:///
						sb.Append("file:///" + ss.Replace("\\", "/"));
						ioffset = ma.Groups[1].Index + ma.Groups[1].Length;
					}
				}

				if (sb.Length > 0)
				{
					sb.Append(doctext.Substring(ioffset));
					doctext = sb.ToString();
				}
			}
		}

	}
	#endregion
}
