/*
 * Static helpers shared by the gauge code. They cover angle normalization, checks on designer
 * serialization, drawing of raw pixel buffers and image shadows, and conversion of images to and
 * from Base64 text through a BinaryFormatter that only accepts Bitmap and Metafile. They also turn
 * colors into invariant-culture text, build unique component names, and produce view tags. The XML
 * loaders map child element names to gauge, decorator or shape types, load each element and add it
 * to a collection, and skip unknown names. The Throw helpers raise localized exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Shared.Design.C1Gauge
{
    internal static class GaugeUtil
    {
        /// <summary>
        /// Increments on each GenerateViewTag call, so tags made within the same clock tick still
        /// differ.
        /// </summary>
        private static long _counter;

        /// <summary>
        /// Limits deserialization to types whose full name is Bitmap or Metafile; the assembly name
        /// is not checked. Any other type name raises SerializationException, which aborts the
        /// whole Deserialize call.
        /// </summary>
        internal sealed class ImageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Bitmap).FullName)
                {
                    return typeof(Bitmap);
                }
                if (typeName == typeof(Metafile).FullName)
                {
                    return typeof(Metafile);
                }
                throw new SerializationException(string.Format("Type '{0}' is not allowed in image data.", typeName));
            }
        }

        internal static void Swap(ref double x, ref double y)
        {
            double z = x;
            x = y;
            y = z;
        }

        /// <summary>
        /// C# % keeps the sign of the dividend, so negative remainders are shifted up. Example: -30
        /// % 360 is -30, which becomes 330; 725 becomes 5; the result is always in [0, 360) for
        /// finite input.
        /// </summary>
        internal static double Mod360(double value)
        {
            double a = value % 360;
            if (a < 0)
            {
                a += 360;
            }
            return a;
        }

        /// <summary>
        /// True as soon as one property that is not hidden from designer serialization reports a
        /// value to serialize; an object with no such property gives false.
        /// </summary>
        internal static bool ShouldSerializeObject(Object obj)
        {
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj))
            {
                if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden)
                {
                    if (pd.ShouldSerializeValue(obj))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// pixels must hold at least width*height premultiplied ARGB values in row order; the
        /// stride is width &lt;&lt; 2 bytes, so a width of 10 gives 40 bytes per row.
        /// </summary>
        internal static void DrawPixels(Graphics g, int[] pixels, int x, int y, int width, int height)
        {
            // The Bitmap wraps the array's memory without copying it, so the array is pinned to
            // keep the garbage collector from moving it while the Bitmap exists.
            GCHandle handle0 = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);
            Bitmap image = new Bitmap(width, height, width << 2, PixelFormat.Format32bppPArgb, ptr);
            // Matching the target DPI makes DrawImage draw the buffer one image pixel per device
            // pixel instead of rescaling it by resolution.
            image.SetResolution(g.DpiX, g.DpiY);
            g.DrawImage(image, x, y);
            // The Bitmap is disposed before the pin is released, so it never refers to memory that
            // may move.
            image.Dispose();
            handle0.Free();
        }

        /// <summary>
        /// Draws the image as a black silhouette whose alpha is scaled by opacity, stretched to rc.
        /// Images with zero width or height are skipped.
        /// </summary>
        internal static void DrawImageShadow(Graphics g, C1GaugeCustomImage ci, RectangleD rc, double opacity)
        {
            Image i = ci.InnerImage;
            int iw = i.Width;
            int ih = i.Height;
            if (iw > 0 && ih > 0)
            {
                // Zeroing the red, green and blue diagonal entries with no offset turns every
                // color black, while Matrix33 scales alpha: with opacity 0.5 a pixel of alpha 200
                // is drawn at alpha 100.
                ColorMatrix colorMatrix = new ColorMatrix();
                colorMatrix.Matrix00 = 0;
                colorMatrix.Matrix11 = 0;
                colorMatrix.Matrix22 = 0;
                colorMatrix.Matrix33 = (float)opacity;
                ImageAttributes att = new ImageAttributes();
                att.SetColorMatrix(colorMatrix);
                g.DrawImage(i, rc.ToRectangle(), 0, 0, iw, ih, GraphicsUnit.Pixel, att);
                att.Dispose();
            }
        }

        /// <summary>
        /// A null image gives an empty string, which ImageFromString maps back to null.
        /// </summary>
        internal static string ImageToString(Image image)
        {
            string s = string.Empty;
            if (image != null)
            {
                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, image);
                // GetBuffer can be longer than the data written, so only ms.Length bytes are
                // encoded; the output is broken into lines, which Convert.FromBase64String skips
                // when reading.
                s = Convert.ToBase64String(ms.GetBuffer(), 0, (Int32)ms.Length, Base64FormattingOptions.InsertLineBreaks);
            }
            return s;
        }

        internal static Image ImageFromString(string s)
        {
            Image image = null;
            if (!(s == null || s.Length == 0))
            {
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(s));
                BinaryFormatter bf = new BinaryFormatter();
                // The binder restricts which types the formatter may create; a stream that is
                // valid but not an Image still yields null through the as cast.
                bf.Binder = new ImageBinder();
                image = bf.Deserialize(ms) as Image;
            }
            return image;
        }

        /// <summary>
        /// The invariant culture keeps the text the same on every machine, so FormatColor and
        /// ParseColor round-trip each other.
        /// </summary>
        internal static string FormatColor(Color color)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
            return converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, color);
        }

        internal static Color ParseColor(string s)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
            return (Color)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
        }

        /// <summary>
        /// Turns proposedName into an identifier and appends a number until no component site in
        /// the container has that name, ignoring case. Returns null for null or empty input, or
        /// when no valid first character remains.
        /// </summary>
        internal static string CreateUniqueName(IContainer container, string proposedName)
        {
            if (string.IsNullOrEmpty(proposedName))
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(proposedName.Length);
            for (int i = 0; i < proposedName.Length; i++)
            {
                char c = proposedName[i];
                // Whitespace is dropped anywhere, and any other character that is not allowed ends
                // the scan. Example: "my gauge!" gives "mygauge", and " 1abc" gives an empty
                // result because '1' cannot start a name.
                if (sb.Length == 0)
                {
                    if (char.IsLetter(c) || c == '_')
                    {
                        sb.Append(c);
                    }
                    else if (!char.IsWhiteSpace(c))
                    {
                        break;
                    }
                }
                else
                {
                    if (char.IsLetterOrDigit(c) || c == '_')
                    {
                        sb.Append(c);
                    }
                    else if (!char.IsWhiteSpace(c))
                    {
                        break;
                    }
                }
            }
            if (sb.Length == 0)
            {
                return null;
            }
            proposedName = sb.ToString();
            string finalName = proposedName;
            int number = 0;
            bool flag;
            // The scan restarts after every bump, so the number grows until a free name is found.
            // Example: with "MyGauge" and "mygauge1" present, "mygauge" becomes "mygauge2".
            do
            {
                flag = false;
                foreach (object component in container.Components)
                {
                    IComponent comp = (IComponent)component;
                    // Every component in the container must have a Site, since its Name is read
                    // directly.
                    if (string.Compare(comp.Site.Name, finalName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        number++;
                        finalName = proposedName + number.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        flag = true;
                        break;
                    }
                }
            }
            while (flag);
            return finalName;
        }

        internal static long GenerateViewTag()
        {
            _counter++;
            // The low 14 bits of the counter go to bits 48 and up, and the higher counter bits are
            // added at the bottom. Example: counter 1 adds 1 << 48 to the ticks, and counter 16384
            // adds just 1.
            return (DateTime.UtcNow.Ticks + ((_counter & 0x00003FFF) << 48) + (_counter >> 14));
        }

        /// <summary>
        /// Face shapes come before cover shapes. Only filled shapes with non-empty names are added,
        /// and duplicate names are not removed.
        /// </summary>
        internal static void AddShapeNames(IList list, ShapeCollection faceShapes, ShapeCollection coverShapes)
        {
            C1GaugeFilledShape fs;
            for (int i = 0; i < faceShapes.Count; i++)
            {
                fs = faceShapes[i] as C1GaugeFilledShape;
                if (fs != null && fs.Name.Length > 0)
                {
                    list.Add(fs.Name);
                }
            }
            for (int i = 0; i < coverShapes.Count; i++)
            {
                fs = coverShapes[i] as C1GaugeFilledShape;
                if (fs != null && fs.Name.Length > 0)
                {
                    list.Add(fs.Name);
                }
            }
        }

        /// <summary>
        /// Returns the first filled shape whose name matches exactly (case-sensitive), searching
        /// face shapes before cover shapes, or null.
        /// </summary>
        internal static C1GaugeFilledShape GetShape(string shapeName, ShapeCollection faceShapes, ShapeCollection coverShapes)
        {
            C1GaugeFilledShape fs;
            for (int i = 0; i < faceShapes.Count; i++)
            {
                fs = faceShapes[i] as C1GaugeFilledShape;
                if (fs != null && fs.Name == shapeName)
                {
                    return fs;
                }
            }
            for (int i = 0; i < coverShapes.Count; i++)
            {
                fs = coverShapes[i] as C1GaugeFilledShape;
                if (fs != null && fs.Name == shapeName)
                {
                    return fs;
                }
            }
            return null;
        }

        /// <summary>
        /// subNodeName is an XPath relative to node; if it matches nothing, the collection is left
        /// as it is.
        /// </summary>
        internal static void LoadGauges(XmlNode node, GaugeCollection gauges, string subNodeName)
        {
            XmlNode subNode = node.SelectSingleNode(subNodeName);
            if (subNode != null)
            {
                C1GaugeBase gauge;
                foreach (XmlNode node2 in subNode.ChildNodes)
                {
                    // Comments, whitespace and other non-element nodes are skipped, as are element
                    // names that match no case below.
                    if (node2.NodeType == XmlNodeType.Element)
                    {
                        switch (node2.Name)
                        {
                            case "radialGauge":
                                gauge = new C1RadialGauge();
                                break;
                            case "linearGauge":
                                gauge = new C1LinearGauge();
                                break;
                            default:
                                gauge = null;
                                break;
                        }
                        if (gauge != null)
                        {
                            // Attributes are loaded before child elements, and the gauge is added
                            // only once it is fully loaded.
                            gauge.LoadAttributes(node2);
                            gauge.LoadElements(node2);
                            gauges.Add(gauge);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like LoadGauges for decorator elements; each one reads itself from its node before
        /// it is added.
        /// </summary>
        internal static void LoadDecorators(XmlNode node, DecoratorCollection decorators, string subNodeName)
        {
            XmlNode subNode = node.SelectSingleNode(subNodeName);
            if (subNode != null)
            {
                C1GaugeDecorator deco;
                foreach (XmlNode node2 in subNode.ChildNodes)
                {
                    if (node2.NodeType == XmlNodeType.Element)
                    {
                        switch (node2.Name)
                        {
                            case "marks":
                                deco = new C1GaugeMarks();
                                break;
                            case "labels":
                                deco = new C1GaugeLabels();
                                break;
                            case "singleMark":
                                deco = new C1GaugeSingleMark();
                                break;
                            case "singleLabel":
                                deco = new C1GaugeSingleLabel();
                                break;
                            case "range":
                                deco = new C1GaugeRange();
                                break;
                            default:
                                deco = null;
                                break;
                        }
                        if (deco != null)
                        {
                            deco.Load(node2);
                            decorators.Add(deco);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like LoadGauges for shape elements; each one reads itself from its node before it
        /// is added.
        /// </summary>
        internal static void LoadShapes(XmlNode node, ShapeCollection shapes, string subNodeName)
        {
            XmlNode subNode = node.SelectSingleNode(subNodeName);
            if (subNode != null)
            {
                C1GaugeBaseShape sh;
                foreach (XmlNode node2 in subNode.ChildNodes)
                {
                    if (node2.NodeType == XmlNodeType.Element)
                    {
                        switch (node2.Name)
                        {
                            case "caption":
                                sh = new C1GaugeCaption();
                                break;
                            case "ellipse":
                                sh = new C1GaugeEllipse();
                                break;
                            case "image":
                                sh = new C1GaugeImage();
                                break;
                            case "rectangle":
                                sh = new C1GaugeRectangle();
                                break;
                            case "sector":
                                sh = new C1GaugeSector();
                                break;
                            case "segment":
                                sh = new C1GaugeSegment();
                                break;
                            default:
                                sh = null;
                                break;
                        }
                        if (sh != null)
                        {
                            sh.Load(node2);
                            shapes.Add(sh);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always throws an ArgumentException built from the localized message and the class name;
        /// it never returns.
        /// </summary>
        internal static void ThrowWrongValueType(string className)
        {
            throw new ArgumentException(string.Format(DesignStrings.Common.WrongTypeOfValue, className));
        }

        internal static void ThrowNotDerivedFrom(string className)
        {
            throw new ArgumentException(string.Format(DesignStrings.Common.NotDerivedFromX, className));
        }

        /// <summary>
        /// Always throws an ApplicationException, unlike the two helpers above.
        /// </summary>
        internal static void ThrowAlreadyAdded(string className)
        {
            throw new ApplicationException(string.Format(DesignStrings.Common.ItemAlreadyAdded, className));
        }
    }
}
