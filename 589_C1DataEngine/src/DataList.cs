/*
 * Sorts and serializes IDataList contents, using the list as an ITypedList for property
 * descriptors, as an IBindingList for sorting and as a sequence of IDataRecord rows. Write picks a
 * CSV or JSON writer from the OutputFormat. Both writers read each field by finding the record's
 * field name in the descriptor collection. A format-specific helper then turns that value into
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.ComponentModel;
using System.Globalization;

namespace C1.DataEngine
{
    public static class DataList
    {
        /// <summary>
        /// Sorts through the list's IBindingList implementation. The column lookup is
        /// case-sensitive, and a null list or an unknown name leaves the list unchanged.
        /// </summary>
        public static void Sort(IDataList list, string name, Boolean ascending = true)
        {
            if (list != null)
            {
                PropertyDescriptorCollection pdc = ((ITypedList)list).GetItemProperties(null);
                PropertyDescriptor pd = pdc.Find(name, false);
                if (pd != null)
                {
                    ((IBindingList)list).ApplySort(pd, ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
                }
            }
        }

        /// <summary>
        /// Only Csv and Json are handled; any other format value writes nothing.
        /// </summary>
        public static void Write(IDataList list, TextWriter writer, OutputFormat format = OutputFormat.Csv)
        {
            if (format == OutputFormat.Csv)
            {
                WriteCsvData(list, writer);
            }
            else if (format == OutputFormat.Json)
            {
                WriteJsonData(list, writer);
            }
        }

        /// <summary>
        /// Every non-null value is quoted as a CSV field, and null becomes an empty unquoted field,
        /// so null and an empty string look different in the output. DateTime values use the
        /// round-trip "O" format.
        /// </summary>
        static String FormatCsvValue(Object value)
        {
            if (value != null)
            {
                if (value.GetType() == typeof (DateTime))
                {
                    var retval = String.Format("{0:O}", value);
                    return "\"" + retval + "\"";
                }
                else
                {
                    var retval = value.ToString();

                    // must escape double quotes!
                    if (retval.Contains("\""))
                    {
                        // Each embedded quote is doubled before the value is wrapped, so the text
                        // say "hi" becomes the field "say ""hi""".
                        retval = retval.Replace("\"", "\"\"");
                    }

                    return "\"" + retval + "\"";
                }
            } 
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Writes one header line from the first record's field names, then one line per record. An
        /// empty list writes nothing, not even the header.
        /// </summary>
        static void WriteCsvData(IDataList list, TextWriter writer)
        {
            // if not valid, nothing to do
            if (list == null) return;

            Boolean wroteHeader = false;
            PropertyDescriptorCollection pdc = ((ITypedList)list).GetItemProperties(null);
            foreach (IDataRecord rec in (IEnumerable)list)
            {
                // write columns header as first line (only once, when wroteHeader = false)
                //
                var line = new string[rec.FieldCount];
                // The same array holds the header names first and then this record's values, so it
                // is sized from the current record's FieldCount before either is filled.
                if (!wroteHeader)
                {
                    wroteHeader = true;
                    for (int k = 0; k < rec.FieldCount; k++)
                    {
                        line[k] = FormatCsvValue(rec.GetName(k));
                    }

                    writer.WriteLine(String.Join(",", line));
                }

                // then write values
                //
                for (int k = 0; k < rec.FieldCount; k++)
                {
                    // Each value is read through the property descriptor found by the field name,
                    // not directly from the record.
                    var pd = pdc.Find(rec.GetName(k), false);
                    var value = pd.GetValue(rec);
                    line[k] = FormatCsvValue(value);
                }

                writer.WriteLine(String.Join(",", line));
            }
        }

        /// <summary>
        /// Builds a JSON value literal: strings are escaped and quoted, DateTime values are quoted
        /// in round-trip format, booleans become true or false, and other values are written
        /// unquoted.
        /// </summary>
        static String FormatJsonValue(Object value)
        {
            if (value != null)
            {
                if (value.GetType() == typeof(String))
                {
                    var retval = value.ToString();

                    // must escape backslashes and double quotes!
                    if (retval.Contains("\\"))
                    {
                        // Backslashes are doubled before quotes are escaped. In the other order,
                        // the backslash added in front of each quote would itself be doubled. For
                        // example, a\b"c becomes a\\b\"c.
                        retval = retval.Replace("\\", "\\\\");
                    }
                    if (retval.Contains("\""))
                    {
                        retval = retval.Replace("\"", "\\\"");
                    }
                    retval = EscapeJsonControlChars(retval);

                    return "\"" + retval + "\"";
                }
                else if (value.GetType() == typeof(DateTime))
                {
                    var retval = String.Format("{0:O}", value);
                    return "\"" + retval + "\"";
                }
                else if (value is Boolean)
                {
                    return (Boolean)value ? "true" : "false";
                }
                else
                {
                    // Numbers are written with the invariant culture.
                    var formattable = value as IFormattable;
                    return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
                }
            }
            else
            {
                // Null is written as an empty JSON string, not as the JSON null literal.
                return "\"\"";
            }
        }

        static String EscapeJsonControlChars(String s)
        {
            var sb = new System.Text.StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c < ' ')
                    sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A null list writes [] on one line. Otherwise each record becomes one object on its own
        /// line, keyed by field name, and an empty list writes [ and ] on separate lines.
        /// </summary>
        static void WriteJsonData(IDataList list, TextWriter writer)
        {
            if (list == null)
            {
                writer.WriteLine("[]");
            }
            else
            {
                PropertyDescriptorCollection pdc = ((ITypedList)list).GetItemProperties(null);

                // output in '[' array of object pair format
                writer.WriteLine("[");
                // Records are fetched by index through GetItem. Comparing i with Count - 1 decides
                // whether the object ends with a comma, so the last object has none.
                for (int i = 0; i < ((ICollection)list).Count; i++)
                {
                    IDataRecord rec = list.GetItem(i);

                    // write columns values
                    //
                    var line = new string[rec.FieldCount];
                    for (int k = 0; k < rec.FieldCount; k++)
                    {
                        string name = rec.GetName(k);
                        var pd = pdc.Find(name, false);
                        Object value = pd.GetValue(rec);

                        // Field names go into the key exactly as they are; only the value passes
                        // through FormatJsonValue.
                        line[k] = String.Format("\"{0}\":{1}", name, FormatJsonValue(value));
                    }

                    writer.Write("{");
                    writer.Write(String.Join(",", line));
                    writer.WriteLine(i == ((ICollection)list).Count - 1 ? "}" : "},");
                }
                writer.WriteLine("]");
            }
        }
    }
}
