/*
 * Property bag that serializes through an XML schema. Entries are copied into the
 * ExtendedProperties of a temporary DataSet, whose schema text is stored under "XmlSchema". The
 * deserialization constructor reads that schema into a fresh DataSet and copies its
 * ExtendedProperties back. Both sides use the invariant culture, so the text does not depend on
 * the current culture.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.IO;

namespace C1.Data
{
	/// <summary>
	/// Collection of properties. PropertyCollection inherits from System.Data.PropertyCollection, 
	/// which itself inherits from Hashtable. It is permissible to store null values or duplicate values in the collection.
	/// </summary>
	[Serializable()]
	public class PropertyCollection : System.Data.PropertyCollection, ISerializable 
	{
		#region ISerializable Members
		void global::System.Runtime.Serialization.ISerializable.GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
		{
			// The temporary DataSet exists only to carry the entries; its schema writer turns them
			// into text.
			DataSet ds = new DataSet ();
			ds.Locale = CultureInfo.InvariantCulture;
			IDictionaryEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext()) 
			{
				ds.ExtendedProperties.Add(enumerator.Key, enumerator.Value);
			}                    

			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb, CultureInfo.InvariantCulture);
			XmlTextWriter xw = new XmlTextWriter(sw);
			ds.WriteXmlSchema(xw);
			string str = sw.ToString();
			info.AddValue("XmlSchema", str);
		}
		#endregion
		public PropertyCollection() : base() {}
		protected PropertyCollection(SerializationInfo info, StreamingContext context)
		{
			string str = (string) info.GetValue("XmlSchema", typeof(string));
			XmlTextReader xr = new XmlTextReader(new StringReader(str));
			// DTD processing is prohibited, so the serialized text cannot pull in DTD entity
			// definitions.
			xr.DtdProcessing = DtdProcessing.Prohibit;
			// Skips the declaration and whitespace so that ReadXmlSchema starts at the root
			// element.
			xr.MoveToContent();
			DataSet ds = new DataSet();
			ds.Locale = CultureInfo.InvariantCulture;
			ds.ReadXmlSchema(xr);
			IDictionaryEnumerator enumerator = ds.ExtendedProperties.GetEnumerator();
			while (enumerator.MoveNext()) 
			{
				// The collection is empty at this point, so its entries come only from the stored
				// schema.
				Add(enumerator.Key, enumerator.Value);
			}                    
			xr.Close();  
		}

	}
}
