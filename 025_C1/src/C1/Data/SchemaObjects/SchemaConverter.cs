/*
 * Converts a Schema to and from the text that Schema.Save writes, for the Xml2ObjectConverter base
 * class. Both directions pass through memory streams and Schema.Save or Schema.Load, so the text
 * keeps its version header.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using C1.Data;

namespace C1.Data.SchemaObjects
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ToolboxItem(false)]
    [Browsable(false)]
    public class SchemaConverter : Xml2ObjectConverter
    {
        #region public methods
        /// <summary>
        /// The saved bytes are copied into a second stream at position zero so the reader returns
        /// the whole text.
        /// </summary>
        protected internal override string FromObjectToString(object value)
        {
            Schema schema = value as Schema;

            // serialize/deserialize cloned schema
            MemoryStream strm = new MemoryStream() ;
            schema.Save(strm);
            
            MemoryStream cmmsm = new MemoryStream(strm.ToArray());
            strm.Close();

            StreamReader sr = new StreamReader(cmmsm);
            string res = sr.ReadToEnd();
            sr.Close();
            cmmsm.Close();
            return res;
        }

        protected internal override object FromStringToObject(string str)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            sw.Write(str);
            // Closing the writer flushes the text into ms; ToArray still works on the closed
            // stream.
            sw.Close();

            // ToArray copies only the written bytes, so the stream handed to Load ends
            // with the text.
            MemoryStream ms1 = new MemoryStream(ms.ToArray());
            ms.Close();

            // Load also closes ms1 through its reader, so the later Close has nothing left to
            // release.
            Schema schema = Schema.Load(ms1);

            ms1.Close();

            return schema;
        }
        #endregion

        #region protected & internal
        
		protected internal override Type ObjectType
        {
            get
            {
                return typeof(Schema);
            }
        }
        #endregion
    }
}
