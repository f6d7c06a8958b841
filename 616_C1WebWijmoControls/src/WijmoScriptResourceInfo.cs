/*
 * Describes one embedded script: its number in the manager's table, its manifest resource name and
 * its content type. The key and the text are computed on first access and cached. Reading the text
 * also records the encoding detected by the reader, which WriteContent uses to turn the cached
 * string back into bytes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Handlers;

namespace C1.Web.Wijmo.Controls
{
	internal class WijmoScriptResourceInfo
	{
		private int _index;

		private string _key;

		private string _name;

		private string _resourceContent;

		private string _resourceType;

		private Encoding _resourceEncoding;

		public Encoding ResourceEncoding
		{
			get
			{
				return this._resourceEncoding;
			}
			set
			{
				this._resourceEncoding = value;
			}
		}

		public string ResourceType
		{
			get
			{
				return this._resourceType;
			}
		}

		public int Index
		{
			get
			{
				return this._index;
			}
		}

		/// <summary>
		/// The key is built from this class's own assembly plus Name, the same format
		/// WijmoScriptManager uses for lookup.
		/// </summary>
		public string Key
		{
			get
			{
				if (string.IsNullOrEmpty(this._key))
				{
					this._key = WijmoScriptManager.GetResourceKey(base.GetType().Assembly, this.Name);
				}
				return this._key;
			}
		}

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
				if (this._resourceContent == null)
				{
					this._resourceContent = this.GetResourceContent();
				}
				return this._resourceContent;
			}
		}

		public WijmoScriptResourceInfo(int id, string name, string resourceType)
		{
			this._index = id;
			this._name = name;
			this._resourceType = resourceType;
		}

		public int GetContentLength()
		{
			return this.ResourceContent.Length;
		}

		/// <summary>
		/// A missing resource stream yields an empty string and leaves ResourceEncoding unset. The
		/// appended newline keeps consecutive scripts from running together when combined.
		/// </summary>
		protected string GetResourceContent()
		{
			string text = string.Empty;
			Stream stream = null;
			StreamReader streamReader = null;
			try
			{
				stream = base.GetType().Assembly.GetManifestResourceStream(this.Name);
				if (stream != null)
				{
					streamReader = new StreamReader(stream, true);
					text = streamReader.ReadToEnd() + Environment.NewLine;
					this.ResourceEncoding = streamReader.CurrentEncoding;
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
			return text;
		}

		public void WriteContent(Stream stream)
		{
			// Evaluating ResourceContent here loads the text and sets ResourceEncoding before it
			// is used. Empty content writes nothing.
			if (!string.IsNullOrEmpty(this.ResourceContent))
			{
				byte[] bytes = this.ResourceEncoding.GetBytes(this.ResourceContent);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
