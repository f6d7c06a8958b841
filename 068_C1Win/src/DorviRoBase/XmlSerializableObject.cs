using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	#region XmlSerializableObject
	[ Browsable( false ) ]
	internal class XmlSerializableObject
	{
		public string XmlText
		{
			set
			{
				// This is the XML that Reload re-applies. It is empty until it is set, and in that
				// case Reload does nothing.
				m_initialState = value;
			}
		}

		[NonSerialized()]private string m_initialState = string.Empty;

		public XmlSerializableObject()
		{
		}

		public virtual void ConfigureSerializer( Serializer serializer )
		{
		}

		#region ToXmlString
		/// <summary>
		/// Serializes an object into string
		/// </summary>
		/// <param name="includeFormatting">Defines whether to use indentation or not.</param>
		/// <returns></returns>
		public virtual string ToXmlString( bool includeFormatting )
		{
			MemoryStream stream = new MemoryStream();
			Serializer serializer = new Serializer();
			if(includeFormatting)
			{
				serializer.Formatting = System.Xml.Formatting.Indented;
				serializer.Indentation = 2;
			}
			ConfigureSerializer( serializer );
			string result = "";
			XmlTextWriter xw;
			serializer.Serialize(stream, this, null, out xw);
			// The stream is rewound because serialization leaves its position at the end.
			stream.Seek(0, System.IO.SeekOrigin.Begin);
			StreamReader sr = new StreamReader(stream);
			result = sr.ReadToEnd();
			sr.Close();
			// The XML writer is closed only after the text has been read out of the stream.
			xw.Close();
			return result;

		}

		public virtual string ToXml()
		{
			return ToXmlString( false );
		}
		#endregion

		#region LoadFromXml
		/// <summary>
		///Deserializes an object from string.
		/// </summary>
		/// <param name="str">String representation of the object.</param>
		public virtual void LoadFromXml(string str)
		{
			// Null or empty input returns here, before the try block, so ResetAfterLoad is not
			// called for it.
			if( str == null || str.Length == 0 ) return;
			try
			{
				MemoryStream stream = new MemoryStream();
				StreamWriter writer = new StreamWriter(stream);
				writer.Write(str);
				writer.Flush();
				stream.Seek(0, System.IO.SeekOrigin.Begin);
				Serializer serializer = new Serializer();
				ConfigureSerializer( serializer );
				XmlSerializableObject newSerObj = (XmlSerializableObject)serializer.Deserialize(stream, this.GetType());
				writer.Close(); 
				stream.Close();
				// Deserialization produces a new instance, and ApplyDeserialized copies its state
				// into this object.
				ApplyDeserialized(newSerObj);
			}
			finally
			{
				// This runs even when parsing or ApplyDeserialized throws. The exception still
				// propagates to the caller.
				ResetAfterLoad();
			}
		}

		public virtual void Reload()
		{
			LoadFromXml(m_initialState);
		}

		protected virtual void ApplyDeserialized( XmlSerializableObject obj )
		{
		}

		protected virtual void ResetAfterLoad()
		{
		}

		#endregion

		#region LoadFromFile
		/// <summary>
		///Deserializes an object from specified file.
		/// </summary>
		/// <param name="filename">Name of the file with XML pattern to deserialize.</param>
		public virtual void LoadFromFile( string filename )
		{
			StreamReader sr = File.OpenText( filename );
			string str = sr.ReadToEnd();
			sr.Close();
			LoadFromXml(str);
		}
		#endregion

		#region SaveToFile
		/// <summary>
		/// Serializes an object into file.
		/// </summary>
		/// <param name="filename">Name of the file.</param>
		public virtual void SaveToFile( string filename )
		{
			StreamWriter sw = File.CreateText(filename);
			// Files are written with indented formatting.
			sw.Write( ToXmlString(true) );
			sw.Close();
		}
		#endregion
	}
	#endregion
}
