using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
#if !MODULE
using System.Windows.Forms.Design;
using C1.Web.Wijmo;
using C1.Web.Wijmo.Controls;
#endif
using System.Drawing.Drawing2D;
using System.IO;
using System.Web.UI;
using System.Web.UI.Design;


namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	internal class DorviRoBrowser : WebBrowser
	{
		private string _documentUrl = "";

		public DorviRoBrowser() : base()
		{
			ScrollBarsEnabled = false;

			DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(DorviRoBrowser_DocumentCompleted);
		}

		public DorviRoBrowser(bool trueCapture)
			: base()
		{
			_trueCapture = trueCapture;

			ScrollBarsEnabled = false;

			DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(DorviRoBrowser_DocumentCompleted);
		}

		public delegate void ImageCompleteEventHandler(object sender, EventArgs e);
		public event ImageCompleteEventHandler ImageComplete;

		internal void RaiseImageComplete(Image im)
		{
			try
			{
				this._image = im;
				ImageComplete(this, EventArgs.Empty);
			}
			catch
			{
			}
		}

		public void CaptureImage()
		{
			this._captureImage();
		}

		// Image capture
		private void _captureImage()
		{
			_createCaptureForm();

			_captureForm.Width = this.Width + 1000;
			_captureForm.Height = this.Height + 1000;
			_captureForm.StartPosition = FormStartPosition.Manual;
			_captureForm.Location = new System.Drawing.Point(-(this.Width + 1000), -(this.Height + 1000));
			_captureForm.Hide();
			_captureForm.Show();
		}

		private void _createCaptureForm()
		{
			if (_captureForm != null)
			{
				// already there
				return;
			}
			_captureForm = new CaptureForm(this);
			_captureForm.ShowInTaskbar = false;
			this.Dock = DockStyle.Fill;
			_captureForm.Controls.Add(this);
			_captureForm.FormClosed += new FormClosedEventHandler(_captureForm_FormClosed);
		}

		private void _captureForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_disposeCaptureForm();
		}

		private void _disposeCaptureForm()
		{
			if (_captureForm == null)
			{
				return;
			}
			try
			{
				_captureForm.Dispose();
			}
			finally
			{
				_captureForm = null;
			}
		}

		private C1.Web.Wijmo.Controls.Design.DorviRoCore.CaptureForm _captureForm;
		private Image _image;

		private Assembly ControlAssembly
		{
			get
			{
				if (_control != null)
				{
					return _control.GetType().Assembly;
				}
				else
				{
					return Assembly.GetExecutingAssembly();
				}
			}
		}

		private System.Web.UI.Control _control;
		private bool _trueCapture;
		private System.Windows.Forms.Timer _timer;
		private void CaptureInnerImage()
		{
			if (_timer == null)
			{
				_timer = new System.Windows.Forms.Timer();
				_timer.Interval = 200;
				_timer.Tick += new EventHandler(_timer_Tick);
			}
			_timer.Start();
		}

		void _timer_Tick(object sender, EventArgs e)
		{
			object complete = Document.InvokeScript("isComplete");
			if (complete != null && complete.ToString().ToLower() == "true")
			{
				Bitmap bmp = new Bitmap(Width + 100, Height + 100);

				HtmlElement chart = Document.GetElementById(_control.ClientID);
				this.DrawToBitmap(bmp, new Rectangle(this.Location.X, this.Location.Y, this.Width, this.Height));
				Rectangle rect = new Rectangle(0, 0, Width, Height);
				_image = bmp.Clone(rect, PixelFormat.Undefined);
				try
				{
					ImageComplete(this, EventArgs.Empty);
				}
				catch
				{ }
				finally
				{
					_timer.Stop();
				}
			}
		}

		void DorviRoBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			if (_trueCapture)
			{
				HtmlElement chart = Document.GetElementById(_control.ClientID);
				_captureImage();
			}
			else
			{
				try
				{
					CaptureInnerImage();
				}
				catch
				{ }
			}

		}

		private Regex rxscript;
		public void DocumentWrite(string docText, System.Web.UI.Control control, string documentUrl)
		{
			_control = control;
			_documentUrl = documentUrl;

			string sModuleName = ControlAssembly.FullName;
			sModuleName = sModuleName.Replace(" ", @"(?: |%20)");
			string sPattern = @"(<script)[^>]*(src=""mvwres://[^""]*" + sModuleName + @"[^""]*"")[^>]*>\s*(</script>)";
			this.rxscript = new Regex(sPattern, RegexOptions.Singleline | RegexOptions.IgnoreCase);

			SetFilteredDocumentText(docText);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				this._disposeCaptureForm();
				base.Dispose(disposing);
				if (_timer != null)
				{
					_timer.Dispose();
				}
			}
			catch (Exception)
			{   // eat exceptions after we're done
				// have to eat exceptions here
				// might as well eat here and not complicate
				// call stack with new try/catch statements
			}
		}

		public Image Image
		{
			get { return _image; }
		}

		private void SetFilteredDocumentText(string doctext)
		{
			if (_control is C1.Web.Wijmo.Controls.DorviRo.C1LineChart)
			{
				foreach (C1.Web.Wijmo.Controls.DorviRo.LineChartSeries series in (_control as C1.Web.Wijmo.Controls.DorviRo.C1LineChart).SeriesList)
				{
					foreach (C1.Web.Wijmo.Controls.DorviRo.LineChartMarkerSymbol symbol in series.Markers.Symbol)
					{
						replaceExternalImage(ref doctext, symbol);
					}
				}
			}
			replaceScriptResourceReferenceWithScript(ref doctext);

			Regex rx = new Regex(@"</body>", RegexOptions.RightToLeft);
			int matches = rx.Matches(doctext).Count;
			doctext = rx.Replace(doctext, @"<script>$(document).ready(function(){ window.isComplete = function(){return true}});</script></body>", 1);
			DocumentText = doctext;
		}

		private void replaceExternalImage(ref string doctext, C1.Web.Wijmo.Controls.DorviRo.LineChartMarkerSymbol symbol)
		{
			string url = symbol.Url;
			if (String.IsNullOrEmpty(url))
			{
				return;
			}
			url = ResolvePhysicalPath(this._control, this._documentUrl, url);
			url = "file:///" + url.Replace("\\", "/");
			if (url.EndsWith("/"))
			{
				url = url.Substring(0, url.Length - 1);
			}
			doctext = doctext.Replace(_control.ResolveClientUrl(symbol.Url), url);
		}

		private string getResourceTextData(string sResourceName)
		{
			string s = null;
			Stream sstr = null;

			try
			{
				sstr = this.ControlAssembly.GetManifestResourceStream(sResourceName);
				if (sstr != null)
				{
					using (StreamReader sr = new StreamReader(sstr))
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
				if (sstr != null)
				{
					sstr.Close();
				}
			}
			return s;
		}

		// replaces all references <script ...mvwres... /script>
		private void replaceScriptResourceReferenceWithScript(ref string script)
		{
			MatchCollection mc = rxscript.Matches(script);

			if (mc != null && mc.Count > 0)
			{
				// save string before matches into buffer
				// add scripts from resources in place of <script....
				// save the remainder after script into buffer
				StringBuilder sb = new StringBuilder();
				int i1 = 0;
				foreach (Match m in mc)
				{
					string url = m.Groups[2].Value;
					if (url.Contains("/") && url.EndsWith("\""))
					{
						url = url.Substring(url.LastIndexOf('/') + 1);
						url = url.Substring(0, url.Length - 1);       // takes off last "
						url = getResourceTextData(url);

						if (url != null)
						{
							int src_i1 = m.Groups[2].Index;
							int src_i2 = src_i1 + m.Groups[2].Length;
							int s_i1 = m.Groups[3].Index;

							sb.Append(script.Substring(i1, src_i1 - i1));
							sb.Append(script.Substring(src_i2, s_i1 - src_i2));
							sb.Append(url);
							sb.Append(m.Groups[3]);
							i1 = s_i1 + m.Groups[3].Length;
						}
					}
				}
				if (sb.Length > 0)
				{
					sb.Append(script.Substring(i1));
					script = sb.ToString();
				}
			}
		}

		private static string ResolvePhysicalPath(System.Web.UI.Control control,
			string documentUrl, string url)
		{
			System.ComponentModel.ISite site = GetSite(control);
			if (site == null)
			{
				return url;
			}
			IWebApplication webApplication = (IWebApplication)site.GetService(typeof(IWebApplication));

			if (url.IndexOf("~/") > -1)
			{
				return url.Replace("~/", webApplication.RootProjectItem.PhysicalPath);
			}

			string virtuaPath = new Uri(new Uri(documentUrl.Replace("~/", webApplication.RootProjectItem.PhysicalPath)), url)
				.AbsolutePath.Replace(
				webApplication.RootProjectItem.PhysicalPath.Replace("\\", "/"), "~/");

			IProjectItem imageDir = webApplication.GetProjectItemFromUrl(virtuaPath);
			if (imageDir == null)
			{
				return url;
			}
			string physicalPath = imageDir.PhysicalPath;
			if (!physicalPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				physicalPath = physicalPath + System.IO.Path.DirectorySeparatorChar.ToString();
			}

			return physicalPath;
		}

		private static System.ComponentModel.ISite GetSite(System.Web.UI.Control webControl)
		{
			if (webControl.Site != null)
			{
				return webControl.Site;
			}

			System.Web.UI.Control parent = webControl.Parent;
			while (parent != null)
			{
				if (parent.Site != null)
				{
					return parent.Site;
				}

				parent = parent.Parent;
			}
			return null;
		}
	}
}
