/*
 * Serializes the property dictionary by copying every entry into the ExtendedProperties of a
 * temporary DataSet and storing that DataSet's XML schema text under "XmlSchema". The
 * deserializing constructor reads the schema back into a fresh DataSet and copies its extended
 * properties into this collection. Both sides fix the DataSet locale to invariant culture.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Runtime.Serialization;




namespace C1.Data
{
    /// <summary>
    /// Collection used to store a list of arbitrary properties on <see cref="C1DataSet"/>s.
    /// </summary>
    [Serializable]
    public class PropertyCollection : System.Data.PropertyCollection, System.Runtime.Serialization.ISerializable
    {
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            System.Collections.IDictionaryEnumerator ie = GetEnumerator();
            
            DataSet ds = new DataSet();
            ds.Locale = CultureInfo.InvariantCulture;
            while (ie.MoveNext())
            {
                // Keys come from this dictionary, so they are unique and Add cannot hit a
                // duplicate.
                ds.ExtendedProperties.Add(ie.Key, ie.Value);
            }

            StringBuilder buffer = new StringBuilder();
            StringWriter writer = new StringWriter(buffer, CultureInfo.InvariantCulture);
            XmlTextWriter xmlWriter = new XmlTextWriter(writer);
            // Only the schema is written; the extended properties travel inside it, and no table
            // data is involved.
            ds.WriteXmlSchema(xmlWriter);

            string strXmlSchema = writer.ToString();
            info.AddValue("XmlSchema", (object)strXmlSchema);
        }

        /// <summary> 
        /// Default Construction
        /// </summary>
        public PropertyCollection() : base() 
        { 
        }


        /// <summary> 
        /// Constructor from ISerializable info and context.
        /// </summary>
        protected PropertyCollection(SerializationInfo info, StreamingContext context)
            : base()
        {
            string strXmlSchema = (string)info.GetValue("XmlSchema", typeof(string));
            
            XmlTextReader reader = new XmlTextReader(new StringReader(strXmlSchema));
            // Schema text containing a DTD makes the reader throw, and with no resolver no
            // external resources are fetched.
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;
            // Positions the reader on the root element before ReadXmlSchema parses it.
            reader.MoveToContent();

            DataSet ds = new DataSet();
            ds.Locale = CultureInfo.InvariantCulture;

            ds.ReadXmlSchema(reader);

            System.Collections.IDictionaryEnumerator ie = ds.ExtendedProperties.GetEnumerator();
            while (ie.MoveNext())
            {
                // This collection starts empty from base(), so the copied keys do not collide with
                // existing ones.
                this.Add(ie.Key, ie.Value);
            }
            reader.Close();
        }
    }//PropertyCollection
}
