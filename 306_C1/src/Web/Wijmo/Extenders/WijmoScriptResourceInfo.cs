/*
 * Describes one embedded resource: its index, manifest name, content type and a key built from the
 * assembly short name and the name. Its content is read from the manifest stream on first access
 * and cached. The encoding detected during that read is recorded so WriteContent can turn the text
 * back into bytes.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;

namespace C1.Web.Wijmo.Extenders
{
	internal class WijmoScriptResourceInfo
	{
		public WijmoScriptResourceInfo(int id, string name, string resourceType)
		{
			_index = id;
			_name = name;
			_resourceType = resourceType;
		}

		public int GetContentLength()
		{
			return ResourceContent.Length;
		}

        private int _index;
		public Encoding ResourceEncoding
		{
			get
			{
				return _resourceEncoding;
			}
			set
			{
				_resourceEncoding = value;
			}
		}

        private string _resourceType;
		public string ResourceType
		{
			get { return _resourceType; }
		}
		public int Index
		{
			get { return _index; }
		}
		private string _key;
		public string Key
		{
			get
			{
				// Built on first use from this type's assembly and Name, as "ShortName_Name".
				if (string.IsNullOrEmpty(_key))
					_key = WijmoScriptManager.GetResourceKey(GetType().Assembly, Name);
				return _key;
			}
		}
		private string _name;
		public string Name
		{
			get { return _name; }
		}

		private string _resourceContent;
		public string ResourceContent
		{
			get
			{
				if (_resourceContent == null)
					_resourceContent = GetResourceContent();
				return _resourceContent;
			}
		}

		private Encoding _resourceEncoding;

		/// <summary>
		/// The StreamReader detects the encoding from a byte order mark. A newline is appended to
		/// keep concatenated scripts apart. A missing stream gives an empty string and leaves the
		/// encoding unset.
		/// </summary>
		protected string GetResourceContent()
		{
			string result = string.Empty;
			Stream stream = null;
			StreamReader reader = null;

			try
			{
				stream = GetType().Assembly.GetManifestResourceStream(Name);

				if (stream != null)
				{
					reader = new StreamReader(stream, true);
					result = reader.ReadToEnd() + Environment.NewLine;
					ResourceEncoding = reader.CurrentEncoding;
				}

			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}

				if (stream != null)
				{
					stream.Close();
				}
			}

			return result;
		}
		public void WriteContent(Stream stream)
		{
			// Empty content writes nothing, so the encoding is never needed for a resource whose
			// stream was missing.
			if (!string.IsNullOrEmpty(ResourceContent))
			{
				byte[] bytes = ResourceEncoding.GetBytes(ResourceContent);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
