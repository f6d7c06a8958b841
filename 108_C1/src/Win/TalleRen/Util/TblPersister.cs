using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;

namespace C1.Win.TalleRen.Util
{
	/// <summary>
	/// Persists/restores objects to/from XML table.
	/// </summary>
	internal class TblPersister
	{
		#region ** class pdesc, defines property descriptor structure

		/// <summary>
		/// Defines a property that needs to be persisted/restored.
		/// </summary>
		internal class pdesc
		{
			/// <summary>Name</summary>
			internal string _name;
			/// <summary>Alternate tag name</summary>
			internal string _tag;
			/// <summary>Descriptors for sub properties, where applicable</summary>
			internal pdesc[] _props;

			/// <summary>Constructor</summary>
			/// <param name="name">Name</param>
			/// <param name="tag">Tag</param>
			/// <param name="props">Array of descriptors for sub properties</param>
			internal pdesc(string name, string tag, pdesc[] props)
			{
				_name = name;
				_tag = tag;
				_props = props;
			}
		}
		#endregion

		#region ** load

		/// <summary>
		/// Load the property values from XML node into owner object.
		/// </summary>
		/// <param name="p">Array of property descriptors</param>
		/// <param name="o">Owner object</param>
		/// <param name="x">XML node containing XML table</param>
		internal static bool Load(object o, pdesc[] p, XmlNode x)
		{
			bool success = true;

			for (int i = 0; i < p.Length; i++)
			{
				// The element is looked up by the alternate tag when one is given, otherwise by
				// the property name; only the first matching element is read.
				string name = p[i]._tag != null ? p[i]._tag : p[i]._name;
				XmlNodeList nl = x.SelectNodes(name);
				// A missing element leaves the property at its current value and does not count as
				// a failure.
				if(nl.Count == 0)
					continue;

				// The property itself is always found by _name, never by _tag, so a descriptor
				// naming no public property on the owner marks the load as failed.
				PropertyInfo prp = o.GetType().GetProperty(p[i]._name);
				if(prp == null)
				{
					success = false;
					continue;
				}

				string sv = null; // string value
				object v = null; // object value
				if(p[i]._props == null)
				{
					// Read-only or write-only properties are skipped without affecting the result.
					if(!prp.CanRead || !prp.CanWrite)
						continue;

					// exceptional cases
					bool handled = false;
					sv = nl[0].InnerText;
					v = null;

					// handle bool
					if(prp.PropertyType == typeof(bool))
					{
						try
						{
							// Booleans are stored as integers and any non-zero value reads as
							// true, so both "-1" written by Save and "1" load as true; text that
							// is not an integer falls through to the type converter.
							v = (int.Parse(sv) == 0 ? false : true);
							handled = true;
						}
						catch
						{
						}
					}
                    // handle color
                    if (prp.PropertyType == typeof(System.Drawing.Color))
					{
						try
						{
							// Colors are stored as OLE color integers, the form Save writes with
							// ColorTranslator.ToOle.
							long c = long.Parse(sv);
							v = ColorTranslator.FromOle((int)c);
							handled = true;
						}
						catch
						{
						}
					}
					// handle TalleRen
					if(prp.PropertyType == typeof(TalleRen))
					{
						TalleRen r = new TalleRen();

                        // A nested report is either embedded as a Report element or stored by
                        // name, which is then loaded from the same owner document; Save picks the
                        // form through embedSubs.
                        XmlNode reportNode = nl[0].SelectSingleNode("Report");
                        if (reportNode != null)
                        {
                            r.Load(reportNode);
                        }
                        else
                        {
                            // report name rather then XML
                            r.Load(x.OwnerDocument, sv);
                        }
						v = r;
						handled = true;
					}

					// find type converter
					TypeConverter tcvt = null;
					// Conversion uses the invariant culture to match ConvertToInvariantString in
					// Save.
					if(!handled)
					{
						tcvt = TypeDescriptor.GetConverter(prp.PropertyType);
						if(tcvt == null)
						{
							success = false;
							continue;
						}

						// got a converter, use it
                        try
                        {
						    v = tcvt.ConvertFromInvariantString(sv);
						    handled = (v != null);
                        }
                        catch
                        {
                            // try to parse as floating point using invariant culture
                            if (prp.PropertyType == typeof(float) || prp.PropertyType == typeof(double))
                            {
                                // replace any commas with periods
                                sv = sv.Replace(',', '.');
                                // For example "1,5" is retried as "1.5".
                                try
                                {
                                    v = tcvt.ConvertFromInvariantString(sv);
                                    handled = (v != null);
                                } 
                                catch 
                                {
                                }
                            }
                        }
					}
					
					// everything else
					if(!handled && sv.Length > 0 && prp.PropertyType == typeof(object))
					{
						// image content
						XmlNode en = nl[0].Attributes["encoding"];
						// Only properties typed as object reach here; a base64 encoding attribute
						// marks an image embedded by SaveImage, and any other content keeps the
						// raw text. A failed decode still sets the property, to null.
						if(en != null && en.Value == "base64" && sv != null && sv.Length > 0)
						{
							try
							{
								v = null;
								byte[] rgb = System.Convert.FromBase64String(sv);
								MemoryStream mem = new MemoryStream(rgb);
								v = Image.FromStream(mem);
							}
							catch
							{
							}
						}
						// other content
						else
						{
							v = sv;
						}
						handled = true;
					}

					// set value in the property
					if(handled)
					{
						try
						{
							prp.SetValue(o, v, null);
						}
						catch
						{
							// A failing setter marks this property and the whole load as failed,
							// but the remaining descriptors are still processed.
							handled = success = false;
						}
					}

					if (!handled)
					{
						success = false;
					}
				}
				else
				{
					// sub properties
					v = prp.GetValue(o, null);
					// Sub-properties are loaded into the existing object returned by the getter; a
					// null object is skipped without failure.
					if (v != null && !Load(v, p[i]._props, nl[0]))
					{
						success = false;
					}
				}
			}

			return success;
		}
		#endregion

