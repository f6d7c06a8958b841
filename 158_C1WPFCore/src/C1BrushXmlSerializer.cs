/*
 * Writes and reads SolidColorBrush, LinearGradientBrush and RadialGradientBrush as XML through
 * extension methods on XmlWriter and XmlReader. A named solid brush becomes one attribute holding
 * its color text. An unnamed one becomes an empty SolidColorBrush element. Gradient brushes become
 * an element carrying point and radius attributes plus a GradientStops list, and they are wrapped
 * in an element named after the property when a name is given. ReadBrush expects the reader at the
 * spot where WriteBrush output begins and advances past what it consumes.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Windows.Media;
using System.Windows;

namespace C1.WPF.Core
{
    /// <summary>
    /// Implements basic serialization of <see cref="Brush"/> classes.
    /// </summary>
    public static class C1BrushXmlSerializer
    {
        /// <summary>
        /// Writes brush into given <see cref="XmlWriter"/> with optional <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to use.</param>
        /// <param name="brush">The <see cref="Brush"/> to serialize.</param>
        /// <param name="propertyName">Optional property name or null (default).</param>
        public static void WriteBrush(this XmlWriter writer, Brush brush, string propertyName = null)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Both null and empty property names count as no name, so the brush is written as a
            // standalone element.
            var hasName = !string.IsNullOrEmpty(propertyName);
            var solid = brush as SolidColorBrush;
            if (solid != null)
            {
                if (hasName)
                {
                    // This writes an attribute on the element the caller already has open, so a
                    // start element must be pending on the writer.
                    writer.WriteAttributeString(propertyName, solid.Color.ToString());
                }
                else
                {
                    writer.WriteStartElement("SolidColorBrush");
                    writer.WriteAttributeString("Color", solid.Color.ToString());
                    writer.WriteEndElement(); // SolidColorBrush
                }

                return;
            }

            // Gradient brushes cannot fit in one attribute, so a named gradient goes inside a
            // wrapper element whose tag is the property name.
            var lg = brush as LinearGradientBrush;
            if (lg != null)
            {
                if (hasName)
                {
                    writer.WriteStartElement(propertyName);
                }

                writer.WriteStartElement("LinearGradientBrush");
                // The points use invariant culture so that ReadBrush's Point.Parse can read them
                // back.
                writer.WriteAttributeString("StartPoint", lg.StartPoint.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("EndPoint", lg.EndPoint.ToString(CultureInfo.InvariantCulture));
                writer.WriteStartElement("GradientStops");
                // Each stop is written as an empty element with only attributes. With no stops,
                // GradientStops is written with no content, which the reader handles through its
                // IsEmptyElement branch.
                foreach (var stop in lg.GradientStops)
                {
                    writer.WriteStartElement("GradientStop");
                    writer.WriteAttributeString("Color", stop.Color.ToString());
                    // The offset and radii use the current culture's number format, and ReadBrush
                    // parses them with double.Parse, so reading needs the same culture that was
                    // used for writing.
                    writer.WriteAttributeString("Offset", stop.Offset.ToString());
                    writer.WriteEndElement(); // GradientStop
                }

                writer.WriteEndElement(); // GradientStops
                writer.WriteEndElement(); // LinearGradientBrush

                if (hasName)
                {
                    writer.WriteEndElement(); // propertyName
                }

                return;
            }

            var rg = brush as RadialGradientBrush;
            if (rg != null)
            {
                if (hasName)
                {
                    writer.WriteStartElement(propertyName);
                }

                writer.WriteStartElement("RadialGradientBrush");
                writer.WriteAttributeString("Center", rg.Center.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("GradientOrigin", rg.GradientOrigin.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("RadiusX", rg.RadiusX.ToString());
                writer.WriteAttributeString("RadiusY", rg.RadiusY.ToString());
                writer.WriteStartElement("GradientStops");
                foreach (var stop in rg.GradientStops)
                {
                    writer.WriteStartElement("GradientStop");
                    writer.WriteAttributeString("Color", stop.Color.ToString());
                    writer.WriteAttributeString("Offset", stop.Offset.ToString());
                    writer.WriteEndElement(); // GradientStop
                }

                writer.WriteEndElement(); // GradientStops
                writer.WriteEndElement(); // RadialGradientBrush

                if (hasName)
                {
                    writer.WriteEndElement(); // propertyName
                }

                return;
            }

            // A null brush also ends here, because all three type tests fail on it.
            throw new NotSupportedException("Unsupported brush type");
        }

        /// <summary>
        /// Reads brush from given <see cref="XmlReader"/> with optional <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> to use.</param>
        /// <param name="propertyName">Optional property name or null (default).</param>
        /// <returns>The <see cref="Brush"/> that is read.</returns>
        public static Brush ReadBrush(this XmlReader reader, string propertyName = null)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var hasName = !string.IsNullOrEmpty(propertyName);
            Brush result = null;

            // A named brush is looked for in three places: on the attribute the reader is on, as
            // an attribute of the current element, or inside a wrapper element with that name.
            if (hasName)
            {
                if (reader.NodeType == XmlNodeType.Attribute && reader.Name == propertyName)
                {
                    return new BrushConverter().ConvertFromString(reader.GetAttribute(propertyName)) as Brush;
                }

                // MoveToAttribute leaves the reader on the attribute when it succeeds. When it
                // fails, the reader stays on the element and the checks below run.
                if (reader.NodeType == XmlNodeType.Element && reader.MoveToAttribute(propertyName))
                {
                    var brushString = reader.GetAttribute(propertyName);
                    if (brushString != null)
                    {
                        return new BrushConverter().ConvertFromString(brushString) as Brush;
                    }
                }

                // On the wrapper element, Read steps into its first child, which should be the
                // brush element itself.
                if (reader.Name == propertyName)
                {
                    reader.Read();
                }
            }

            // If the reader is not on an element here, or the element name is not one of the three
            // brush names, result stays null and the exception below is thrown.
            if (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.Name)
                {
                    case "SolidColorBrush":
                        result = (Brush)new BrushConverter().ConvertFromString(reader.GetAttribute("Color"));
                        // SolidColorBrush is written as an empty element, and Skip is
                        // used here to step past it.
                        reader.Skip();
                        break;
                    case "LinearGradientBrush":
                        // The attributes must be read before Read moves the reader off the brush
                        // element.
                        var p1 = Point.Parse(reader.GetAttribute("StartPoint"));
                        var p2 = Point.Parse(reader.GetAttribute("EndPoint"));
                        var lstops = new GradientStopCollection();
                        reader.Read();
                        // A brush with no stops produces an empty GradientStops element. Reading
                        // past it leaves the reader on the LinearGradientBrush end tag.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "GradientStops" && reader.IsEmptyElement)
                        {
                            reader.Read();
                        }
                        else if (reader.NodeType == XmlNodeType.Element && reader.Name == "GradientStops")
                        {
                            // Nodes other than stop elements and the GradientStops end tag are
                            // skipped. Stops are empty elements, so their attributes are read on
                            // their start node.
                            while (true)
                            {
                                reader.Read();
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "GradientStop")
                                {
                                    var lcolor = (Color)ColorConverter.ConvertFromString(reader.GetAttribute("Color"));
                                    var loffset = double.Parse(reader.GetAttribute("Offset"));
                                    lstops.Add(new GradientStop(lcolor, loffset));
                                }
                                
                                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "GradientStops")
                                {
                                  break;
                                }
                            }

                            // After this, the reader sits on the LinearGradientBrush end tag,
                            // which is consumed further down.
                            reader.ReadEndElement(); // end GradientStops
                        }

                        result = new LinearGradientBrush(lstops, p1, p2);
                        break;
                    case "RadialGradientBrush":
                        // As with the linear brush, all four attributes are read before the reader
                        // leaves the element.
                        var center = Point.Parse(reader.GetAttribute("Center"));
                        var origin = Point.Parse(reader.GetAttribute("GradientOrigin"));
                        var rx = double.Parse(reader.GetAttribute("RadiusX"));
                        var ry = double.Parse(reader.GetAttribute("RadiusY"));
                        var rstops = new GradientStopCollection();
                        
                        reader.Read();
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "GradientStops" && reader.IsEmptyElement)
                        {
                            reader.Read();
                        }
                        else if (reader.NodeType == XmlNodeType.Element && reader.Name == "GradientStops")
                        {
                            while (true)
                            {
                                reader.Read();
                                // Unlike the linear loop, this loop throws on any node it does not
                                // recognise, including whitespace between stops.
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "GradientStop")
                                {
                                    var rcolor = (Color)ColorConverter.ConvertFromString(reader.GetAttribute("Color"));
                                    var roffset = double.Parse(reader.GetAttribute("Offset"));
                                    rstops.Add(new GradientStop(rcolor, roffset));
                                }
                                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "GradientStop")
                                {
                                  // Second GradientStop end tag for some reason
                                  // Consume the missing LinearGradientBrush end tag as well
                                    reader.ReadEndElement();
                                    reader.ReadEndElement();
                                    break;
                                }
                                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "LinearGradientBrush")
                                {
                                  // Consume the missing GradientStops end tag
                                    reader.ReadEndElement();
                                    break;
                                }
                                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "GradientStops")
                                {
                                    // Breaking here leaves the reader on the GradientStops end
                                    // tag, which is consumed right after the loop.
                                    break;
                                }
                                else
                                {
                                    throw new InvalidOperationException("Failed to deserialize brush");
                                }
                            }

                            reader.ReadEndElement(); // end GradientStops
                        }

                        // The stop collection goes through the constructor, and the geometry is
                        // set afterwards.
                        result = new RadialGradientBrush(rstops)
                        {
                            Center = center,
                            GradientOrigin = origin,
                            RadiusX = rx,
                            RadiusY = ry
                        };
                        break;
                }

                // The gradient branches stop on their own end tag, so it is consumed here. The
                // solid branch has already stepped past its empty element with Skip.
                if (!(result is SolidColorBrush))
                {
                    reader.ReadEndElement();
                }

                if (hasName)
                {
                    // We saw read <propertyName> element so we have to read its end element
                    reader.ReadEndElement();
                }
            }

            // Unknown element names, non-element positions and named lookups that found nothing
            // all reach this throw.
            if (result == null)
            {
                throw new InvalidOperationException("Failed to deserialize brush");
            }

            return result;
        }
    }
}
