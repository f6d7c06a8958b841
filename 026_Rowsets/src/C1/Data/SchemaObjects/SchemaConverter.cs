/*
 * Converts a Schema to and from its saved text. Schema.Save writes into one memory stream, and the
 * stream's bytes are copied into a second stream, which starts at position zero and is read back
 * as a string. The reverse path writes the string, copies the bytes, and passes them to
 * Schema.Load.
 */
using System;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	[
	EditorBrowsable(EditorBrowsableState.Never),
	ToolboxItem(false),
	Browsable(false)
	]
	public class SchemaConverter : Xml2ObjectConverter
	{
		protected internal override string FromObjectToString(System.Object value)
		{
			// value must be a Schema; any other type makes the cast null and Save fails.
			Schema schema = value as Schema;

			System.IO.MemoryStream ms1 = new System.IO.MemoryStream();
			schema.Save(ms1);
			System.IO.MemoryStream ms2 = new System.IO.MemoryStream(ms1.ToArray());
			ms1.Close();
			System.IO.StreamReader sr = new System.IO.StreamReader(ms2);
			string str = sr.ReadToEnd();
			sr.Close();
			ms2.Close();

			return str;
		}

		protected internal override System.Object FromStringToObject(string str)
		{
			System.IO.MemoryStream ms1 = new System.IO.MemoryStream();
			System.IO.StreamWriter sw = new System.IO.StreamWriter(ms1);
			sw.Write(str);
			sw.Close();
			// ToArray copies only the bytes written.
			System.IO.MemoryStream ms2 = new System.IO.MemoryStream(ms1.ToArray());
			ms1.Close();

			Schema schema = Schema.Load(ms2);
			ms2.Close();

			return schema;
		}

		protected internal override System.Type ObjectType
		{
			get
			{
				return typeof(Schema);
			}
		}
	}
}