		#region ** save
		private static int _picCounter = 0;
		private static string _picPrefix = null;

		/// <summary>
		/// Save property values from owner object into XML table to given writer.
		/// </summary>
		/// <param name="p">Array of property descriptors</param>
		/// <param name="o">Owner object</param>
		/// <param name="writer">XmlTextWriter</param>
		internal static bool Save(object o, pdesc[] p, XmlTextWriter writer, bool embedPics, bool embedSubs)
		{
			bool success = true;

			// store report name in static
			TalleRen rpt = o as TalleRen;
			if(rpt != null)
			{
				// Picture file names are numbered per report: saving a TalleRen resets the counter
				// and takes the report name as the prefix.
				_picPrefix = rpt.ReportName;
				_picCounter = 0;
			}

			// process the property list
			for (int i = 0; i < p.Length; i++)
			{
				PropertyInfo prp = o.GetType().GetProperty(p[i]._name);
				if(prp == null || !prp.CanRead) continue;

				String name = p[i]._tag != null ? p[i]._tag : p[i]._name;

				// save value based on type
				object v = prp.GetValue(o, null);
				if(v != null)
				{
					// get the default value
					object dflt = null;
					object[] ca = prp.GetCustomAttributes(typeof(DefaultValueAttribute), false);
					if(ca.Length > 0)
					{
						DefaultValueAttribute dva = (DefaultValueAttribute)ca[0];
						dflt = dva.Value;
					}
					// Values equal to their DefaultValue are not written, and empty strings are
					// skipped when no default is declared; Load then leaves such properties as the
					// object already holds them.
					if(v.Equals(dflt))
						continue;
					if(v.Equals(String.Empty) && dflt == null)
						continue;

					// handle custom types (strange but standard is not enough)
					if(v is Boolean)
					{
						// bool
						writer.WriteElementString(name, (bool)v ? "-1" : "0");
					}
					else if(prp.PropertyType.IsEnum)
					{
						// save enum as numbers to avoid loc issues
						writer.WriteElementString(name, ((int)v).ToString(CultureInfo.InvariantCulture));
					}
					else if(v is Color)
					{
						Color c = (Color)v;
						// A default given as a color name, such as "Black", is compared by R, G
						// and B only, so alpha and the color's name do not count.
						if (dflt is string)
						{
							Color cd = Color.FromName((string)dflt);
							if (c.R == cd.R && c.G == cd.G && c.B == cd.B)
								continue;
						}
						writer.WriteElementString(name, ColorTranslator.ToOle((Color)v).ToString(CultureInfo.InvariantCulture));
					}
					else if(v is Image)
					{
						SaveImage(writer, name, (Image)v, embedPics);
					}
					else if(v is PictureHolder)
					{
						PictureHolder ph = (PictureHolder)v;
						// A picture bound to a field is saved as the field name instead of the
						// image.
						if(ph._fieldName != null)
						{
							writer.WriteElementString(name, ph._fieldName);
						}
						else if(ph._image != null)
						{
							SaveImage(writer, name, ph._image, embedPics);
						}
					}
					else if(v is TalleRen)
					{
						// save layout
						TalleRen rpt2 = (TalleRen)v;
						if(embedSubs)
						{
							writer.WriteStartElement(name);
							rpt2.Save(writer, true);
							writer.WriteEndElement();
						}
						else
						{
							// save the name rather then XML
							writer.WriteElementString(name, rpt2.ReportName);
						}
					}

					// save standard types
					else if(p[i]._props == null)
					{
						// save value, let the converter do its thing
						TypeConverter tcvt = TypeDescriptor.GetConverter(v.GetType());
						writer.WriteElementString(name, tcvt.ConvertToInvariantString(v));
					}

					// save sub-properties (things are getting a little complicated at this point)
					else
					{
						// store font only if not empty
						if(o is Field && v is FontHolder)
						{
							Field fld = (Field)o;
							// Fonts on a Field are written only when it has a custom font.
							if(!fld.HasCustomFont)
								continue;
						}

						writer.WriteStartElement(name);
						success = Save(v, p[i]._props, writer, embedPics, embedSubs);
						writer.WriteEndElement();
					}
				}
			}

			return success;
		}

