/*
 * Saves an object to an XML string, and loads one from it, using a Serializer. Load deserializes a
 * new instance of the runtime type and passes it to initChart, so a subclass can copy the values
 * in; endLoad then always runs. adjustSerializer is called before both saving and loading, so
 * subclasses can prepare the serializer. File helpers read or write the same text, and saved files
 * are indented.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace C1.Win.DorviRoBase
{
	[Browsable(false)]
	internal class baseChartPropBag
	{
		private string m_data = string.Empty;

		public string Data
		{
			// Write-only text that the parameterless Load deserializes.
			set { m_data = value; }
		}

		public baseChartPropBag()
		{
		}

		// overridable to add special types
		public virtual void adjustSerializer(Serializer sz)
		{
		}
		public virtual string Save(bool withFormat)
		{
			MemoryStream stream = new MemoryStream();
			Serializer sz = new Serializer();
			if (withFormat)
			{
				sz.Formatting = Formatting.Indented;
				// Indentation applies only to formatted output; the plain Save() writes without
				// it.
				sz.Indentation = 2;
			}
			adjustSerializer(sz);
			XmlTextWriter w;
			string ret = "";
			sz.Serialize(stream, this, null, out w);
			// The stream is rewound so that the reader starts at the beginning of the serialized
			// text.
			stream.Seek(0, SeekOrigin.Begin);
			StreamReader r = new StreamReader(stream);
			ret = r.ReadToEnd();
			r.Close();
			w.Close();
			return ret;
		}

		public virtual string Save()
		{
			return Save(false);
		}
		public virtual void Load(string s)
		{
			// Null or empty input returns here, before the try block, so endLoad is not called in
			// that case.
			if (s == null || s.Length == 0) return;
			try
			{
				MemoryStream stream = new MemoryStream();
				StreamWriter writer = new StreamWriter(stream);
				writer.Write(s);
				writer.Flush();
				stream.Seek(0, SeekOrigin.Begin);
				Serializer sz = new Serializer();
				adjustSerializer(sz);
				baseChartPropBag p = (baseChartPropBag)sz.Deserialize(stream, this.GetType());
				writer.Close();
				stream.Close();
				initChart(p);
			}
			finally
			{
				// Runs even when deserialization or initChart throws.
				endLoad();
			}
		}

		public virtual void Load()
		{
			Load(m_data);
		}

		protected virtual void initChart(baseChartPropBag bag)
		{
		}
		protected virtual void endLoad()
		{
			
		}
		public virtual void LoadFromFile(string filename)
		{
			StreamReader r = File.OpenText(filename);
			string str = r.ReadToEnd();
			r.Close();
			Load(str);
		}
		public virtual void SaveToFile(string filename)
		{
			StreamWriter w = File.CreateText(filename);
			w.Write(Save(true));
			w.Close();
		}
	}
}
