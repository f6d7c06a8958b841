/*
 * Reads property values from XML into an object by reflection, driven by PropDesc descriptors that
 * give each property a name, an optional element tag, optional child descriptors for a nested
 * object, and load and save flags. For each descriptor Load takes the first matching child
 * element. It recurses into nested objects already present on the target; otherwise it converts
 * the element text by property type before setting it. A failure on one property clears the
 * returned success flag, but the walk goes on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Reflection;
using System.Xml.Schema;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Imaging;
using System.Resources;
using C1.TalleRen.Util;
using C1.FenleVel;
using MediaColor = System.Windows.Media.Color;

namespace C1.TalleRen.Util
{
	/// <summary>
	/// Loads and saves object properties to and from XML.
	/// </summary>
	internal partial class TblPersister
	{
        /// <summary>
        /// Converts color names to and from strings; used here and in Save.
        /// </summary>
        private static System.Drawing.ColorConverter s_ColorConverter = new System.Drawing.ColorConverter();

        #region Property Descriptor class

        /// <summary>
        /// Describes a persistable property.
        /// </summary>
        internal class PropDesc
            {
                // ** fields
                internal string             _name;  // property name
                /// <summary>
                /// Null means the XML element has the same name as the property.
                /// </summary>
                internal string             _tag;   // tag used for persistance (if different from name)
                /// <summary>
                /// Non-null marks a nested object: Load and Copy recurse into the existing value
                /// instead of replacing it, and Save writes a wrapper element holding its
                /// properties.
                /// </summary>
                internal PropDesc[]         _props;
                /// <summary>
                /// False makes Load skip this descriptor; Copy ignores this flag.
                /// </summary>
                internal bool               _load;  // load property value
                /// <summary>
                /// False makes Save skip this descriptor; Copy ignores this flag.
                /// </summary>
                internal bool               _save;  // save property value
                // ** ctor
                internal PropDesc(string name, string tag, PropDesc[] props, bool load, bool save) 
                {
                    _name = name;
                    _tag = tag;
                    _props = props;
                    _load = load;
                    _save = save;
                }
                /// <summary>
                /// Both load and save are on.
                /// </summary>
                internal PropDesc(string name, string tag, PropDesc[] props) : this(name, tag, props, true, true)
                {}
                internal PropDesc(string name) : this(name, null, null, true, true)
                {}
            }
        #endregion

        #region Report wrapper class

        /// <summary>
        /// Gives this class a TalleRen it can construct itself, used when a property holds a whole
        /// report.
        /// </summary>
        private class TalleRenWrapper : TalleRen
        {
            public TalleRenWrapper() : base("LICENSE_KEY_PLACEHOLDER")
            {
            }
        }
        #endregion

        #region Load

        #region Load using XML document

        /// <summary>
        /// Применение настроек из XML сохраненной элементом <paramref name="x"/> 
        /// к объекту <paramref name="o"/> согласно описателю его свойств 
        /// <paramref name="p"/>. Свойства-объекты, не равные <c>null</c>,
        /// загружаются рекурсивно.
        /// </summary>
        /// <param name="o">Объект, к которому применяются настройки.</param>
        /// <param name="p">Описатель свойств объекта <paramref name="o"/>.</param>
        /// <param name="x">Элемент, содержащий настройки объекта <paramref name="o"/>.</param>
        /// <returns><c>true</c> в случае успешного применения настроек, в противном
        /// случае <c>false</c>.</returns>
        internal static bool Load(object o, PropDesc[] p, XmlNode x)
        {
            // Stays true unless some property fails; elements missing from the XML are not counted
            // as failures.
            bool success = true;
            for (int i = 0; i < p.Length; i++)
            {
                if (!p[i]._load) continue;
                string tag = p[i]._tag != null ? p[i]._tag : p[i]._name;
                // The tag is evaluated as an XPath relative to x, and only the first match is
                // used.
                XmlNodeList xnl = x.SelectNodes(tag);
                if (xnl.Count == 0) continue;
                // The property is looked up on the runtime type of o, so a descriptor with no
                // matching property counts as a failure.
                PropertyInfo pi = o.GetType().GetProperty(p[i]._name);
                if (pi == null)
                {
                    success = false;
                    continue;
                }
                string v = null;
                object val = null;
                if (p[i]._props != null)
                {
                    // if node has children, the property is a Font, or another complex type
                    val = pi.GetValue(o, null);
                    // The nested object is filled in place and the property itself is never set; a
                    // null current value is skipped without counting as a failure.
                    if (val != null && !Load(val, p[i]._props, xnl[0]))
                    {
                        success = false;
                    }
                }
                else
                {
                    // Read-only or write-only simple properties are skipped without failing.
                    if (!pi.CanRead || !pi.CanWrite) continue;
    		        // handle Boolean and color 
                    bool bHandled = false;
                    v = xnl[0].InnerText;
                    val = null;
                    if (pi.PropertyType == typeof(bool) || pi.PropertyType == typeof(bool?)) 
			        {
				        try 
				        {
                            // Any nonzero integer is true, so "-1" (what Save writes) and "1" both
                            // give true. Text such as "True" fails int.Parse and goes to the
                            // TypeConverter below.
                            val = int.Parse(v) == 0 ? false : true;
				            bHandled = true;
				        }
				        catch
				        {
				        }
			        }

                    #region Color (WPF)
                    if (pi.PropertyType == typeof(MediaColor))
                    {
                        try
                        {
                            int vint;
                            // Integers are read as OLE colors and anything else as a color name,
                            // so "Red" and the text Save writes for a non-opaque color take the
                            // converter path.
                            if (int.TryParse(v, out vint))
                                // parse OLE color integer
                                val = C1.FenleVel.Utils.ToWpfColor(ColorTranslator.FromOle(vint));
                            else
                                // parse color name
                                val = C1.FenleVel.Utils.ToWpfColor((Color)s_ColorConverter.ConvertFromString(v));
                            bHandled = true;
                        }
                        catch
                        {
                        }
                    }
                    #endregion
 
                    // The same parsing as for WPF colors, without the final conversion.
                    if (pi.PropertyType == typeof(Color))
                    {
                        try
                        {
                            int vint;
                            if (int.TryParse(v, out vint))
                                // parse OLE color integer
                                val = ColorTranslator.FromOle(vint);
                            else
                                // parse color name
                                val = s_ColorConverter.ConvertFromString(v);
                            bHandled = true;
                        }
                        catch
                        {
                        }
                    }

			        // handle TalleRen as special case (persist as byte stream)
			        if (pi.PropertyType == typeof(TalleRen))
			        {
				        TalleRen tbl = new TalleRenWrapper(); // can't use protected ctor
                        // A child Report element holds the nested report as XML; otherwise
                        // non-empty text is passed with the owner document to the other report
                        // loader. Empty text leaves a blank report.
                        XmlNode report = xnl[0].SelectSingleNode("Report");
                        if (report != null)
                        {
                            tbl.Load(report, true);
                        }
                        else if (v.Length > 0)
                        {
                            tbl.Load(x.OwnerDocument, v);
                        }
				        // A new report object always replaces the property's value, even when
				        // nothing was loaded into it.
				        val = tbl;
				        bHandled = true;
			        }

                    if (!bHandled)
                    {
                        // General case: types whose converter accepts strings are parsed with the
                        // invariant culture, and a null result counts as unhandled.
                        TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
                        if (tc == null)
                        {
                            success = false;
                            continue;
                        }
                        else try
                        {
                            if (tc.CanConvertFrom(typeof(string)))
                            {
                                val = tc.ConvertFromInvariantString(v);
                                bHandled = val != null;
                            }
                        }
                        catch
                        {
                            if (pi.PropertyType == typeof(float) || pi.PropertyType == typeof(double))
                            {
                                // Retries with a comma as decimal point: "1,5" fails under the
                                // invariant culture, becomes "1.5" and parses to 1.5; "1,234.5"
                                // becomes "1.234.5" and still fails.
                                v = v.Replace(',', '.');
                                try
                                {
                                    val = tc.ConvertFromInvariantString(v);
                                    bHandled = val != null;
                                }
                                catch
                                { }
                            }
                        }
                    }

                    // load embedded image data (for embedded pics)
    		        if (!bHandled && v.Length > 0 && pi.PropertyType == typeof(object))
			        {
                        // Only object-typed properties reach here. With encoding="base64" the text
                        // is decoded into an Image; without it the raw text is stored as a string.
                        XmlNode enc = xnl[0].Attributes.GetNamedItem("encoding");
                        if (enc != null && enc.Value == "base64" && v != null && v.Length > 0)
				        {
					        // ** try to recognize binary
					        try
					        {
						        // If decoding fails, val stays null and the property is still set,
						        // to null.
						        val = null;
						        val = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(v)));
					        }
					        catch{}
				        }
                        else val = v;
				        bHandled = true;
			        }

                    // set property value
			        if (bHandled)
			        {
				        try
				        {
					        // A setter that throws marks this property and the whole load as
					        // failed.
					        pi.SetValue(o, val, null);
				        }
				        catch
				        {
					        bHandled = success = false;
				        }
			        }

			        if (!bHandled) success = false;
                }
            }
            return success;
        }

        #endregion
        #endregion

        /// <summary>
        /// Uses the reflected descriptors from GetPropDesc, so only flat properties of the object's
        /// own type are read.
        /// </summary>
        internal static bool Load(object o, XmlNode x)
        {
            return Load(o, GetPropDesc(o), x);
        }
    }
}