		static void SaveImage(XmlTextWriter writer, string name, Image img, bool embed)
		{
			if(img == null)
				return;

			if(embed)
			{
				MemoryStream mem = null;
				try
				{
					mem = new MemoryStream();
					// Embedded pictures are always re-encoded as PNG, whatever their source
					// format.
					img.Save(mem, ImageFormat.Png);
					writer.WriteStartElement(name);
					writer.WriteAttributeString("encoding", "base64");
					// The stream buffer can be larger than the data, so only mem.Length bytes are
					// written.
					writer.WriteBase64(mem.GetBuffer(), 0, (int)mem.Length);
					writer.WriteEndElement();
				}
				catch
				{
				}
				if(mem != null)
					mem.Close();
			}
			else
			{
				// Separate picture files need a writer that targets a file; otherwise the picture
				// is not written at all.
				string sfn = BuildFileName(writer, img);
				if(sfn == null)
					return;
				img.Save(sfn);
				// Only the file name, without its directory, goes into the element.
				writer.WriteElementString(name, Path.GetFileName(sfn));
			}
		}

		static string BuildFileName(XmlTextWriter writer, Image img)
		{
			FileStream stm = writer.BaseStream as FileStream;
			if(stm == null)
				return null;

			string path = Path.GetDirectoryName(stm.Name);
			// For a report named "Sales" saved to C:\r\a.xml, the first picture becomes
			// C:\r\SalesPic1 plus the extension from GetExtension.
			if(!path.EndsWith(@"\"))
				path += @"\";
			string ext = PictureHolder.GetExtension(img);

			if(_picPrefix == null || _picPrefix.Length == 0)
			{
				// The prefix stays set for later saves until another report resets it.
				_picPrefix = "Unnamed";
			}

			// create a file name
			string sfn = string.Format(CultureInfo.CurrentCulture, "{0}{1}Pic{2}.{3}", path, _picPrefix, ++_picCounter, ext);
			return sfn;
		}

		#endregion

		#region ** copy properties

		/// <summary>
		/// Copies properties from one object to another.
		/// </summary>
		/// <param name="dst">Destination object</param>
		/// <param name="src">Source object</param>
		/// <param name="p">List of properties to persist (must be writable)</param>
		internal static void Copy(object dst, object src, pdesc[] p)
		{
			// Properties are found on the destination type and read from the source through the
			// same PropertyInfo, so both objects are expected to share that type.
			foreach (pdesc pd in p)
			{
				// get property info
				PropertyInfo p1 = dst.GetType().GetProperty(pd._name);
				if(p1 == null)
					continue;

				if(pd._props != null)
				{
					// handle sub-properties
					object s = p1.GetValue(src, null);
					object d = p1.GetValue(dst, null);
					// Sub-properties are copied into the destination's existing nested object
					// rather than replacing it.
					Copy(d, s, pd._props);
				}
				else
				{
					// handle simple properties
					if(!p1.CanRead || !p1.CanWrite)
						continue;
					object v  = p1.GetValue(src, null);
					p1.SetValue(dst, v, null);
				}
			}
		}
		#endregion
	}
}
