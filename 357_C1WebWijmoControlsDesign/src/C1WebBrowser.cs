/*
 * Rewrites HTML before handing it to the WebBrowser's document, so that embedded resources and
 * relative files can be shown from the local file system. DocumentWrite remembers the control,
 * builds two patterns from its assembly's full name, then calls SetFilteredDocumentText. That
 * method runs four rewriting passes in a fixed order, each copying unmatched text through
 * unchanged, and then writes the result. Images pulled out of embedded resources become temporary
 * files, whose paths are kept and deleted on Dispose. SetFilteredDocumentText relies on the two
 * patterns, so DocumentWrite must have run at least once before it is called directly.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.IO;

using SysPath = System.IO.Path;

namespace C1.Web.Wijmo.Controls.Design
{
	/// <summary>
	/// A helper class to solve to bugs:
	/// 1). Embedded resources could not be banned.
	/// 2). DocumentWrite() method could not remove external stylesheet URL.
	/// </summary>
	internal class C1WebBrowser : WebBrowser
	{
		/// <summary>
		/// Built in DocumentWrite from the current assembly name; both stay null until
		/// DocumentWrite runs.
		/// </summary>
		private Regex rxscript, rxinternalimage;

		System.Web.UI.Control control = null;
		/// <summary>
		/// Paths of temporary image files written for this browser, kept without duplicates until
		/// Dispose deletes them.
		/// </summary>
		List<string> tempFileList = new List<string>();

		/// <summary>
		/// Resources are read from the assembly of the control's type, or from the executing
		/// assembly when no control was given.
		/// </summary>
		private Assembly Assembly
		{
			get
			{
				if (control != null)
				{
					return control.GetType().Assembly;
				}
				return Assembly.GetExecutingAssembly();
			}
		}
		
		public void DocumentWrite(string doctext, System.Web.UI.Control control)
		{
			this.control = control;

			string assemblyname = this.Assembly.FullName;
			// Each space in the name becomes a group matching a literal space or "%20", so
			// URL-encoded references still match.
			assemblyname = assemblyname.Replace(" ", @"(?: |%20)"); // there could be an encoded value.
			// Group 2 is the whole src attribute with its quotes and group 3 the closing tag; only
			// script elements whose body is empty or whitespace match.
			string rscript = @"(<script)[^>]*(src=""mvwres://[^""]*" + assemblyname + @"[^""]*"")[^>]*>\s*(</script>)"; // wijmo embedded script which we could proceed.
			// The captured text includes the quote or parenthesis on both sides, which the image
			// pass reads back to know how the URL was wrapped.
			string rinternal = @"((?:""|\(|')mvwres://[^""\)']*" + assemblyname + @"[^""\)']*(?:\.jpg|\.gif|\.png)(?:""|\)|'))";

			rxscript = new Regex(rscript, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			rxinternalimage = new Regex(rinternal, RegexOptions.IgnoreCase | RegexOptions.Singleline);

			SetFilteredDocumentText(doctext);
		}

		public void SetFilteredDocumentText(string doctext)
		{
			// Group 1 is the quoted path including both quotes, for jpg, gif, png or bmp files.
			Regex rxexternalimage = new Regex("[Ss][rr][Cc]\\s*=\\s*([\\\"\\'][^\\\"\\']*(\\.jpg|\\.gif|\\.png|\\.bmp)[\\\"\\'])", RegexOptions.IgnoreCase); // '
			// Only matches @import url('...css') written with single quotes; group 1 is the bare
			// path.
			Regex rximportcssurl = new Regex("@import\\surl\\(\\'(.+\\.css)\\'\\)", RegexOptions.IgnoreCase);

			replaceImageResourceReferenceWithTempFile(ref doctext);
			replaceExternalImage(ref doctext, rxexternalimage);
			replaceExternalCss(ref doctext, rximportcssurl);
			replaceScriptResourceReferenceWithScript(ref doctext);

			this.Document.Write(doctext);
		}

		private void clearTempFileList()
		{
			if (tempFileList.Count > 0)
			{
				foreach (string f in tempFileList)
				{
					File.Delete(f);
				}
				tempFileList.Clear();
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Temporary image files live as long as the browser and are removed only here.
			clearTempFileList();
		}

		private void addTempFile(string tfile)
		{
			if (!tempFileList.Contains(tfile))
			{
				tempFileList.Add(tfile);
			}
		}

		private string getResourceTextData(string sResourceName)
		{
			// Returns null when the resource is missing or reading throws, and the caller then
			// leaves that script tag as it was.
			string s = null;
			Stream stream = null;
			try
			{
				stream = Assembly.GetManifestResourceStream(sResourceName);
				if (stream != null)
				{
					using (StreamReader sr = new StreamReader(stream))
					{
						s = sr.ReadToEnd();
					}
				}
			}
			catch
			{
				s = null;
			}
			finally
			{
				if (stream != null)
				{ stream.Close(); }
			}

			return s;
		}

		/// <summary>
		/// WebBrowser control could not display embedded image, we need store it at temporary file, and display it from file system.
		/// </summary>
		/// <param name="sResourceName">Named of image resource</param>
		/// <returns>Temporary file path in file system.</returns>
		private string getResourceImageDataToTempFile(string sResourceName)
		{
			string tfilepath = null;
			FileStream iostream = null;
			Stream rstream = null;

			try
			{
				rstream = Assembly.GetManifestResourceStream(sResourceName);

				if (rstream != null)
				{
					string tmppath = Path.GetTempFileName();
					// The lowered path is both written to and returned, so the later file URL uses
					// this exact form.
					tmppath = tmppath.ToLower();

					iostream = File.Open(tmppath, FileMode.Create, FileAccess.ReadWrite);
					if (iostream != null)
					{
						// The whole resource is read in one call into a buffer sized from the
						// stream length.
						int streamlength = (int)rstream.Length;
						byte[] bytes = new byte[streamlength];
						rstream.Read(bytes, 0, streamlength);
						iostream.Write(bytes, 0, streamlength);
					}

					tfilepath = tmppath;
				}
			}
			catch
			{
				// Any failure yields null, so the caller keeps the original mvwres reference.
				tfilepath = null;
			}
			finally
			{
				if (iostream != null)
				{ iostream.Close(); iostream = null; }

				if (rstream != null)
				{ rstream.Close(); rstream = null; }
			}

			return tfilepath;
		}

		private void replaceScriptResourceReferenceWithScript(ref string script)
		{

			MatchCollection mscripts = rxscript.Matches(script);

			if (mscripts != null && mscripts.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int position = 0;

				foreach (Match m in mscripts)
				{
					string scriptname = m.Groups[2].Value;
					if (scriptname.Contains("/") && scriptname.EndsWith("\""))
					{
						scriptname = scriptname.Substring(scriptname.LastIndexOf('/') + 1); //get script res name
						scriptname = scriptname.Substring(0, scriptname.Length - 1);

						string textdata = getResourceTextData(scriptname);
						if (textdata != null)
						{
						   int iidx = m.Groups[2].Index;
						  int ilen = iidx + m.Groups[2].Length;
						  int icloseidx = m.Groups[3].Index;

						  // first scripts fragment up to the script name
						  sb.Append(script.Substring(position, (iidx - position)));

						  // script fragment between the end of script attr thru the start of the closing script region
						  sb.Append(script.Substring(ilen, icloseidx - ilen));

						  // script text
						  sb.Append(textdata);

						  // closing script region
						  sb.Append(m.Groups[3]);

						  // Skipped matches don't advance position, so their text is copied
						  // through by the next append.
						  position = icloseidx + m.Groups[3].Length;
						}
					}
				}
				// An empty builder means nothing was replaced, and the input string is left
				// untouched.
				if (sb.Length > 0)
				{
					sb.Append(script.Substring(position));
					script = sb.ToString();
				}
			}
		}

		private void replaceImageResourceReferenceWithTempFile(ref string doctext)
		{
			MatchCollection mimages = rxinternalimage.Matches(doctext);

			if (mimages != null && mimages.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int position = 0;

				foreach (Match m in mimages)
				{
					string imgname = m.Groups[1].Value;
					// The last captured character is the closing quote or ')', used to rebuild the
					// same delimiters.
					char wrapper = imgname[imgname.Length - 1];

					if (imgname.Contains("/"))
					{
						if (wrapper == '\'' || wrapper == '"' || wrapper == ')')
						{
							imgname = imgname.Substring(imgname.LastIndexOf('/') + 1); //get image res name
							// Keeps the text after the last '/' and drops the closing delimiter,
							// then undoes %20 to get the resource name.
							imgname = imgname.Substring(0, imgname.Length - 1);

							imgname = imgname.Replace("%20", " ");

							string tfile = getResourceImageDataToTempFile(imgname);
							if (tfile != null)
							{
								addTempFile(tfile);
								tfile = tfile.Replace(" ", "%20");

								sb.Append(doctext.Substring(position, m.Groups[1].Index - position));
								// A ')' wrapper means a CSS url(...), so '(' is written as the
								// opening delimiter.
								sb.Append(wrapper == ')' ? '(' : wrapper);
								sb.Append("file:///" + tfile.Replace(@"\", "/"));
								sb.Append(wrapper);

								position = m.Groups[1].Index + m.Groups[1].Length;
							}
						}
					}
				}
				if (sb.Length > 0)
				{
					sb.Append(doctext.Substring(position));
					doctext = sb.ToString();
				}
			}
		}

		private void replaceExternalImage(ref string doctext, Regex rxexternalimage)
		{
			MatchCollection mimages = rxexternalimage.Matches(doctext);

			if (mimages != null && mimages.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int position = 0;

				foreach (Match m in mimages)
				{
					string imgname = m.Groups[1].Value;
					char wrapper = imgname[imgname.Length - 1];

					if ((wrapper == '\'' || wrapper == '"' || wrapper == ')'))
					{
						// Removes both quotes; when ResolvePhysicalPath returns null the src is
						// left unchanged.
						imgname = imgname.Substring(1, imgname.Length - 2);
						imgname = Utils.Common.ResolvePhysicalPath(control, imgname);

						if (imgname != null)
						{
							imgname = imgname.Replace(" ", "%20");

							sb.Append(doctext.Substring(position, m.Groups[1].Index - position));
							sb.Append(wrapper == ')' ? '(' : wrapper);
							sb.Append("file:///" + imgname.Replace(@"\", "/"));
							sb.Append(wrapper);

							position = m.Groups[1].Index + m.Groups[1].Length;
						}
					}
				}
				if (sb.Length > 0)
				{
					sb.Append(doctext.Substring(position));
					doctext = sb.ToString();
				}
			}
		}

		private void replaceExternalCss(ref string doctext, Regex rximportcssurl)
		{
			MatchCollection mimports = rximportcssurl.Matches(doctext);

			if (mimports != null && mimports.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				int position = 0;

				foreach (Match m in mimports)
				{
					string cssurl = m.Groups[1].Value;
					if (!cssurl.StartsWith("file:///"))
					{
						sb.Append(doctext.Substring(position, m.Groups[1].Index - position));
						sb.Append("file:///" + cssurl.Replace(@"\", "/"));

						position = m.Groups[1].Index + m.Groups[1].Length;
					}
				}
				if (sb.Length > 0)
				{
					sb.Append(doctext.Substring(position));
					doctext = sb.ToString();
				}
			}
		}	
	}
}
