/*
 * Writes an object's properties as XML child elements, mirroring Load, and also copies properties
 * between objects. Save walks the descriptors and skips null values, default values and properties
 * a ShouldSerialize method rejects. It writes booleans as -1/0, enums as integers and colors as
 * OLE integers or names. Images are embedded as base64 or written to side files, picture holders
 * as field name, URL or image, reports nested or by name, other simple values through a
 * TypeConverter, and nested objects recursively. Saving a report resets a picture-file prefix and
 * counter that are static, shared by every call in the process, and used to name the side files.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Reflection;
using System.Xml.Schema;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using System.Resources;
using System.Globalization;
using C1.TalleRen.Util;
using C1.FenleVel;

namespace C1.TalleRen.Util
{
    internal partial class TblPersister
    {
        #region Save

        /// <summary>
        /// Создание установочного элемента в классе <paramref name="writer"/> на основе
        /// потока прописываемых настроек объекта <paramref name="o"/> согласно его 
        /// описателю свойств 
        /// <paramref name="p"/>.
        /// </summary>
        /// <param name="o">Объект, чьи настройки будут прописаны в поток, используемый
        /// классом <paramref name="writer"/>.</param>
        /// <param name="p">Описатель свойств объекта <paramref name="o"/>.</param>
        /// <param name="writer">Класс записи XML-документов, используемый для прописи
        /// настроек объекта <paramref name="o"/>.</param>
        /// <param name="embedPics">Прописывать ли в документ в виде base64, 
        /// находящегося внутри тегов свойства, ссылающегося на изображения, 
        /// значения свойств, являющихся изображениями?</param>
        /// <param name="embedSubs">Прописывать ли внутри тегов свойства, 
        /// ссылающегося на подчиненные отчеты, 
        /// значения свойств, являющихся отчетами?</param>
        /// <returns><c>true</c> в случае успешного применения настроек, в противном
        /// случае <c>false</c>.</returns>
        internal static bool Save(object o, PropDesc[] p, XmlTextWriter writer, bool embedPics, bool embedSubs)
        {
            bool success = true;
            TalleRen tbl = o as TalleRen;
            if (tbl != null)
            {
                // Side-file names start from the report's name and are numbered from 1 for each
                // report saved; report "Sales" gives SalesPic1.png, SalesPic2.jpg and so on.
                _picPrefix = tbl.ReportName;
                _picCounter = 0;
            }
            for (int i = 0; i < p.Length; i++)
            {
                if (!p[i]._save) continue;
                PropertyInfo pi = o.GetType().GetProperty(p[i]._name);
                // Properties that are missing or can't be read are skipped silently, not counted
                // as failures.
                if (pi == null || !pi.CanRead) continue;
                string tag = p[i]._tag != null ? p[i]._tag : p[i]._name;
                object val = pi.GetValue(o, null);
                // Null values write no element, so a later Load leaves the property as it is.
                if (val == null) continue;
                object defval = null;
                // A DefaultValue attribute takes precedence; a ShouldSerialize method is looked
                // for only when there is none.
                object[] attsdef = pi.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                if (attsdef.Length != 0)
                {
                    defval = ((DefaultValueAttribute)attsdef[0]).Value;
                }
                else
                {
                    // Found by name with any visibility and no parameters; if it returns false the
                    // property is not written.
                    MethodInfo mi = o.GetType().GetMethod("ShouldSerialize" + p[i]._name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[0], null);
                    if (mi != null)
                    {
                        if (!(bool)mi.Invoke(o, null)) continue;
                    }
                }

                // Compares boxed values, so DefaultValue(0) skips an int 0. A default of another
                // type, such as a color name string, does not match here and is checked in the
                // color branch.
                if (val.Equals(defval)) continue;
                // Empty strings are not written when there is no default.
                if (val.Equals(string.Empty) && null == defval) continue;
                // handle Boolean & enums
                if (val is bool)
                {
                    // Load reads any nonzero integer as true, so "-1" and "0" round-trip.
                    writer.WriteElementString(tag, (bool)val ? "-1" : "0");
                    continue;
                }
                // Enums are written as their numeric value; only int and short underlying types
                // are written, and other enums produce no element.
                if (pi.PropertyType.IsEnum)
                {
                    if (pi.PropertyType.GetEnumUnderlyingType() == typeof(int))
                    {
                        writer.WriteElementString(tag, ((int)val).ToString(CultureInfo.InvariantCulture));
                    }
                    if (pi.PropertyType.GetEnumUnderlyingType() == typeof(short))
                    {
                        writer.WriteElementString(tag, ((short)val).ToString(CultureInfo.InvariantCulture));
                    }
                    continue;
                }
                // handle color persisted as string (to keep compatibility)
                if (val is Color)
                {
                    Color c = (Color)val;
                    // A default given as a color name, such as "Window", is resolved and compared
                    // by A, R, G and B, because Equals above never matches a Color against a
                    // string.
                    if (defval is string)
                    {
                        Color cd = Color.FromName((string)defval);
                        if (c.R == cd.R && c.G == cd.G && c.B == cd.B && c.A == cd.A)
                        {
                            continue; // don't write color value that equals the default value
                        }
                    }
                    // write colors as integers (more compact if RGB scheme)
                    if (c.A == 255)
                    {
                        // Opaque colors become OLE integers (Color.Red is written as "255"); other
                        // colors are written as converter strings, which Load parses by name
                        // because int.TryParse fails on them.
                        writer.WriteElementString(tag, ColorTranslator.ToOle(c).ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        // write colors as strings (not everything is stored in A)
                        writer.WriteElementString(tag, s_ColorConverter.ConvertToString(val));
                    }
                    continue;
                }
                // handle Images stored as Image properties
                if (val is System.Drawing.Image)
                {
                    // Embedded as base64 or written to a side file, depending on embedPics.
                    SaveImage(writer, tag, (System.Drawing.Image)val, embedPics);
                    continue;
                }
                //handle PictureHolder as special case
                PictureHolder ph = val as PictureHolder;
                if (ph != null)
                {
                    // Picks one form in order: field name, then URL, then image; an empty holder
                    // writes nothing.
                    if (ph.FieldName != null)
                    {
                        writer.WriteElementString(tag, ph.FieldName);
                        continue;
                    }

                    if (ph.Url != null)
                    {
                        writer.WriteElementString(tag, ph.Url);
                        continue;
                    }

                    if (ph.Image != null)
                    {
                        SaveImage(writer, tag, ph.Image, embedPics);
                        continue;
                    }
                    continue;
                }
                // handle TalleRen as special case (persist as byte stream)
                if (val is TalleRen)
                {
                    TalleRen v = (TalleRen)val;
                    // With embedSubs the whole report is written inside the element, which Load
                    // reads from its Report child; otherwise only the name is written as text.
                    if (embedSubs)
                    {
                        writer.WriteStartElement(tag);
                        v.Save(writer, true);
                        ((System.Xml.XmlWriter)writer).WriteEndElement();

                    }
                    else
                    {
                        writer.WriteElementString(tag, v.ReportName);
                    }
                    continue;
                }
                // handle simple types again, if we didn't before
                if (p[i]._props == null)
                {
                    // Uses the converter of the value's runtime type with the invariant culture,
                    // matching the invariant parse in Load.
                    TypeConverter tc = TypeDescriptor.GetConverter(val.GetType());
                    writer.WriteElementString(tag, tc.ConvertToInvariantString(val));
                    continue;
                }
                // otherwise save created item
                if (o is Field && val is FontHolder && !(o as Field).HasCustomFont) continue; // do not save default font for field
                // Nested object: its properties are written inside a wrapper element through the
                // child descriptors, the shape Load recurses into.
                writer.WriteStartElement(tag);
                // Each nested call overwrites success.
                success = Save(val, p[i]._props, writer, embedPics, embedSubs);
                ((System.Xml.XmlWriter)writer).WriteEndElement();
            }
            return success;
        }
        #endregion

        /// <summary>
        /// Uses the reflected descriptors from GetPropDesc.
        /// </summary>
        internal static bool Save(object o, XmlTextWriter writer, bool embedPics, bool embedSubs)
        {
            return Save(o, GetPropDesc(o), writer, embedPics, embedSubs);
        }

        /// <summary>
        /// In embed mode the image is encoded into a base64 element marked encoding="base64", the
        /// marker Load checks; any encoding error drops the element silently. Otherwise the image
        /// is written to a side file and only its name is stored.
        /// </summary>
        private static void SaveImage(XmlTextWriter writer, string name, System.Drawing.Image img, bool embed)
        {
            if (img == null) return;
            if (embed)
            {
                MemoryStream ms = null;
                try
                {
                    ms = new MemoryStream();
                    // Metafiles go through GraphicsUtils; JPEG stays JPEG, GIF stays GIF, and
                    // every other format is stored as PNG.
                    if (img is Metafile)
                    {
                        GraphicsUtils.WriteMetafileToStream((Metafile)img, ms);
                    }
                    else
                    {
                        if (img.RawFormat.Equals(ImageFormat.Jpeg))
                        {
                            img.Save(ms, ImageFormat.Jpeg);
                        }
                        else
                        {
                            img.Save(ms, img.RawFormat.Equals(ImageFormat.Gif) ? ImageFormat.Gif : ImageFormat.Png);
                        }
                    }
                    writer.WriteStartElement(name);
                    writer.WriteAttributeString("encoding", "base64");
                    // GetBuffer can return more bytes than were written, so the stream Length
                    // bounds the data.
                    writer.WriteBase64(ms.GetBuffer(), 0, (int)ms.Length);
                    ((System.Xml.XmlWriter)writer).WriteEndElement();
                }
                catch (Exception)
                {
                }
                if (ms != null)
                {
                    ms.Close();
                }
            }
            else
            {
                // Null when the writer is not writing to a file; the image is then left out.
                string fileName = BuildFileName(writer, img);
                if (null == fileName)
                {
                    return;
                }
                img.Save(fileName);
                // Only the file name is stored, so the side file must stay beside the XML file.
                writer.WriteElementString(name, Path.GetFileName(fileName));
            }
        }

        /// <summary>
        /// Static and shared by all saves; reset by Save for each report and advanced by
        /// BuildFileName.
        /// </summary>
        private static int _picCounter;
        private static string _picPrefix;

        /// <summary>
        /// Builds the side-file path from the XML file's directory, the shared prefix, the next
        /// counter value and the extension GetExtension picks.
        /// </summary>
        private static string BuildFileName(XmlTextWriter writer, System.Drawing.Image img)
        {
            FileStream fs = writer.BaseStream as FileStream;
            if (fs == null) return null;
            string dir = System.IO.Path.GetDirectoryName(fs.Name);
            if (!dir.EndsWith(@"\")) dir += @"\";
            string ext = PictureHolder.GetExtension(img);
            // "Unnamed" is stored back into the shared prefix, so later images in the same save
            // use it too.
            if (_picPrefix == null || _picPrefix.Length == 0) _picPrefix = "Unnamed";
            // Example: output "C:\out\r.xml", prefix "Sales", counter 0 and a PNG image give
            // "C:\out\SalesPic1.png" and leave the counter at 1.
            return string.Format(CultureInfo.CurrentCulture, @"{0}{1}Pic{2}.{3}",
                dir, _picPrefix, _picCounter += 1, ext);
        }

        #region Copy

        #region Copy using objects

        /// <summary>
        /// Применение настроек объекта <paramref name="src"/> к объекту <paramref name="dst"/>
        /// согласно описателю их свойств <paramref name="p"/>.
        /// </summary>
        /// <param name="dst">Объект - назначение.</param>
        /// <param name="src">Объект - источник.</param>
        /// <param name="p">Описатель свойств объектов.</param>
        internal static void Copy(object dst, object src, PropDesc[] p)
        {
            // Copies values along the descriptors, ignoring the load and save flags. Each property
            // is looked up on dst's type and read from src with the same PropertyInfo, so src must
            // be an instance of the type that declares it.
            for (int i = 0; i < p.Length; i++)
            {
                PropertyInfo pi = dst.GetType().GetProperty(p[i]._name);
                if (pi == null) continue;
                // если объекты
                if (p[i]._props != null)
                {
                    // если рассматриваем объекты
                    object s = pi.GetValue(src, null);
                    object d = pi.GetValue(dst, null);
                    // Nested objects are filled in place when both sides exist; neither reference
                    // is replaced.
                    if (s == null || d == null) continue;
                    // копируем свойства объекта
                    Copy(d, s, p[i]._props);
                }
                else if (pi.CanRead && pi.CanWrite)
                {
                    object val = pi.GetValue(src, null);
                    // Reference-typed values are assigned by reference, so both objects end up
                    // sharing them.
                    pi.SetValue(dst, val, null);
                }
            }
        }
        #endregion
        #endregion
    }
}
