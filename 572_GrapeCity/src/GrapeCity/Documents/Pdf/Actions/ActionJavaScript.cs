/*
 * JavaScript action whose script is read from the JS entry, either as a string or as a stream.
 */
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal class ActionJavaScript : ActionBase
	{
		public ActionJavaScript() { }

		public ActionJavaScript(string javaScript)
		{
			_javaScript = javaScript;
		}

		private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);

			// The string form takes precedence over a stream.
			if (pdh.TryGetString("JS", out var str))
			{
				_javaScript = str.AsString();
				return;
			}

			// The stream's bytes are converted to text with PdfUtil.BytesToString. If JS is
			// neither a string nor a stream, the script stays null.
			if (pdh.TryGetPdfStreamObject("JS", out var stmObj))
			{
				using (var ms = stmObj.GetStream())
				{
					var b = ms.ToArray();
					_javaScript = PdfUtil.BytesToString(b);
				}
			}
		}

		public string JavaScript
		{
			get { return _javaScript; }
			set
			{
				if (_javaScript == value) return;
				_javaScript = value;
			}
		}

		#region --------------------------------------- backing fields -----------------------------------------
		string _javaScript;
		#endregion
	}
}
