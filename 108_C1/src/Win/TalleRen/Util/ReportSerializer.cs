/*
 * Reads and writes object properties to and from XML by reflection, guided by arrays of
 * PropertyMap entries that name each property, an optional node path and an optional nested map.
 * LoadProperties selects each node, turns its text into the property type and sets it. Bools, OLE
 * colors, embedded reports and base64 images get special handling, and a TypeConverter covers the
 * rest. SaveProperties does the reverse, skipping null and default values, and either inlines
 * pictures as base64 or writes them as numbered files beside the output through the shared static
 * counter. GetProps builds a flat map when none is given, and CopyProperties reuses maps to copy
 * values between objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Web;
#pragma warning disable 1591
namespace C1.Win.TalleRen.Util
{
  internal partial class ReportSerializer
    {
        /// <summary>
        /// Shared by SaveProperties and GetFileName so that pictures written as files during one
        /// report save are numbered ReportNamePic1, ReportNamePic2 and so on; these statics are
        /// reset only when a TalleRen object is saved, so concurrent saves would share them.
        /// </summary>
        static string ReportName = null;
        static int PicIndex = 0;
        /// <summary>
        /// Returns true only if every mapped property that has a matching node was found, converted
        /// and set. A failure clears the result but the loop goes on, so one bad value does not
        /// stop the rest from loading.
        /// </summary>
        static internal bool LoadProperties(
            object obj, PropertyMap[] props, System.Xml.XmlNode node)
        {
            bool retval = true;

            for (int i = 0; i < props.Length; ++i)
            {
                if (props[i].IsLoad)
                {
                    // XPath overrides the element name, so an entry ("Width", "Size/W", null)
                    // reads the property Width from the Size/W node.
                    string nodename = props[i].XPath != null ? props[i].XPath : props[i].Name;
                    System.Xml.XmlNodeList nodes = node.SelectNodes(nodename);
                    // A node that is absent is not a failure: the property keeps its current
                    // value.
                    if (nodes.Count == 0)
                        continue;
                    System.Reflection.PropertyInfo prop = obj.GetType().GetProperty(props[i].Name);
                    // A mapped name with no matching public property on obj counts as a failure.
                    if (prop == null)
                    {
                        retval = false; continue;
                    }
                    string strVal = null;
                    object objVal = null;
                    // Leaf entries are converted from text. Entries with Children recurse into the
                    // object the property already holds, so nested values load only when its
                    // getter returns non-null.
                    if (props[i].Children == null)
                    {
                        // Leaf properties that are not both readable and writable are skipped
                        // without affecting the result.
                        if (prop.CanRead && prop.CanWrite)
                        {
                            bool done = false;
                            // Only the first matching node is used when the path selects several.
                            strVal = nodes[0].InnerText;
                            objVal = null;
                            if (prop.PropertyType == typeof(bool))
                            {
                                try
                                {
                                    // Booleans are stored as integers: "0" gives false and any
                                    // other integer, such as the "-1" SaveProperties writes, gives
                                    // true. Text such as "True" throws here and falls through to
                                    // the TypeConverter below.
                                    objVal = int.Parse(strVal) != 0;
                                    done = true;
                                }
                                catch
                                {
                                }
                            }
                            if (prop.PropertyType == typeof(System.Drawing.Color))
                            {
                                try
                                {
                                    // Colors are OLE color integers, matching
                                    // ColorTranslator.ToOle in SaveProperties.
                                    long value = long.Parse(strVal);
                                    objVal = ColorTranslator.FromOle((int)value);
                                    done = true;
                                }
                                catch
                                {
                                }
                            }
                            // A nested Report element is loaded inline; this is the form written
                            // when includeReport is true. Otherwise the text is treated as a
                            // report name and loaded from the same owner document. Empty text with
                            // no Report element still assigns a new, unloaded EmbeddedReport.
                            if (prop.PropertyType == typeof(TalleRen))
                            {
                                TalleRen report = new EmbeddedReport();
                                System.Xml.XmlNode xReport = nodes[0].SelectSingleNode("Report");
                                if (xReport != null)
                                {
                                    report.LoadFromXmlNode(xReport);
                                }
                                else if (strVal.Length > 0)
                                {
                                    report.Load(node.OwnerDocument, strVal);
                                }
                                objVal = report;
                                done = true;
                            }
                            if (!done)
                            {
                                // The invariant culture matches ConvertToInvariantString on save,
                                // so numbers round-trip regardless of the machine's locale.
                                TypeConverter conv = TypeDescriptor.GetConverter(prop.PropertyType);
                                if (conv == null)
                                {
                                    retval = false; continue;
                                }
                                try
                                {
                                    if (conv.CanConvertFrom(typeof(string)))
                                    {
                                        objVal = conv.ConvertFromInvariantString(strVal);
                                        done = objVal != null;
                                    }
                                }
                                catch
                                {
                                    // Only float and double get a second try with commas turned
                                    // into periods, so "1,5" becomes "1.5" and loads as 1.5. Other
                                    // types that throw stay unconverted and count as failures.
                                    if (prop.PropertyType == typeof(float) || prop.PropertyType == typeof(double))
                                    {
                                        strVal = strVal.Replace(',', '.');
                                        try
                                        {
                                            objVal = conv.ConvertFromInvariantString(strVal);
                                            done = objVal != null;
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            // Properties typed object take either a base64 image, marked by the
                            // encoding attribute that WritePicture writes, or the raw string. done
                            // is set even when decoding throws, in which case the property is set
                            // to null.
                            if (!done && strVal.Length > 0 && prop.PropertyType == typeof(object))
                            {
                                System.Xml.XmlNode encoding = nodes[0].Attributes["encoding"];
                                if (encoding != null && encoding.Value == "base64" && strVal != null && strVal.Length > 0)
                                {
                                    try
                                    {
                                        objVal = null;
                                        byte[] data = Convert.FromBase64String(strVal);
                                        MemoryStream mem = new MemoryStream(data);
                                        objVal = Image.FromStream(mem);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    objVal = strVal;
                                }
                                done = true;
                            }
                            if (done)
                            {
                                try
                                {
                                    // A setter that throws, or a value of the wrong type, marks
                                    // this property as failed.
                                    prop.SetValue(obj, objVal, null);
                                }
                                catch
                                {
                                    done = retval = false;
                                }
                            }
                            if (!done)
                            {
                                retval = false;
                            }

                        }
                    }
                    else
                    {
                        objVal = prop.GetValue(obj, null);
                        if (objVal != null)
                        {
                            if (!LoadProperties(objVal, props[i].Children, nodes[0]))
                                retval = false;
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Uses the map from GetProps, so each property is read from an element of its own name
        /// with no nesting.
        /// </summary>
        static internal bool LoadProperties(object obj, System.Xml.XmlNode node)
        {
            return LoadProperties(obj, GetProps(obj), node);
        }

        /// <summary>
        /// Writes one element per mapped property that is non-null and differs from its default.
        /// includePicture chooses inline base64 over picture files, and includeReport chooses a
        /// full embedded report over just its name. The result changes only through nested calls,
        /// each of which replaces it.
        /// </summary>
        static internal bool SaveProperties(
            object obj, PropertyMap[] props, System.Xml.XmlTextWriter writer, bool includePicture, bool includeReport)
        {
            bool retval = true;

            // Starting a report resets picture numbering so its files begin at Pic1.
            if (obj is TalleRen)
            {
                ReportName = ((TalleRen)obj).ReportName;
                PicIndex = 0;
            }
            for (int i = 0; i < props.Length; ++i)
            {
                if (props[i].IsSave)
                {
                    System.Reflection.PropertyInfo prop = obj.GetType().GetProperty(props[i].Name);
                    // Properties missing or unreadable on obj are skipped and not treated as
                    // failures.
                    if (prop == null || !prop.CanRead)
                        continue;

                    string nodename = props[i].XPath != null ? props[i].XPath : props[i].Name;

                    // Null values write nothing, so on load the property keeps whatever value it
                    // already had.
                    object val = prop.GetValue(obj, null);
                    if (val != null)
                    {
                        // get default value through DefaultValueAttribute:
                        object defVal = null;
                        object[] propAttrs = prop.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                        if (propAttrs.Length > 0)
                        {
                            DefaultValueAttribute defAttr = (DefaultValueAttribute)propAttrs[0];
                            defVal = defAttr.Value;
                        }

                        // Values equal to the DefaultValueAttribute value are omitted, and empty
                        // strings are omitted when no default is declared. Loading never resets
                        // omitted properties, so round-trips rely on the target already holding
                        // its defaults.
                        if (val.Equals(defVal))
                            continue;
                        if (val.Equals("") && defVal == null)
                            continue;
                        if (val is bool)
                        {
                            // Written as "-1" or "0", which the integer parse in LoadProperties
                            // reads back as true or false.
                            writer.WriteElementString(nodename, (bool)val ? "-1" : "0");
                            continue;
                        }
                        if (prop.PropertyType.IsEnum)
                        {
                            // Enums are written as their numeric value. On load they go through
                            // the enum's TypeConverter.
                            writer.WriteElementString(nodename, ((int)val).ToString(System.Globalization.CultureInfo.InvariantCulture));
                            continue;
                        }
                        if (val is Color)
                        {
                            Color color = (Color)val;
                            // A default given as a color name is compared on red, green and blue
                            // only. For example, a default "White" and a value of FromArgb(255,
                            // 255, 255) match, so nothing is written.
                            if (defVal is string)
                            {
                                Color defColor = Color.FromName((string)defVal);
                                if (color.R == defColor.R && color.G == defColor.G && color.B == defColor.B)
                                    continue;
                            }
                            // The OLE integer is read back through ColorTranslator.FromOle on
                            // load.
                            writer.WriteElementString(nodename, 
                                ColorTranslator.ToOle((Color)val).ToString(System.Globalization.CultureInfo.InvariantCulture));
                            continue;
                        }
                        if (val is Image)
                        {
                            WritePicture(writer, nodename, (Image)val, includePicture);
                            continue;
                        }
                        if (val is PictureHolder)
                        {
                            PictureHolder picHolder = (PictureHolder)val;
                            // The field name takes precedence over the URL, and the URL over an
                            // image. A holder with none of these writes nothing.
                            if (picHolder.FieldName != null)
                                writer.WriteElementString(nodename, picHolder.FieldName);
                            else if (picHolder.Url != null)
                                writer.WriteElementString(nodename, picHolder.Url);
                            else if (picHolder.Image != null)
                                WritePicture(writer, nodename, picHolder.Image, includePicture);
                            continue;
                        }
                        if (val is TalleRen)
                        {
                            TalleRen report = (TalleRen)val;
                            if (includeReport)
                            {
                                // The report's own XML is wrapped in this element. LoadProperties
                                // reads such content back through a Report child node.
                                writer.WriteStartElement(nodename);
                                report.Save(writer, true);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                // Only the name is written; on load it is passed to Load along
                                // with the owner document.
                                writer.WriteElementString(nodename, report.ReportName);
                            }
                            continue;
                        }
                        if (props[i].Children == null)
                        {
                            // Leaf values without a special case use their type's converter with
                            // the invariant culture, mirroring ConvertFromInvariantString on load.
                            TypeConverter conv = TypeDescriptor.GetConverter(val.GetType());
                            writer.WriteElementString(nodename, conv.ConvertToInvariantString(val));
                        }
                        else
                        {
                            // Skip the font of a field that has no custom font
                            if (obj is Field && val is FontHolder)
                            {
                                Field col = (Field)obj;
                                // When a Field has no custom font, its font element is left out
                                // entirely.
                                if (!col.HasCustomFont) 
                                    continue;
                            }

                            writer.WriteStartElement(nodename);
                            // Nested objects get a wrapper element named after the property, and
                            // their children are written inside it.
                            retval = SaveProperties(val, props[i].Children, writer, includePicture, includeReport);
                            writer.WriteEndElement();
                        }
                    }
                }
            }
            return retval;
        }

        static internal bool SaveProperties(
            object obj, System.Xml.XmlTextWriter writer, bool includePicture, bool includeReport)
        {
            return SaveProperties(obj, GetProps(obj), writer, includePicture, includeReport);
        }

        /// <summary>
        /// Builds a flat map from public instance properties declared on obj's exact type;
        /// inherited ones are excluded by DeclaredOnly. A property is kept only if it is readable,
        /// writable, of a serializable type and not marked DesignerSerializationVisibility.Hidden.
        /// Entries have no XPath or Children, so nested objects are written as single converter
        /// strings.
        /// </summary>
        static PropertyMap[] GetProps(object obj)
        {
            System.Collections.ArrayList w = new System.Collections.ArrayList();
            System.Reflection.BindingFlags flags =
                System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.DeclaredOnly;
            System.Reflection.PropertyInfo[] props = obj.GetType().GetProperties(flags);
            foreach (System.Reflection.PropertyInfo prop in props)
            {
                if (!prop.CanRead || !prop.CanWrite)
                    continue;
                else if (!prop.PropertyType.IsSerializable)
                    continue;
                else
                {
                    object[] propAttrs = prop.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false);
                    if (propAttrs.Length > 0)
                    {
                        DesignerSerializationVisibilityAttribute propVisibility =
                            propAttrs[0] as DesignerSerializationVisibilityAttribute;
                        if (propVisibility.Visibility == DesignerSerializationVisibility.Hidden)
                            continue;
                    }
                    w.Add(prop.Name);
                }
            }
            PropertyMap[] ser = new PropertyMap[w.Count];
            for (int i = 0; i < ser.Length; ++i)
                ser[i] = new PropertyMap((string)w[i], null, null);
            return ser;
        }

        /// <summary>
        /// With includeData, the image is embedded as base64 with encoding="base64", which
        /// LoadProperties looks for. Otherwise it is saved as a file beside the output and only its
        /// file name is written. Exceptions while encoding are swallowed.
        /// </summary>
        static void WritePicture(System.Xml.XmlTextWriter writer, string name, Image val, bool includeData)
        {
            if (val == null)
                return;
            if (includeData)
            {
                System.IO.MemoryStream mem = null;
                try
                {
                    mem = new System.IO.MemoryStream();

					//Writing a vector image as a metafile instead of raster - attempt to retain the resolution
					if (val is System.Drawing.Imaging.Metafile)
					{
						System.Drawing.Imaging.Metafile meta = (val as System.Drawing.Imaging.Metafile);
						// A metafile is re-recorded into a new EMF based on the screen device
						// context by drawing it at its own width and height. This keeps vector
						// data instead of rasterizing it. The device context is released after
						// drawing.
						using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
						{
							System.IntPtr hdc = graphics.GetHdc();
							System.Drawing.Imaging.Metafile wmfFile = new System.Drawing.Imaging.Metafile(mem, hdc, System.Drawing.Imaging.EmfType.EmfOnly);
							using (System.Drawing.Graphics newGraphics = System.Drawing.Graphics.FromImage(wmfFile))
							{
								System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, val.Width, val.Height);
								newGraphics.DrawImage(meta, rect);
							}
							graphics.ReleaseHdc(hdc);
						}
					}
					else //Preserve the existing image format
					{
						// Raster images keep JPEG or GIF when that is their raw format; every
						// other format is written as PNG.
						if (val.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
							val.Save(mem, System.Drawing.Imaging.ImageFormat.Jpeg);
						else if (val.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
							val.Save(mem, System.Drawing.Imaging.ImageFormat.Gif);
						else
							val.Save(mem, System.Drawing.Imaging.ImageFormat.Png); // else serialize as PNG.
					}

                    writer.WriteStartElement(name);
                    writer.WriteAttributeString("encoding", "base64");
					// GetBuffer returns the whole underlying array, which can be longer than the
					// data written, so the stream length bounds the output.
					writer.WriteBase64(mem.GetBuffer(), 0, (int)mem.Length);
                    writer.WriteEndElement();
                }
                catch (Exception)
                {
                }
                if (mem != null)
                    mem.Close();
            }
            else
            {
                // When the writer is not writing to a file, no picture file can be placed and
                // nothing at all is written for this property.
                string fnDst = GetFileName(writer, val);
                if (fnDst == null)
                    return;
                // The XML holds only the bare file name, relative to the output directory.
                val.Save(fnDst);
                writer.WriteElementString(name, System.IO.Path.GetFileName(fnDst));
            }
        }

        /// <summary>
        /// Places the picture in the directory of the file the writer targets. For a report named
        /// "Sales", with PicIndex at 0 and an extension of "png" from GetRelFileName, the result is
        /// that directory plus "SalesPic1.png".
        /// </summary>
        static string GetFileName(System.Xml.XmlTextWriter writer, Image img)
        {
            System.IO.FileStream fs = writer.BaseStream as System.IO.FileStream;
            if (fs == null)
                return null;
            string fnDst = System.IO.Path.GetDirectoryName(fs.Name);
            if (!fnDst.EndsWith("\\"))
                fnDst += "\\";
            string ext = PictureHolder.GetRelFileName(img);

            // The fallback name is stored back into the shared field, so later pictures in the
            // same save use it too.
            if (ReportName == null || ReportName.Length == 0)
                ReportName = "Unnamed";
            // The pre-increment makes numbering start at 1 and advance once per picture.
            fnDst = string.Format(
                System.Globalization.CultureInfo.CurrentCulture, "{0}{1}Pic{2}.{3}", fnDst, ReportName, ++PicIndex, ext);
            return fnDst;
        }
        /// <summary>
        /// Looks each property up on dest's type and reads it from src with the same PropertyInfo,
        /// so src must be of a compatible type. Entries with Children recurse only when both nested
        /// objects exist. Leaf values are assigned exactly as the getter returns them. IsLoad and
        /// IsSave are not consulted here.
        /// </summary>
        static internal void CopyProperties(object dest, object src, PropertyMap[] props)
        {
            object srcVal;
            object destVal;
            foreach (PropertyMap prop in props)
            {
                System.Reflection.PropertyInfo pi = dest.GetType().GetProperty(prop.Name);
                if (pi == null)
                    continue;

                if (prop.Children != null)
                {
                    srcVal = pi.GetValue(src, null);
                    destVal = pi.GetValue(dest, null);
                    if (srcVal != null && destVal != null)
                        CopyProperties(destVal, srcVal, prop.Children);
                }
                else if (pi.CanRead && pi.CanWrite)
                {
                    destVal = pi.GetValue(src, null);
                    pi.SetValue(dest, destVal, null);
                }
            }
        }

        /// <summary>
        /// One entry in a serialization map. Children, when non-null, makes load, save and copy
        /// recurse into the property's object instead of converting it. IsLoad and IsSave let an
        /// entry take part in only one direction.
        /// </summary>
        internal class PropertyMap
        {
            internal string Name;
            internal string XPath;
            internal PropertyMap[] Children;
            internal bool IsLoad;
            internal bool IsSave;

            internal PropertyMap(string name, string xpath, PropertyMap[] children, bool isLoad, bool isSave)
            {
                this.Name = name;
                this.XPath = xpath;
                this.Children = children;
                this.IsLoad = isLoad;
                this.IsSave = isSave;
            }

            /// <summary>
            /// The shorter constructors enable both loading and saving.
            /// </summary>
            internal PropertyMap(string name, string xpath, PropertyMap[] children)
                : this(name, xpath, children, true, true)
            {
            }

            internal PropertyMap(string name)
                : this(name, null, null, true, true)
            {
            }
        }
    }
}
#pragma warning restore 1591
