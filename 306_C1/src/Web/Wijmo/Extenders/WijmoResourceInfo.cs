/*
 * Describes one embedded script or stylesheet resource: its name, MIME type, load priority,
 * optional CSS class, and its content read from this assembly's manifest resources. The indexed
 * constructor works out the priority from the resource name and MIME type. The other two
 * constructors take the priority as given and set the index to -1. Content and key are loaded on
 * first use and then cached. WriteContent writes the content back in the encoding that was
 * detected when it was read.
 */
namespace C1.Web.Wijmo.Extenders
{
	using System.IO;
	using System.Text;

	internal class WijmoResourceInfo
	{
		public WijmoResourceInfo(int id, string name, string resourceType)
		{
			this._index = id;
			this._name = name;
			_mimeType = resourceType;

			// Runs last because the priority rules read MimeType and Name, which the lines above
			// have just set.
			InitPriority();
		}
		public WijmoResourceInfo(string name, ResourceType type, int priority)
		{
			Init(name, type, priority);
		}

		public WijmoResourceInfo(string name, ResourceType type, int priority, string cssClass)
		{
			Init(name, type, priority);
			CssClass = cssClass;
		}

		private void Init(string name, ResourceType type, int priority)
		{
			// -1 marks a resource built from a name and priority rather than from an id.
			this._index = -1;
			this._name = name;
			Priority = priority;

			if (type == ResourceType.Css)
			{
				this._mimeType = "text/css";
			}
			else
			{
				this._mimeType = "text/javascript";
			}
		}

		//for css, def-theme.css -> wijmo.css -> theme-bootstrap.css
		private void InitCssPriority()
		{
			const string wijmoResourceBaseName = "resources.themes.";
			// The name is lowercased, so "X.Resources.Themes.wijmo.css" matches the wijmo test and
			// gets priority 1.
			string themeFileName = Name.ToLower();

			if (themeFileName.Contains(wijmoResourceBaseName + "wijmo"))
			{
				Priority = WijmoResourceInfo.WijmoCssPriority;
			}
			else if (themeFileName.Contains("jquery.wijmo-bootstrap.Extenders.css".ToLower()))
			{
				Priority = WijmoResourceInfo.BootstrapCssPriority;
			}
			else
			{
				Priority = WijmoResourceInfo.ThemeCssPriority;
			}
		}

		/// <summary>
		/// Script and CSS priorities are separate scales, so the same number can mean different
		/// things for each.
		/// </summary>
		internal const int CoreScriptPriority = 0;
		internal const int WijmoWidgetsScriptPriority = 1;
		internal const int ControlWidgetsScriptPriority = 2;
        internal const int BootstrapScriptPriority = 3;
        internal const int ExtensionsScriptPriority = 4;
		internal const int ThemeCssPriority = 0;
		internal const int WijmoCssPriority = 1;
		internal const int BootstrapCssPriority = 2;
		
		private void InitScriptPriority()
		{
			const string wijmoResourceBaseName = "resources.scripts.";
			string scriptFileName = Name.ToLower();

			// The open and pro bundle checks read Name as written, so those two matches are
			// case-sensitive. Because this test runs first, a "resources.scripts.wijmo…" name
			// never reaches the bootstrap branch.
			if (scriptFileName.Contains(wijmoResourceBaseName + "wijmo") || Name.Contains("jquery.wijmo-open.min.js") || Name.Contains("jquery.wijmo-pro.min.js"))
			{
				Priority = WijmoResourceInfo.WijmoWidgetsScriptPriority;
			}
            else if (scriptFileName.Contains(wijmoResourceBaseName + "bootstrap"))
            {
                Priority = WijmoResourceInfo.BootstrapScriptPriority;
            }
			else if (scriptFileName.Contains(wijmoResourceBaseName + "widgets"))
			{
				Priority = WijmoResourceInfo.ControlWidgetsScriptPriority;
			}
            else if (scriptFileName.Contains(wijmoResourceBaseName + "globalize.cultures.js"))
            {
                // The culture file shares priority 2 with the control widget scripts.
                Priority = WijmoResourceInfo.ControlWidgetsScriptPriority;
            }
			else
			{
				Priority = WijmoResourceInfo.CoreScriptPriority;
			}
		}

		private void InitPriority()
        {
			// Any MIME type other than exactly "text/javascript" goes down the CSS path.
			if (MimeType == "text/javascript")
			{
				InitScriptPriority();
			}
			else
			{
				InitCssPriority();
			}
		}

		public Encoding ResourceEncoding
		{
			get { return _resourceEncoding; }
			set { _resourceEncoding = value; }
		}

		public string MimeType
		{
			get { return _mimeType; }
		}

		public int Index
		{
			get { return this._index; }
		}

		public string Key
		{
			get
			{
				// An empty key counts as missing, so lookup is tried again on later reads.
				if (string.IsNullOrEmpty(this._key))
					this._key = WijmoScriptManager.GetResourceKey(this.GetType().Assembly, this.Name);
				return this._key;
			}
		}

		public int Priority { get; set; }

		public string CssClass { get; set; } //used for Css only

		#region fields

		private int _index;
		private string _key;
		private string _name;

		private string _resourceContent;
		private string _mimeType;
		private Encoding _resourceEncoding; // used for writing encoding

		#endregion

		public string Name
		{
			get
			{
				return this._name;
			}
		}
		public string ResourceContent
		{
			get
			{
				// A resource that is not found caches an empty string, so the stream is opened
				// only once.
				if (this._resourceContent == null)
					this._resourceContent = GetResourceContent();
				return this._resourceContent;
			}
		}

		protected string GetResourceContent()
		{
			string retVal = string.Empty;
			Stream stream = null;
			StreamReader streamReader = null;

			try
			{
				stream = this.GetType().Assembly.GetManifestResourceStream(this.Name);
				if (stream != null)
				{
					// true lets the reader detect the encoding from a byte-order mark.
					streamReader = new StreamReader(stream, true);

					retVal = streamReader.ReadToEnd() + System.Environment.NewLine;
					// Stores the detected encoding so WriteContent encodes the text the same way.
					ResourceEncoding = streamReader.CurrentEncoding;
				}
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Close();
				}

				if (stream != null)
				{
					stream.Close();
				}
			}
			return retVal;
		}

		public void WriteContent(Stream stream)
		{
			// Reading ResourceContent here loads the content, which also sets ResourceEncoding
			// before GetBytes uses it.
			if (!string.IsNullOrEmpty(ResourceContent))
			{
				byte[] bytes = ResourceEncoding.GetBytes(ResourceContent);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
